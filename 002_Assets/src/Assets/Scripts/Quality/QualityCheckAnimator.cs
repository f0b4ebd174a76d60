/*
 * Turns an Animator on or off from one quality flag chosen by animatorType. The Animator is looked
 * up on this object and then in its children before base.Start applies the current settings.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class QualityCheckAnimator : QualityCheck
{
    public enum AnimatorEnum
    {
        mainMenuAnimations,
        coinAnimation,
        environmentPrefabsAnimations
    }

    public AnimatorEnum animatorType;
    private Animator animator;

    protected override void Start()
    {
        animator = GetComponent<Animator>();

        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }

        base.Start();
    }

    public override void UpdateQuality(QualitySettingsData qsd)
    {
        // Each animatorType value reads its own flag: menu animations, pickup animation, or
        // environment animations.
        switch (animatorType)
        {
            case AnimatorEnum.mainMenuAnimations:
                animator.enabled = qsd.showMenuAnimations;
                break;
            case AnimatorEnum.coinAnimation:
                animator.enabled = qsd.animatePickups;
                break;
            case AnimatorEnum.environmentPrefabsAnimations:
                animator.enabled = qsd.showEnvironmentAnimations;
                break;
        }
    }
}
