/*
 * Toolbar button that, when clicked, has its parent controller hide every item's panel. It then
 * shows its own root panel, records that panel as active and marks itself with a color or an
 * animator state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToolbarItem : MonoBehaviour {
    private Button btn;
	public GameObject root;
	private ToolbarController controller;
	private Image img;
    public bool needColoring = true;

	// Animation
	public bool needAnimatedState;
	public string onStateName;
	public string offStateName;
	private Animator anim;

    // Use this for initialization
    void Awake () {
		img = this.GetComponent<Image>();
        btn = this.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
		this.controller = this.GetComponentInParent<ToolbarController>();
		// Items register during Awake, so the controller's Start, which runs later, sees them when
		// it assigns click indices.
		this.controller.toolbarButtons.Add(this);
		if (needAnimatedState) {
			anim = GetComponent<Animator> ();
		}
    }

    public void Select () {
        OnClick();
    }

    void OnClick()
    {
		// This also deselects this item, which is why the root is shown again only afterwards.
		this.controller.Deactivate();
        this.root.SetActive(true);
		this.controller.activeToolbarButton = this.root.gameObject;
        if (needColoring)
		    this.img.color = Color.blue;
		if (needAnimatedState) {
			this.anim.Play (this.onStateName);
		}
    }

    public void Deselect () {
		this.root.SetActive(false);
        if (needColoring)
		    this.img.color = Color.white;
		if (needAnimatedState ) {
			this.anim.Play (this.offStateName);
		}
    }
}
