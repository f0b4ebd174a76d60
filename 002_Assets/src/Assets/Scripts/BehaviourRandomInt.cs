/*
 * Writes a random value into the animator's "randomInt" integer parameter on state entry, exit or
 * both, as behaveState selects.
 */
using UnityEngine;

/// <summary>
/// The developer's BehaviourRandomInt component.
/// </summary>
public class BehaviourRandomInt : StateMachineBehaviour
{
	public int randomInt;
	public BehavState behaveState = BehavState.None;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// None counts as entry, so the default setting rolls in OnStateEnter.
		if (behaveState == BehavState.None || behaveState == BehavState.OnBoth)
		{
			// The integer overload excludes the upper bound: randomInt 3 yields 0, 1 or 2.
			animator.SetInteger("randomInt", UnityEngine.Random.Range(0, randomInt));
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (behaveState == BehavState.OnStateExit || behaveState == BehavState.OnBoth)
		{
			animator.SetInteger("randomInt", UnityEngine.Random.Range(0, randomInt));
		}
	}
}
