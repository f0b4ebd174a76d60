namespace Client.UI.UICommon
{
	public interface IXUIInput : IXUIObject
	{
		void SetText(string text);

		string GetText();
	}
}
