using Client.GameMain;
using Client.UI.UICommon;

namespace Client.UI
{
	/// <summary>
	/// Starts a tutorial from a dialog: shows the first step of a main step when it is due.
	/// </summary>
	public class DlgXTutorial : DlgBase<DlgXTutorial, DlgXTutorialBehaviour>
	{
		public bool CheckTutorialStep(int mainStep)
		{
			return XTutorialManager.singleton.CheckTutorialStep(mainStep, 0);
		}
	}
}
