namespace Client.UI.UICommon
{
	public interface IXUIPrefab : IXUIObject
	{
	}
}
