/*
 * Holds the popup name strings as compile-time constants, following the same naming rule as the
 * panel list: the value is lowercased, and spaces and slashes become underscores.
 */
namespace ALLETOR.GuiManager
{
	public static class GuiPopups {
		public const string accessoryinformationpopup = "AccessoryInformationPopup";
		public const string characterinformationpopup = "CharacterInformationPopup";
		public const string genericpopup = "GenericPopup";
		public const string tutorialcompletepopup = "TutorialCompletePopup";
		public const string tutorialpopup = "TutorialPopup";
		public const string waitpopup = "WaitPopup";
		/// <summary>
		/// The LevelEditor/ prefix groups these popups under one folder. Names after the slash keep
		/// their spaces, as in "Enter Name Popup".
		/// </summary>
		public const string leveleditor_editkeyspopup = "LevelEditor/EditKeysPopup";
		public const string leveleditor_enter_name_popup = "LevelEditor/Enter Name Popup";
		public const string leveleditor_openfilepopup = "LevelEditor/OpenFilePopup";
		public const string leveleditor_openfilepopuponnewcanvas = "LevelEditor/OpenFilePopupOnNewCanvas";
		public const string leveleditor_press_button_popup = "LevelEditor/Press Button Popup";
		public const string leveleditor_recoverpopup = "LevelEditor/RecoverPopup";
		public const string leveleditor_sure_popup = "LevelEditor/Sure Popup";
	}
}
