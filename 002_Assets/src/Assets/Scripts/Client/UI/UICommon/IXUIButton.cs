using UnityEngine.UI;

namespace Client.UI.UICommon
{
	public delegate bool ButtonClickEventHandler(IXUIObject uiObject);

	public delegate bool ButtonDownEventHandler(IXUIObject uiObject);

	public delegate bool ButtonUpEventHandler(IXUIObject uiObject);

	public interface IXUIButton : IXUIObject
	{
		Image SpriteImage { get; }

		void RegisterClickEventHandler(ButtonClickEventHandler eventHandler);

		void RegisterPointerDownHandler(ButtonDownEventHandler eventHandler);

		void RegisterPointerUpHandler(ButtonUpEventHandler eventHandler);

		void BindClickHandler();

		void SetCaption(string caption);

		void SetEnable(bool bEnable);

		bool IsEnable();
	}
}
