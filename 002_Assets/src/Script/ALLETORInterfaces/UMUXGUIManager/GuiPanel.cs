using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ALLETOR.GuiManager
{
	public class GuiPanel : MonoBehaviour
	{
		public string id;
		public PanelType panelType;

		protected internal virtual void OnOpened(Dictionary<object, object> messages = null) {}

		protected internal virtual void OnWillClosed(string id) {}

		protected virtual IEnumerator OpenThis()
		{
			yield break;
		}

		protected virtual IEnumerator CloseThis()
		{
			gameObject.SetActive(false);
			yield break;
		}

		public void Close()
		{
			if (panelType == PanelType.PopupPanel)
				GuiPanelManager.Instance.ClosePopup(id);
			else
				GuiPanelManager.Instance.BackToPreviousPanel();
		}

		internal IEnumerator Show(Dictionary<object, object> messages)
		{
			gameObject.SetActive(true);
			transform.SetAsLastSibling();
			OnOpened(messages);
			yield return OpenThis();
		}

		internal IEnumerator Hide(string nextId)
		{
			OnWillClosed(nextId);
			yield return CloseThis();
		}
	}
}
