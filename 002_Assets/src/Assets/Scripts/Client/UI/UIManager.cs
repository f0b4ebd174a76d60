using System.Collections.Generic;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.UI
{
	// Holds the dialogs' views under one root that outlives scenes ("UIRoot", a child per canvas layer) and the visible
	// dialogs in the order they were shown. The last one shown on the normal layer is on top and has the focus.
	public class UIManager : Singleton<UIManager>
	{
		readonly List<IXUIDlg> m_visibleDlgs = new List<IXUIDlg>();
		Transform m_root;

		internal Transform GetLayerRoot(ECanvasLayer layer)
		{
			if (m_root == null)
			{
				GameObject root = new GameObject("UIRoot");
				Object.DontDestroyOnLoad(root);
				if (EventSystem.current == null)
				{
					EventSystem.current = root.AddComponent<EventSystem>();
				}
				m_root = root.transform;
				foreach (ECanvasLayer each in System.Enum.GetValues(typeof(ECanvasLayer)))
				{
					new GameObject(each.ToString()).transform.SetParent(m_root, false);
				}
			}
			return m_root.Find(layer.ToString());
		}

		// The dialog shown last on the normal layer.
		internal IXUIDlg GetTopNormalDlg()
		{
			for (int i = m_visibleDlgs.Count - 1; i >= 0; i--)
			{
				if (m_visibleDlgs[i].CanvasLayer == ECanvasLayer.eNormal)
				{
					return m_visibleDlgs[i];
				}
			}
			return null;
		}

		public bool IsDlgToppest(object dlg)
		{
			return dlg != null && GetTopNormalDlg() == dlg;
		}

		// Closes every visible dialog whose Type has one of the flags.
		public void CloseAllDlg(uint type)
		{
			foreach (IXUIDlg dlg in m_visibleDlgs.ToArray())
			{
				if ((dlg.Type & type) != 0)
				{
					dlg.SetVisible(false);
				}
			}
		}

		internal void OnDlgShow(IXUIDlg dlg)
		{
			IXUIDlg oldTop = GetTopNormalDlg();
			m_visibleDlgs.Remove(dlg);
			m_visibleDlgs.Add(dlg);
			if (dlg.CanvasLayer == ECanvasLayer.eNormal && oldTop != dlg)
			{
				if (oldTop != null)
				{
					oldTop.LostFocus();
				}
				dlg.GetFocus();
			}
		}

		internal void OnDlgHide(IXUIDlg dlg)
		{
			IXUIDlg oldTop = GetTopNormalDlg();
			m_visibleDlgs.Remove(dlg);
			if (oldTop == dlg)
			{
				dlg.LostFocus();
				IXUIDlg newTop = GetTopNormalDlg();
				if (newTop != null)
				{
					newTop.GetFocus();
				}
			}
		}
	}
}
