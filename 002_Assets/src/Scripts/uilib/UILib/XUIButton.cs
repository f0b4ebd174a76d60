using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UILib
{
	// A button over the engine's Button: a click runs the registered click handler, a press and a release the down/up handlers.
	[RequireComponent(typeof(Image), typeof(Button))]
	public class XUIButton : XUIObject, IXUIButton, IPointerDownHandler, IPointerUpHandler
	{
		ButtonClickEventHandler m_clickHandler;
		ButtonDownEventHandler m_downHandler;
		ButtonUpEventHandler m_upHandler;
		bool m_bound;

		public Image SpriteImage
		{
			get { return GetComponent<Image>(); }
		}

		public void RegisterClickEventHandler(ButtonClickEventHandler eventHandler)
		{
			m_clickHandler = eventHandler;
			BindClickHandler();
		}

		public void RegisterPointerDownHandler(ButtonDownEventHandler eventHandler)
		{
			m_downHandler = eventHandler;
		}

		public void RegisterPointerUpHandler(ButtonUpEventHandler eventHandler)
		{
			m_upHandler = eventHandler;
		}

		// Hooks the click handler to the button's onClick (once).
		public void BindClickHandler()
		{
			if (m_bound)
			{
				return;
			}
			m_bound = true;
			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		public void SetCaption(string caption)
		{
			Text text = GetComponentInChildren<Text>(true);
			if (text == null)
			{
				GameObject label = new GameObject("Label");
				label.transform.SetParent(CachedTransform, false);
				text = label.AddComponent<Text>();
			}
			text.text = caption;
		}

		public void SetEnable(bool bEnable)
		{
			GetComponent<Button>().interactable = bEnable;
		}

		public bool IsEnable()
		{
			return GetComponent<Button>().interactable;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (m_downHandler != null && IsEnable())
			{
				m_downHandler(this);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (m_upHandler != null && IsEnable())
			{
				m_upHandler(this);
			}
		}

		void OnClick()
		{
			if (m_clickHandler != null)
			{
				m_clickHandler(this);
			}
		}
	}
}
