using System.Collections.Generic;
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;

// The back key of the dialogs: a press runs the listener that the dialog on top of the normal layer registered
// under its file name, unless input is disabled (while a dialog plays its close animation).
public class UIInputController : MonoBehaviour
{
	public delegate void InputListener();

	static UIInputController s_instance;

	public bool inputEnabled = true;

	readonly Dictionary<string, InputListener> m_listeners = new Dictionary<string, InputListener>();

	public static UIInputController Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("UIInputController");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<UIInputController>();
			}
			return s_instance;
		}
	}

	public void AddInputListener(string dlgName, InputListener listener)
	{
		m_listeners[dlgName] = listener;
	}

	public bool IsNormalDlgOnTop(string dlgName)
	{
		IXUIDlg top = UIManager.singleton.GetTopNormalDlg();
		return top != null && top.fileName == dlgName;
	}

	void Update()
	{
		if (!inputEnabled || !Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		IXUIDlg top = UIManager.singleton.GetTopNormalDlg();
		InputListener listener;
		if (top != null && m_listeners.TryGetValue(top.fileName, out listener))
		{
			listener();
		}
	}
}
