namespace FenleMex
{
    // The GUI system of the game the more-games panel is shown in.
    public enum GuiType
    {
        UnityGUI,
        UnityGUI_And_EzGUI,
    }
}
