namespace Client.UI.UICommon
{
	public interface IXUIListItem : IXUIObject
	{
		int Index { get; }

		IXUIObject GetUIObject(string path);
	}
}
