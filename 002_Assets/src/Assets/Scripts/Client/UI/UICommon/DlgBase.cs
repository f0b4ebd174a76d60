using UnityEngine;

namespace Client.UI.UICommon
{
	// A dialog: one instance per type (singleton/Instance). Its view is the prefab Resources "UI/<fileName>",
	// made on first use under the root of its canvas layer; TDlgBehaviour on it holds the widgets.
	public abstract class DlgBase<TDlg, TDlgBehaviour> : IXUIDlg
		where TDlg : DlgBase<TDlg, TDlgBehaviour>, new()
		where TDlgBehaviour : DlgBehaviourBase
	{
		static TDlg s_instance;

		public TDlgBehaviour uiBehaviour;

		public static TDlg singleton
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new TDlg();
				}
				return s_instance;
			}
		}

		public static TDlg Instance
		{
			get { return singleton; }
		}

		// The name of the dialog's prefab.
		public virtual string fileName
		{
			get { return typeof(TDlg).Name; }
		}

		// The game states (EnumDlgType flags) whose end closes the dialog.
		public virtual uint Type
		{
			get { return (uint)EnumDlgType.eDlgType_GameMain; }
		}

		public virtual ECanvasLayer CanvasLayer
		{
			get { return ECanvasLayer.eNormal; }
		}

		public void Load()
		{
			if (uiBehaviour != null)
			{
				return;
			}
			Transform layerRoot = UIManager.singleton.GetLayerRoot(CanvasLayer);
			GameObject prefab = Resources.Load<GameObject>("UI/" + fileName);
			GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
			go.name = fileName;
			go.transform.SetParent(layerRoot, false);
			uiBehaviour = go.GetComponent<TDlgBehaviour>();
			if (uiBehaviour == null)
			{
				uiBehaviour = go.AddComponent<TDlgBehaviour>();
			}
			uiBehaviour.dlg = this;
			uiBehaviour.Init();
			Init();
			RegisterEvent();
			go.SetActive(false);
		}

		public virtual void Init()
		{
		}

		public virtual void Reset()
		{
		}

		public virtual void RegisterEvent()
		{
		}

		protected virtual void OnShow()
		{
		}

		public virtual void SetVisible(bool bIsVisible)
		{
			if (bIsVisible)
			{
				Load();
				uiBehaviour.CachedGameObject.SetActive(true);
				uiBehaviour.CachedTransform.SetAsLastSibling();
				OnShow();
				UIManager.singleton.OnDlgShow(this);
			}
			else if (IsVisible())
			{
				uiBehaviour.CachedGameObject.SetActive(false);
				UIManager.singleton.OnDlgHide(this);
			}
		}

		public bool IsVisible()
		{
			return uiBehaviour != null && uiBehaviour.CachedGameObject.activeSelf;
		}

		// Each frame while the dialog is visible.
		public virtual void Update()
		{
		}

		public virtual void FixedUpdate()
		{
		}

		// The dialog comes on top of the normal layer / another dialog covers it.
		public virtual void GetFocus()
		{
		}

		public virtual void LostFocus()
		{
		}
	}
}
