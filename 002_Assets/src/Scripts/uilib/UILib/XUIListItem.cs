using Client.UI.UICommon;
using UILib.Export;

namespace UILib
{
	// An item of a list; its widgets are found by path under it.
	public class XUIListItem : XUIObject, IXUIListItem
	{
		public int Index { get; internal set; }

		public IXUIObject GetUIObject(string path)
		{
			return WidgetFactory.FindWidget(CachedTransform, path);
		}
	}
}
