using UnityEngine;
using UILib.Export;

namespace Client.UI.UICommon
{
	// The view of a dialog: the component on the dialog's root object. Init() looks the widgets up by their path under it.
	public class DlgBehaviourBase : UILib.UINode
	{
		// The dialog this is the view of.
		internal IXUIDlg dlg;

		public virtual void Init()
		{
		}

		// The widget at this path under the view, or null.
		public IXUIObject GetUIObject(string path)
		{
			return WidgetFactory.FindWidget(CachedTransform, path);
		}

		void Update()
		{
			if (dlg != null)
			{
				dlg.Update();
			}
		}

		void FixedUpdate()
		{
			if (dlg != null)
			{
				dlg.FixedUpdate();
			}
		}
	}
}
