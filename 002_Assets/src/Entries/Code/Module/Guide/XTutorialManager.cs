using System.Collections.Generic;
using Client.UI;
using Client.UI.UICommon;
using Common;
using Game;

namespace Client.GameMain
{
	/// <summary>
	/// Runs the guided tutorials. A tutorial is a main step with its sub steps (the tutorial table); a step is shown
	/// with the tutorial mask while its main step is not completed in the save and tutorials are not closed.
	/// </summary>
	public class XTutorialManager : Singleton<XTutorialManager>
	{
		public bool IsCloseTutorial { get; set; }

		public bool CheckTutorialStep(int mainStep, int stepIndex)
		{
			if (IsCloseTutorial || SaveManager.Instance.IsTutorialCompleted(mainStep) || !HasStep(mainStep, stepIndex))
			{
				return false;
			}
			DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetTutorialStep(mainStep, stepIndex);
			return true;
		}

		public bool CheckTutorialStep(uint mainStep, int stepIndex)
		{
			return CheckTutorialStep((int)mainStep, stepIndex);
		}

		public bool CheckTutorialStep(EXTutorialStep step)
		{
			return CheckTutorialStep((int)step, 0);
		}

		/// <summary>Whether the tutorial stage of this main step is still to be played: the ones before it are done.</summary>
		public bool CheckTutorialFight(int mainStep)
		{
			if (IsCloseTutorial || SaveManager.Instance.IsTutorialCompleted(mainStep))
			{
				return false;
			}
			return mainStep == 0 || SaveManager.Instance.IsTutorialCompleted(mainStep - 1);
		}

		/// <summary>Goes on to the given sub step; past the last one the main step is completed.</summary>
		public void ProcessTutorialStep(int mainStep, int stepIndex)
		{
			if (HasStep(mainStep, stepIndex))
			{
				DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetTutorialStep(mainStep, stepIndex);
			}
			else
			{
				SaveManager.Instance.RegisterTutorialCompleted(mainStep, true);
			}
		}

		bool HasStep(int mainStep, int stepIndex)
		{
			List<DataTutorial> steps = DataTutorialManager.Instance.GetDataListByMainStep(mainStep);
			return steps != null && steps.Exists(s => s.StepIndex == stepIndex);
		}
	}
}
