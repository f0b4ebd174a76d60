/*
 * Holds the panel name strings as compile-time constants, so callers name a panel by field instead
 * of retyping its text; each field name is its value lowercased, with spaces and slashes turned
 * into underscores.
 */
namespace ALLETOR.GuiManager
{
	public static class GuiPanels
	{
		public const string daily_challenge_controller_panel = "Daily Challenge Controller Panel";
		public const string dead_panel = "Dead Panel";
		public const string main_menu_controller_panel = "Main Menu Controller Panel";
		public const string musicselectpanel = "MusicSelectPanel";
		public const string options_controller_panel = "Options Controller Panel";
		public const string pveresultpanel = "PVEResultPanel";
		public const string pverevivepanel = "PVERevivePanel";
		public const string results_panel = "Results Panel";
		public const string voicemaker_panel = "Voicemaker Panel";
		public const string worldmappanel = "WorldMapPanel";
		public const string pelvivelpanel = "PelviVelPanel";
		/// <summary>
		/// A value with a slash carries a folder prefix before the panel name; for example,
		/// "Ingame/Ingame Panel" becomes ingame_ingame_panel.
		/// </summary>
		public const string ingame_ingame_panel = "Ingame/Ingame Panel";
		public const string level_editor_level_editor_controller_panel = "Level Editor/Level Editor Controller Panel";
		public const string level_selection_level_selection_controller_panel = "Level Selection/Level Selection Controller Panel";
	}
}
