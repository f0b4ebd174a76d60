using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace ALLETOR.GuiManager
{
	public class GuiAnimatorControlledByPanel : GuiPanel
	{
		public UnityEvent onPreOpenedAction = new UnityEvent();
		public UnityEvent onPostOpenedAction = new UnityEvent();
		public UnityEvent onPreWillClosedAction = new UnityEvent();
		public UnityEvent onPostWillClosedAction = new UnityEvent();

		public bool runningAnimation;

		private Animator animator;

		public void Init()
		{
			animator = GetComponent<Animator>();
		}

		protected override IEnumerator OpenThis()
		{
			onPreOpenedAction.Invoke();
			yield return RunAnimation("Open");
			onPostOpenedAction.Invoke();
		}

		protected override IEnumerator CloseThis()
		{
			onPreWillClosedAction.Invoke();
			yield return RunAnimation("Close");
			yield return base.CloseThis();
			onPostWillClosedAction.Invoke();
		}

		private IEnumerator RunAnimation(string state)
		{
			runningAnimation = true;
			if (animator != null)
				animator.Play(state);
			yield return null;
			while (animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName(state)
				&& animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
				yield return null;
			runningAnimation = false;
		}
	}
}
