using Client.UI.UICommon;

namespace UILib
{
	// A part of the view made from a prefab of its own.
	public class XUIPrefab : XUIObject, IXUIPrefab
	{
	}
}
