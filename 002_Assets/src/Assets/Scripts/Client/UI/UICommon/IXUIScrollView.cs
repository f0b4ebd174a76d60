namespace Client.UI.UICommon
{
	public interface IXUIScrollView : IXUIObject
	{
	}
}
