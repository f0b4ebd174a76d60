/*
 * Main menu mode toggle. On top of its base group selection, it plays a highlight animation, shows
 * a laser particle effect and tells the menu panel which game mode was chosen.
 */
using UnityEngine;

public class MenuToggle : MyToggle
{
	public GameObject laser;
	private Animator animator;
    public MainMenuControllerPanel.GameMode gameMode;
    private MainMenuControllerPanel panel;
    private ParticleSystem pS;
    ParticleSystem.MainModule mainModule;
    ParticleSystem.EmissionModule emissionModule;

	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake ();
		animator = this.GetComponent<Animator> ();
        pS = laser.GetComponentInChildren<ParticleSystem>();
        // Particle module structs write through to their system, so setting prewarm on these
        // cached copies later still takes effect.
        mainModule = pS.main;
        emissionModule = pS.emission;
        panel = FindObjectOfType<MainMenuControllerPanel>();
	}

	public override void Select ()
	{
		base.Select ();
        animator.SetTrigger("Highlighted");
        mainModule.prewarm = true;
        laser.SetActive(true);
        panel.onModeSelection(gameMode);
		
	}
    public void OnOpenedSelect()
    {
        // Same as Select but without prewarm, and it calls the base Select directly rather than
        // this override.
        base.Select();
        animator.SetTrigger("Highlighted");
        mainModule.prewarm = false;
        laser.SetActive(true);
        panel.onModeSelection(gameMode);
    }
	public override void Deselect ()
	{
		base.Deselect ();
        if (animator != null)
		    animator.SetTrigger ("Normal");
		laser.SetActive(false);
	}
    private void OnDisable()
    {
        animator.StopPlayback();
    }


}
