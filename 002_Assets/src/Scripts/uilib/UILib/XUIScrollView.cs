using Client.UI.UICommon;

namespace UILib
{
	// A scrolling area of the view.
	public class XUIScrollView : XUIObject, IXUIScrollView
	{
	}
}
