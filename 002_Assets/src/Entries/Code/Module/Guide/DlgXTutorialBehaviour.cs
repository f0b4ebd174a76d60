using Client.UI.UICommon;

/// <summary>
/// The widgets of <see cref="Client.UI.DlgXTutorial"/> (it has none of its own).
/// </summary>
public class DlgXTutorialBehaviour : DlgBehaviourBase
{
}
