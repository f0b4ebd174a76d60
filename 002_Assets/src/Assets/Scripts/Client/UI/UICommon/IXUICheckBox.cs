namespace Client.UI.UICommon
{
	public delegate bool CheckBoxOnCheckEventHandler(IXUICheckBox uiObject);

	public interface IXUICheckBox : IXUIObject
	{
		bool bChecked { get; set; }

		void RegisterOnCheckEventHandler(CheckBoxOnCheckEventHandler eventHandler);
	}
}
