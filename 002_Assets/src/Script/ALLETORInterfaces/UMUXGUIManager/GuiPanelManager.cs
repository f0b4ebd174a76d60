using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALLETOR.GuiManager
{
	// Opens and closes the panels (one at a time, with a back history) and the popups (stacked over them) of a scene.
	// Panels and popups are loaded by id from the prefabs under Resources "Panels/" and "Popups/" the first time they are asked for.
	public class GuiPanelManager : MonoBehaviour
	{
		[Serializable]
		public class PanelEntry
		{
			public string id;
			public GuiPanel panel;
		}

		private const string PANELS_FOLDER = "Panels/";
		private const string POPUPS_FOLDER = "Popups/";
		private const string FIRST_PANELS_FOLDER = "GuiPanelManagers/";

		private static GuiPanelManager instance;

		public static GuiPanelManager Instance {
			get { return instance; }
		}

		public PanelEntry initiallyOpen = new PanelEntry();

		private readonly Dictionary<string, PanelEntry> panels = new Dictionary<string, PanelEntry>();
		private readonly Dictionary<string, PanelEntry> popups = new Dictionary<string, PanelEntry>();
		private readonly List<GuiPanel> openPopups = new List<GuiPanel>();
		private readonly List<KeyValuePair<string, Dictionary<object, object>>> history = new List<KeyValuePair<string, Dictionary<object, object>>>();
		private PanelEntry current;
		private Dictionary<object, object> currentMessages;
		private string firstPanel;

		protected virtual void Awake()
		{
			instance = this;
			if (string.IsNullOrEmpty(initiallyOpen.id)) {
				// The panel this scene's manager opens first, as the scene sets it.
				TextAsset first = Resources.Load<TextAsset>(FIRST_PANELS_FOLDER + GetType().Name);
				if (first != null)
					initiallyOpen.id = first.text.Trim();
			}
			firstPanel = initiallyOpen.id;
		}

		protected virtual void Start()
		{
			if (!string.IsNullOrEmpty(initiallyOpen.id))
				StartCoroutine(OpenInitially());
		}

		private IEnumerator OpenInitially()
		{
			yield return null;
			// Opened on another panel (the scene data asked for it): back leads to the scene's first panel.
			if (initiallyOpen.id != firstPanel && !string.IsNullOrEmpty(firstPanel))
				history.Add(new KeyValuePair<string, Dictionary<object, object>>(firstPanel, null));
			OpenPanel(initiallyOpen.id);
		}

		public PanelEntry GetLoadedPanelWithId(string id)
		{
			return Load(panels, id, PanelType.NormalPanel, PANELS_FOLDER);
		}

		public PanelEntry GetLoadedPopupWithId(string id)
		{
			return Load(popups, id, PanelType.PopupPanel, POPUPS_FOLDER);
		}

		public bool IsLoadedPanel(string id)
		{
			PanelEntry entry;
			return panels.TryGetValue(id, out entry) && entry.panel != null;
		}

		public GuiPanel GetTopPopup()
		{
			return openPopups.Count == 0 ? null : openPopups[openPopups.Count - 1];
		}

		// A button's call in the scene data.
		public void OpenPanel(string id)
		{
			OpenPanel(id, null);
		}

		public void OpenPanel(string id, Dictionary<object, object> messages)
		{
			PanelEntry next = GetLoadedPanelWithId(id);
			if (next.panel == null)
				return;
			if (current != null && current != next)
				history.Add(new KeyValuePair<string, Dictionary<object, object>>(current.id, currentMessages));
			ChangePanel(next, messages);
		}

		public void BackToPreviousPanel()
		{
			if (history.Count == 0)
				return;
			KeyValuePair<string, Dictionary<object, object>> previous = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
			ChangePanel(GetLoadedPanelWithId(previous.Key), previous.Value);
		}

		public void OpenPopup(string id, Dictionary<object, object> messages = null)
		{
			GuiPanel popup = GetLoadedPopupWithId(id).panel;
			if (popup == null)
				return;
			bool wasOpen = openPopups.Remove(popup);
			openPopups.Add(popup);
			StartCoroutine(Change(wasOpen ? popup : null, null, popup, messages));
		}

		public void ClosePopup(string id)
		{
			PanelEntry entry;
			if (popups.TryGetValue(id, out entry) && openPopups.Remove(entry.panel))
				StartCoroutine(Change(entry.panel, null, null, null));
		}

		// The back key: closes the top popup, else goes back to the previous panel.
		public void onBackToPer()
		{
			GuiPanel top = GetTopPopup();
			if (top != null)
				ClosePopup(top.id);
			else
				BackToPreviousPanel();
		}

		private void ChangePanel(PanelEntry next, Dictionary<object, object> messages)
		{
			GuiPanel closing = current != null ? current.panel : null;
			current = next;
			currentMessages = messages;
			StartCoroutine(Change(closing, next.id, next.panel, messages));
		}

		private IEnumerator Change(GuiPanel closing, string nextId, GuiPanel opening, Dictionary<object, object> messages)
		{
			if (closing != null)
				yield return closing.Hide(nextId);
			if (opening != null)
				yield return opening.Show(messages);
		}

		private PanelEntry Load(Dictionary<string, PanelEntry> loaded, string id, PanelType type, string folder)
		{
			PanelEntry entry;
			if (loaded.TryGetValue(id, out entry))
				return entry;
			entry = new PanelEntry { id = id };
			loaded[id] = entry;
			GuiPanel prefab = Resources.Load<GuiPanel>(folder + id);
			if (prefab == null) {
				Debug.LogWarning("GuiPanelManager: no " + type + " with id " + id);
				return entry;
			}
			prefab.id = id;
			prefab.panelType = type;
			entry.panel = Instantiate(prefab, transform);
			entry.panel.gameObject.SetActive(false);
			return entry;
		}
	}
}
