namespace Client.UI.UICommon
{
	// What the dialog manager sees of a dialog.
	public interface IXUIDlg
	{
		string fileName { get; }

		uint Type { get; }

		ECanvasLayer CanvasLayer { get; }

		bool IsVisible();

		void SetVisible(bool bIsVisible);

		void Update();

		void FixedUpdate();

		void GetFocus();

		void LostFocus();
	}
}
