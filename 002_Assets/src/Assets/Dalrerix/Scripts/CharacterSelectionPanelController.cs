/*
 * Runs a character selection screen: every ball prefab becomes an entry in a snapping scroll list,
 * and the entry the scroll settles on is shown with its name, rarity, unlock options and select or
 * in-use state. InitializeScrollList builds characterList once in Start. OnOpened subscribes the
 * scroll, purchase and rotate handlers, which OnWillClosed removes again, and starts
 * GoToUsedCharacter to jump to the saved character. EndScrolling leads into Scrolling, which
 * refreshes the detail widgets. A purchase goes through OnCharacterBought, which saves ownership
 * and then re-runs Scrolling for the current entry, and the main menu save data is written when
 * the panel is about to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;
using UnityPlugin;
using ALLETOR;

public class CharacterSelectionPanelController : ElvizoPanel
{
    public static string ACCESSORY = "accessory";
    /// <summary>
    /// Message keys read by the color information popup for the character, its color, its unlock
    /// requirement and the optional debug unlock delegate.
    /// </summary>
    public static string POPUP_COLOR = "POPUP_COLOR";
    public static string POPUP_CHARACTER = "POPUP_CHARACTER";
    // Unlock info of the clicked accessory
    public static string POPUP_UNLOCK_REQUIREMENT = "POPUP_UNLOCK_REQUIREMENT";

    // For debug message only!
    public static string POPUP_DEBUG_UNLOCK_COLOR_DELEGATE = "POPUP_DEBUG_UNLOCK_COLOR_DELEGATE";

    /// <summary>
    /// Invoked by OnCharacterBought after the save calls; while the panel is open,
    /// OnCharacterPurchased is attached to it.
    /// </summary>
    public Action onCharacterPurchased = delegate { };

    public ScrollRectSnap scrollRectSnap;
    [Tooltip("ScrollRectSnap's Child object: Grid")]
    public GameObject content;
    public GameObject characterContainerPrefab;
    public GameObject selectButtonGameobject;
    public GameObject usingTextObject;
    public GameObject tapiPrefab;
    public float rotationRate = 2f;

    [Header("CHARACTER DETAILS")]
    public GameObject rarityCommonObject;
    public GameObject rarityRareObject;
    public GameObject rarityLegendaryObject;

    public GameObject unlockObject;
    [Tooltip("Unlocked by coin, achi, chest, etc.")]
    public GameObject unlockedByHolder;
    public GameObject colorPickerHolder;
    public GameObject accessoryButtonHolder;
    public Text characterNameText;
    public GameObject characterSkillIcon;
    public GameObject characterSkillName;
    public GameObject characterSkillDescription;

    [Header("Stuff")]
    public GameObject colorButtonPrefab;
    public GameObject colorPickerForCharacterPrefab;
    public GameObject unlockedByButtonPrefab;
    [Tooltip("If there are multiple UnlockedBy Buttons, this will in between them")]
    public GameObject orSeparatorPrefab;

    /// <summary>
    /// Center and radius that CurveList uses to move each entry's z position onto a curve.
    /// </summary>
    public Vector3 mid;
    public float radius;

    public UnlockedByButton unlockButton;

    private CharacterId selectedCharId;
    private int selectedCharIndex;

    private CharacterId currentlyInUsedCharacterId;

    private List<SampleCharacter> characterList;
    private List<GameObject> colorPickerForCharacterList;
    private List<GameObject> trashList = new List<GameObject>();

    /// <summary>
    /// Stays -1 until the first Scrolling call; afterwards it holds the last index Scrolling fully
    /// handled, which lets it skip repeated calls for the same entry.
    /// </summary>
    private int prevScrollingIndex = -1;
    /// <summary>
    /// Set by a purchase so the next Scrolling call refreshes the current entry even though its
    /// index has not changed.
    /// </summary>
    private bool isBoughtNow = false;

    private bool isPressingRotateRight = false;
    private bool isPressingRotateLeft = false;

    // For blur effect while rotating
    private Action<bool> onRotate = delegate(bool a){};

    protected override void Awake()
    {
        base.Awake();
        // Saving is hooked to the pre-close event once, here in Awake.
        onPreWillClosedAction.AddListener(OnPreWillClosedAction);
    }

    private void OnPreWillClosedAction()
    {
        SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
    }

    private void Start()
    {
        unlockObject.SetActive(false);
        usingTextObject.SetActive(false); //default
        InitializeScrollList();
    }
		
	protected override internal void OnOpened(Dictionary<System.Object, System.Object> messages = null)
	{
		base.OnOpened(messages);
        // Subscriptions are added on each opening and removed in OnWillClosed, so each handler is
        // attached only once while the panel is open.
        scrollRectSnap.StartScrollingEvent += this.StartScrolling;
        scrollRectSnap.ScrollingEvent += this.Scrolling;
        scrollRectSnap.EndScrollingEvent += this.EndScrolling;
        onCharacterPurchased += this.OnCharacterPurchased;
        onRotate += this.OnRotate;
        StartCoroutine(GoToUsedCharacter());
        // Restarts the MovableAccessories of the entry matching selectedCharId. This runs before
        // GoToUsedCharacter's body, which only resumes a frame later, so it uses the selection
        // left from the previous visit.
        foreach (var c in characterList)
        {
            if (c.id == selectedCharId)
            {
                Logger.Log("onopened " + selectedCharId);
                var a = c.gameObject.GetComponent<MovableAccessories>();
                a.Start();
                break;
            }
        }
	}

    protected override internal void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        scrollRectSnap.StartScrollingEvent -= this.StartScrolling;
        scrollRectSnap.ScrollingEvent -= this.Scrolling;
        scrollRectSnap.EndScrollingEvent -= this.EndScrolling;
        onCharacterPurchased -= this.OnCharacterPurchased;
        onRotate -= this.OnRotate;
    }

    private void SetLayerRecursive(GameObject g, int layer) 
    {
        g.layer = layer;
        foreach (Transform t in g.transform)
        {
            SetLayerRecursive(t.gameObject, layer);
        }
    }

    private void InitializeScrollList()
    {
        var l = PrefabDatabase.Instance.GetAllBallPrefab();
        characterList = new List<SampleCharacter>();
        colorPickerForCharacterList = new List<GameObject>();
        foreach (var i in l)
        {
            //instantiate prefab and add to grid
            var id = i.GetComponent<MovableAccessories>().thisCharacter;

            GameObject cc;
            GameObject character;
			// Preloader supplies both the container placed in the scroll grid and the character
			// object inside it.
			Preloader.Instance.GetCharacter( id, out cc, out character );
            cc.transform.SetParent(content.transform, false);
            cc.gameObject.layer = 31; //blur
            // The container gets layer 31 at once, and the character's whole tree gets it through
            // the SetLayer coroutine.
            StartCoroutine(SetLayer(character));

            // Keeps x, zeroes y and sets z to -1000 in local space.
            character.transform.localPosition = new Vector3(character.transform.localPosition.x, 0, -1000);

            var sampleCharacter = character.AddComponent<SampleCharacter>();
            sampleCharacter.animator = character.GetComponent<Animator>() as Animator;
            var sampleAccessory = character.GetComponent<MovableAccessories>() as MovableAccessories;
            sampleCharacter.id = sampleAccessory.thisCharacter;
            cc.name = sampleCharacter.id + "'s Container";
            // isUnlocked comes from the saved owned characters at build time; OnCharacterPurchased
            // later sets it for the bought entry.
            sampleCharacter.isUnlocked = SaveManager.Instance.HasOwnedCharacter(sampleCharacter.id);
            SetupUnlockedByObjectsForCharacter(sampleCharacter);
            var characterEntry = PrefabDatabase.Instance.GetBallPrefabEntry(sampleCharacter.id);

            sampleCharacter.rarity = characterEntry.rarity;
            sampleCharacter.unlockedByList = characterEntry.unlockedBy;
            // Each entry starts unselected, with its color picker and unlock buttons hidden;
            // EndScrolling later selects the entry the list settles on.
            sampleCharacter.Selected(false);

            sampleCharacter.ShowColorPickerAndUnlockedByButtons(false);
            characterList.Add(sampleCharacter);

            sampleCharacter.Initialize();
            
            character.transform.localScale *= 200f;

            // Ball is not needed in CharacterSelection
            ((Behaviour) character.GetComponent<Ball>()).enabled = false;

            // Turn off particle system
            var particles = character.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in particles)
            {
                p.gameObject.SetActive(false);
            }
            
            // One snap screen is counted per character, so screen indices line up with
            // characterList indices.
            scrollRectSnap.screens++;
            trashList.Add(cc);
        }
        {
            // A tapiPrefab instance is placed under the first and the last container. This needs
            // at least one prefab, because with an empty list characterList[0] throws.
            var tepi = GameObject.Instantiate(tapiPrefab, characterList[0].transform.parent);
            tepi.GetComponent<ScrollListTouchyToEdge>().DO();
            tepi = GameObject.Instantiate(tapiPrefab, characterList[characterList.Count - 1].transform.parent);
            tepi.GetComponent<ScrollListTouchyToEdge>().DO();
        }
        
    }
    /// <summary>
    /// Sets layer 31 on the whole tree, waits seven frames and sets it again, so objects added
    /// under blob during those frames also end up on that layer.
    /// </summary>
    IEnumerator SetLayer(GameObject blob)
    {
        SetLayerRecursive(blob.gameObject, 31);
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        SetLayerRecursive(blob.gameObject, 31);
    }

    private void OnCharacterPurchased()
    {
        Logger.Log("Character Purchased!!", Color.magenta);
        var c = characterList[selectedCharIndex];
        c.isUnlocked = true;
        isBoughtNow = true;
        // isBoughtNow makes Scrolling refresh the unlock widgets for the same index instead of
        // returning early.
        Scrolling(selectedCharIndex);  
    }

    private void SetupUnlockedByObjectsForCharacter(SampleCharacter character)
    {
        character.unlockedByList = PrefabDatabase.Instance.GetBallPrefabEntry(character.id).unlockedBy;
    }

    /// <summary>
    /// When the character is locked (eg. not purchased), an easy way to unlock is to show the "unlockedBy" objects
    /// Otherwise, show the accessory and character color buttons
    /// </summary>
    /// <param name="isCharacterUnlocked"></param>
    private void ShowUnlockedGameobjectsForCharacter(bool isCharacterUnlocked)
    {
        unlockObject.SetActive(!isCharacterUnlocked);
        unlockedByHolder.SetActive(!isCharacterUnlocked);
        accessoryButtonHolder.SetActive(isCharacterUnlocked);
        selectButtonGameobject.SetActive(isCharacterUnlocked);
    }

    /// <summary>
    /// Called when character is bought, call this method FIRST before BroadcastColorBought since we need to update character before color
    /// </summary>
    /// <param name="id"></param>
    public void OnCharacterBought(CharacterId id)
	{
        Logger.Log("CharSelectionPanel.OnCharacterBought: " + id);
		// The bought character is both added to the owned set and made the used character before
		// the purchase listeners run.
		SaveManager.Instance.AddOwnedCharacter( id );
		SaveManager.Instance.SetUsedCharacter( id );
		
        onCharacterPurchased();
    }

	public void SetUsedCharacter()
	{
		// The index becomes an id through the order of the CharacterId enum's values, so this
		// relies on characterList following that same order.
		selectedCharId = (CharacterId) System.Enum.GetValues(typeof(CharacterId)).GetValue(selectedCharIndex);
		
		currentlyInUsedCharacterId = selectedCharId;
		SetUsedTextObject(selectedCharIndex);
        
        Logger.Log("SET USED CHAR TO: " + selectedCharId);

        SaveManager.Instance.SetUsedCharacter(selectedCharId);
	}
	
	private void SetSelected( int index )
	{
		selectedCharIndex = index;
		selectedCharId = (CharacterId) System.Enum.GetValues( typeof( CharacterId ) ).GetValue( selectedCharIndex );
	}
	
	/// <summary>
	/// Linear search by id; if no entry matches, the index ends at characterList.Count.
	/// </summary>
	private void SetSelected( CharacterId id )
	{
		int num = 0;
		for (int i = 0; i < characterList.Count; i++)
		{
			if (characterList[i].id == id)
			{
				break;
			}
			num++;
		}

		selectedCharId = id;
		selectedCharIndex = num;
	}

    private IEnumerator GoToUsedCharacter()
    {
        // Waits one frame after OnOpened starts it before reading the saved character.
        yield return null;
        // Scroll list to last character that was equipped
        SetSelected(SaveManager.Instance.GetUsedCharacter() );
        currentlyInUsedCharacterId = SaveManager.Instance.GetUsedCharacter();
        // Deselects the snap target's entry, moves the snap to the saved character's index, then
        // runs EndScrolling on the target, which selects it and calls Scrolling.
        StartScrolling(scrollRectSnap.Target);
        scrollRectSnap.SetSelectedID(selectedCharIndex);
        EndScrolling(scrollRectSnap.Target);
        SetUsedTextObject(selectedCharIndex);
    }

    private void Scrolling(int index)
    {
        // The curve is reapplied on every call, before the early return below.
        CurveList(characterList);
        // The first call also reveals that entry's color picker and unlock buttons. Later calls
        // for the same index return here unless a purchase has set isBoughtNow.
        if (prevScrollingIndex == -1)
        {
            characterList[index].ShowColorPickerAndUnlockedByButtons(true);
        }
        else if (prevScrollingIndex == index && !isBoughtNow) { return; }
        prevScrollingIndex = index;
        unlockButton.Refresh(characterList[index].id, characterList[index].unlockedByList);
        ShowUnlockedGameobjectsForCharacter(characterList[index].isUnlocked);

        SetSelected(index);
        // Audio event components are turned off on all entries and back on only for the current
        // one.
        characterList.ForEach(sa => sa.callAudioEventList.ForEach(ca => ca.enabled = false));
        characterList[index].callAudioEventList.ForEach(ca => ca.enabled = true);

        SetUsedTextObject(index);
        characterNameText.text = LanguageManager.Instance.GetTextValue("Character.Name." + characterList[index].id.ToString());
        
        // Exactly one rarity object is shown for the three listed rarities; any other value leaves
        // them as they were.
        switch(characterList[index].rarity)
        {
            case Rarity.Common: { rarityCommonObject.SetActive(true); rarityRareObject.SetActive(false); rarityLegendaryObject.SetActive(false); } break;
            case Rarity.Rare: { rarityCommonObject.SetActive(false); rarityRareObject.SetActive(true); rarityLegendaryObject.SetActive(false); } break;
            case Rarity.Legendary: { rarityCommonObject.SetActive(false); rarityRareObject.SetActive(false); rarityLegendaryObject.SetActive(true); } break;
        }

        isBoughtNow = false;
    }

    private void SetUsedTextObject(int index)
    {
        //if current selected character IS the currently in use: show "Using" instead of "Select" (viceversa)
        if (characterList[index].id == currentlyInUsedCharacterId)
        {
            selectButtonGameobject.SetActive(false);
            usingTextObject.SetActive(true);
        }
        else
        {
            // For a character that is not in use, the select button follows its unlocked state
            // through ShowUnlockedGameobjectsForCharacter.
            ShowUnlockedGameobjectsForCharacter(characterList[index].isUnlocked);
            usingTextObject.SetActive(false);
        }
    }

    private void StartScrolling(int index)
    {
        characterList[index].Selected(false);
    }

    /// <summary>
    /// Marks the settled entry as selected, then runs the full detail refresh.
    /// </summary>
    private void EndScrolling(int index)
    {
        characterList[index].Selected(true);
        Scrolling(index);
    }

    public void OpenPanel(int index)
    {
        var messages = new Dictionary<System.Object, System.Object>();
        messages[ACCESSORY] = index;
    }

    #region rotating

    public void StartRotateLeft()
    {
        isPressingRotateLeft = true;
        onRotate(true);
    }
    public void StartRotateRight()
    {
        isPressingRotateRight = true;
        onRotate(true);
    }

    public void EndRotateLeft()
    {
        isPressingRotateLeft = false;
        onRotate(false);
    }
    public void EndRotateRight()
    {
        isPressingRotateRight = false;
        onRotate(false);
    }

    public void Rotate(bool right)
    {
        // Turns around the y axis by rotationRate degrees per second, signed by right. With
        // rotationRate 2 and a 0.02 s frame, that is 0.04 degrees.
        characterList[selectedCharIndex].transform.Rotate(0, (right ? (1f) : (-1f)) * rotationRate * Time.deltaTime, 0);
    }

    void Update()
    {
        // Holding right turns by a negative angle and holding left by a positive one; with both
        // held, the two turns cancel in the same frame.
        if (isPressingRotateRight)
        {
            Rotate(false);
        }
        if (isPressingRotateLeft)
        {
            Rotate(true);
        }
    }

    #endregion
    
    private void OnRotate(bool isRotating)
    {
        // The selected entry's animator cross-fades to StayStill while a rotate button is held and
        // back to Idle_01 on release, with a 0.1 transition.
        if(isRotating)
        {
            characterList[selectedCharIndex].animator.CrossFade("StayStill", 0.1f);
        }
        else
        {
            characterList[selectedCharIndex].animator.CrossFade("Idle_01", 0.1f);
        }
    }

    void CurveList(List<SampleCharacter> list)
    {
        foreach (var el in list)
        {
            
            Vector3 v = el.transform.position;
            float xDistanceFromMid = v.x;
            float midX = mid.x;
            float midZ = mid.z;
            // Only z changes: z = mid.x + sqrt(radius² + x² + 2·x·mid.z − mid.z²), where x is the
            // world x position. For radius 5, mid at zero and x 3, that gives sqrt(34) ≈ 5.83. A
            // negative value under the root makes Mathf.Sqrt return NaN.
            v.z = midX + Mathf.Sqrt(radius * radius + xDistanceFromMid * xDistanceFromMid + 2f * xDistanceFromMid * midZ - midZ * midZ);

            el.transform.position = v;
        }
    }
}
