/*
 * Lets the player browse hat and hand accessories for the character in use and equip or preview
 * them on a rotatable 3D model of that character. Awake builds one snapping scroll list per
 * accessory type from the accessory database. Each list item gets a SampleAccessory that holds its
 * id, rarity, unlock rules and ownership. Scroll events report the centred index to Scrolling,
 * which refreshes the labels and lock state and then calls EquipOrTryOnAccessory. That method
 * writes owned items into the character save and respawns the preview, or shows locked items
 * through the static MovableAccessories selections. activeAccessoryPanelIndex decides which list
 * every handler acts on, and the save is written to storage just before the panel closes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EnumData;
using SmartLocalization;

public class CharacterCustomizationPanelUpgraded : ElvizoPanel
{
    #region Constant
    /// <summary>
    /// HAT and HAND are used both as keys of panelDict and buttonDict and as values of
    /// activeAccessoryPanelIndex; every switch here handles only these two, so any other index
    /// makes Scrolling, Buy and EquipOrTryOnAccessory do nothing.
    /// </summary>
    private const int HAT = 0;
    private const int HAND = 1;
    #endregion

    #region Variables
    /// <summary>
    /// Starts as an empty lambda, so invoking it never meets a null delegate; OnOpened adds
    /// OnAccessoryPurchased and OnWillClosed removes it again.
    /// </summary>
    [SerializeField] public Action onAccessoryPurchased = () => { };

    [SerializeField] public GameObject selectedCharacterPosition;
    [SerializeField] public GameObject accessoryContainerPrefab;
    [SerializeField] public Text accessoryNameText;
    [SerializeField] public GameObject rarityCommonObject;
    [SerializeField] public GameObject rarityRareObject;
    [SerializeField] public GameObject rarityLegendaryObject;
    [SerializeField] public GameObject unlockByButtonHolder;
    [SerializeField] public UnlockedByButtonForAccessories unlockByButton;
    [SerializeField] public Button selectButton;
    [SerializeField] public Button deselectButton;
    [SerializeField] public GameObject lockedObject;
    [SerializeField] public GameObject warningObject;
    [SerializeField] public AccessoryPanel hatButton;
    [SerializeField] public AccessoryPanel handButton;

    [Header("CurvedListParams")]
    [SerializeField] public Vector3 mid = new Vector3(-3.61f, 0, 0);
    /// <summary>
    /// CurveList reads mid.x as an offset added to every z, mid.z as a shift inside the square
    /// root, and radius as the curve radius.
    /// </summary>
    [SerializeField] public float radius = 2.0f;

    [Header("HAT ACCESSORY LIST")]
    [SerializeField] public ScrollRectSnap hatScrollRectSnap;
    [SerializeField][Tooltip("ScrollRectSnap's Child object: Grid")] public GameObject hatContent;
    /// <summary>
    /// Filled in the same loop iteration as hatList, so index i in both lists refers to the same
    /// hat; Scrolling reads both lists with the index reported by the snap.
    /// </summary>
    [HideInInspector] public List<AccesoriesDatabase.HatAccesoryPrefabEntry> hatObjectList;
    [HideInInspector] public List<SampleAccessory> hatList = new List<SampleAccessory>();

    [Header("HAND ACCESSORY LIST")]
    [SerializeField] public ScrollRectSnap handScrollRectSnap;
    [SerializeField][Tooltip("ScrollRectSnap's Child object: Grid")] public GameObject handContent;
    /// <summary>
    /// Parallel to handList in the same way that hatObjectList is parallel to hatList.
    /// </summary>
    [HideInInspector] public List<AccesoriesDatabase.HandAccesoryPrefabEntry> handObjectList;
    [HideInInspector] public List<SampleAccessory> handList = new List<SampleAccessory>();

    /// <summary>
    /// The preview instance; SpawnSelectedCharacter destroys and recreates it on every equip,
    /// try-on, reset and panel change, so its rotation is lost each time.
    /// </summary>
    [HideInInspector] public Ball selectedCharaterObject;

    [HideInInspector] public int activeAccessoryPanelIndex;
    /// <summary>
    /// ChangeToPanel compares against this value to skip redundant setup; OnOpened sets it to -1 so
    /// that the first ChangeToPanel after opening always runs its full setup.
    /// </summary>
    [HideInInspector] public int previousAccessoryPanelIndex;
    #endregion

    #region Warning variables
    Animator selectedCharacterAnimator;
    #endregion

    #region Privates
    CharacterId usedCharId;
    Ball ballPrefabForSpawning;
    GameSaveData.CharacterSave characterSave;
    Color usedCharacterColor;
    List<AccessoryColorHelper> accessoryColorHelperList = new List<AccessoryColorHelper>();

    /// <summary>
    /// selectedHatIndex is the hatList position that Buy and EquipOrTryOnAccessory act on.
    /// </summary>
    int selectedHatIndex;
    /// <summary>
    /// A value of -1 means no scroll has been handled since the last panel change; otherwise
    /// Scrolling ignores a repeat of the same index unless isHatBoughtNow is set.
    /// </summary>
    int hatPrevScrollingIndex = -1;
    bool isHatBoughtNow = false;
    /// <summary>
    /// What the preview currently shows, set by both Equip and TryOn, so it can be a locked hat
    /// that is only being tried on and not the saved hat.
    /// </summary>
    HatId currentlyEquippedHatId;

    int selectedHandIndex;
    int handPrevScrollingIndex = -1;
    bool isHandBoughtNow = false;
    HandId currentlyEquippedHandId;

    /// <summary>
    /// Set when the panel opens or switches tabs, and cleared by the first EquipOrTryOnAccessory
    /// that lands on the equipped item. Without it, GoToUsedAccessory's jump to the saved accessory
    /// would match currentlyEquipped and unequip it.
    /// </summary>
    bool panelJustOpened;

    Dictionary<int, GameObject> panelDict = new Dictionary<int, GameObject>();
    Dictionary<int, AccessoryPanel> buttonDict = new Dictionary<int, AccessoryPanel>();

    /// <summary>
    /// Polled every frame by Update and set by the Start and End rotate button handlers.
    /// </summary>
    bool isPressingRotateRight;
    bool isPressingRotateLeft;
    public float rotationRate = 100f;

    bool isTryingOn = false;
    /// <summary>
    /// The setter also shows warningObject whenever the preview wears an accessory that is not
    /// owned.
    /// </summary>
    public bool IsTryingOn
    {
        get { return isTryingOn; }
        set
        {
            isTryingOn = value;
            warningObject.SetActive(isTryingOn);
        }
    }

    //Chara select animation
    private Action<bool> onRotate = (bool a) => { };

    #endregion

    public static string POPUP_ACCESSORY = "POPUP_ACCESSORY";
    public static string POPUP_COLOR = "POPUP_COLOR";
    public static string POPUP_UNLOCK_REQUIREMENT = "POPUP_UNLOCK_REQUIREMENT";
    public static string POPUP_DEBUG_UNLOCK_COLOR_DELEGATE = "POPUP_DEBUG_UNLOCK_COLOR_DELEGATE";


    /// <summary>
    /// Initialization has to fill the content lists before anything can scroll. The close listener
    /// persists equips, because Equip only changes the in-memory save.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Initialization();

        //Add button options here
        panelDict[HAT] = hatScrollRectSnap.gameObject;
        panelDict[HAND] = handScrollRectSnap.gameObject;

        buttonDict[HAT] = hatButton;
        buttonDict[HAND] = handButton;

        onPreWillClosedAction.AddListener(OnPreWillClosedAction);
    }

    /// <summary>
    /// Within this class this is the only Save call, so equips made while the panel was open reach
    /// storage only when it closes.
    /// </summary>
    private void OnPreWillClosedAction()
    {
        SaveManager.Instance.Save(SaveDataType.MainMenuSaveData, encrypted: false);
    }

    /// <summary>
    /// The subscriptions added here are balanced only by OnWillClosed; an open without a matching
    /// close would add Scrolling twice to each snap. Without messages no tab is activated and the
    /// preview keeps its prefab accessories.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);
        hatScrollRectSnap.ScrollingEvent += Scrolling;
        handScrollRectSnap.ScrollingEvent += Scrolling;
        onAccessoryPurchased += OnAccessoryPurchased;
        onRotate += OnRotate;
        panelJustOpened = true;

        usedCharId = SaveManager.Instance.GetUsedCharacter();
        characterSave = SaveManager.Instance.GetCharacter(usedCharId);
        ballPrefabForSpawning = PrefabDatabase.Instance.GetBallPrefab(usedCharId);

        // Reads the first colour entry of the character prefab, so that prefab must have a
        // MovableAccessories with a non-empty colorWithFloatList; every preview accessory gets
        // that colour.
        usedCharacterColor = ballPrefabForSpawning.GetComponent<MovableAccessories>().colorWithFloatList[0].color;

        foreach (AccessoryColorHelper a in accessoryColorHelperList)
        {
            a.Colorize(usedCharacterColor);
        }

        // Spawns the model once here; when messages select a tab, GoToUsedAccessory respawns it
        // again.
        SpawnSelectedCharacter();

        if (messages != null)
        {
            // The messages must hold the CharacterSelectionPanelController.ACCESSORY key with a
            // boxed int; if the key is missing the dictionary throws, and a value of any other
            // type fails the cast.
            int tempIndex = (int)messages[CharacterSelectionPanelController.ACCESSORY];
            previousAccessoryPanelIndex = -1;
            activeAccessoryPanelIndex = tempIndex;
            ChangeToPanel(tempIndex);
        }
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        hatScrollRectSnap.ScrollingEvent -= Scrolling;
        handScrollRectSnap.ScrollingEvent -= Scrolling;
        onAccessoryPurchased -= OnAccessoryPurchased;
        onRotate -= OnRotate;
    }

    /// <summary>
    /// Database entries without a prefab are skipped, so list indices can differ from database
    /// order. Each kept entry takes a ready container from Preloader, which is parented under the
    /// grid and counted as one more snap screen.
    /// </summary>
    private void Initialization()
    {
        lockedObject.SetActive(false);
        warningObject.SetActive(false);
        selectButton.gameObject.SetActive(false);

        #region Hat init
        foreach (var v in AccesoriesDatabase.Instance.hatAccesoryEntries)
        {
            var tempHat = AccesoriesDatabase.Instance.GetHat(v.id);
            if (tempHat.Prefab == null)
            {
                continue;
            }

            GameObject tempContainer;
            GameObject accessoryGameObject;
            GameObject accessoryContainers;
            Preloader.Instance.GetHat(tempHat.id, out tempContainer, out accessoryGameObject, out accessoryContainers);

            //Sort accessory as hierarchy to ScrollRectSnap
            tempContainer.transform.SetParent(hatContent.transform, false);
            
            //Add Sample Data Class
            SampleAccessory tempSample = accessoryGameObject.AddComponent<SampleAccessory>();

            tempContainer.name = tempHat.id.ToString() + "'s Container";

            hatObjectList.Add(tempHat);

            //Setting spawned gameobject position, scale, rotation, 
            accessoryGameObject.transform.localScale /= 1.5f;
            accessoryGameObject.transform.localPosition = Vector3.zero;
            accessoryGameObject.transform.localRotation = Quaternion.identity;


            //Fill class data for character preview
            tempSample.acc = SampleAccessory.AccType.hat;
            tempSample.hatId = tempHat.id;
            tempSample.isUnlocked = SaveManager.Instance.HasOwnedAccesory(tempSample.hatId);
            tempSample.rarity = tempHat.rarity;
            tempSample.unlockedByList = tempHat.unlockedBy;
            SetupUnlockedObjectsForCharacter(tempSample, SampleAccessory.AccType.hat);
            tempSample.ShowUnlockedByButtons(false);
            accessoryColorHelperList.Add(accessoryGameObject.GetComponent<AccessoryColorHelper>());


            // For hats only the accessory object and its children go to layer 31; for hands the
            // whole container is moved instead.
            SetLayerRecursive(tempSample.gameObject, 31);
            hatList.Add(tempSample);

            //Last to add area into scrollrectsnap area
            hatScrollRectSnap.screens++;
        }
        #endregion //Hat init

        #region Hand init
        foreach (var v in AccesoriesDatabase.Instance.handAccesoryEntries)
        {
            var tempHand = AccesoriesDatabase.Instance.GetHand(v.id);
            // An entry is skipped only when both hand prefabs are missing; a single-hand item is
            // still listed.
            if (tempHand.PrefabLeftHand == null && tempHand.PrefabRightHand == null)
            {
                continue;
            }

            GameObject tempContainer;
            GameObject accessoryContainer;
            GameObject accessoryGameObjectLeft;
            GameObject accessoryGameObjectRight;

            Preloader.Instance.GetHand(v.id, out tempContainer, out accessoryContainer, out accessoryGameObjectLeft, out accessoryGameObjectRight);

            //Sort accessory as hierarchy to scrollrectsnap
            tempContainer.transform.SetParent(handContent.transform, false);
            handObjectList.Add(tempHand);

            //Setting spawned gameobject position, scale, rotation, hand
            GameObject accessoryGameObject = null;
            if (tempHand.PrefabLeftHand != null)
            {
                accessoryGameObjectLeft.transform.localScale /= 1.5f;

                // When both hands share one prefab, the left copy is mirrored by negating its x
                // scale, for example from 0.667 to -0.667.
                if(tempHand.PrefabLeftHand == tempHand.PrefabRightHand)
                    accessoryGameObjectLeft.transform.localScale = new Vector3(-1 * accessoryGameObjectLeft.transform.localScale.x, accessoryGameObjectLeft.transform.localScale.y, accessoryGameObjectLeft.transform.localScale.z);

                accessoryGameObjectLeft.transform.localPosition = Vector3.zero;
                // The two-argument Vector3 sets z to 0, so the left piece sits 0.3 to the left of
                // the container origin and the right piece sits 0.3 to the right.
                accessoryGameObjectLeft.transform.localPosition = new Vector3(-0.3f, 0);
                accessoryGameObjectLeft.transform.localRotation = Quaternion.identity;
                accessoryGameObject = accessoryGameObjectLeft;
                accessoryColorHelperList.Add(accessoryGameObject.GetComponent<AccessoryColorHelper >());
            }
            if (tempHand.PrefabRightHand != null)
            {
                accessoryGameObjectRight.transform.localScale /= 1.5f;
                accessoryGameObjectRight.transform.localPosition = Vector3.zero;
                accessoryGameObjectRight.transform.localPosition = new Vector3(0.3f, 0);
                accessoryGameObjectRight.transform.localRotation = Quaternion.identity;
                accessoryGameObject = accessoryGameObjectRight;
                accessoryColorHelperList.Add(accessoryGameObject.GetComponent<AccessoryColorHelper>());
            }

            //Add Sample Data Class
            SampleAccessory tempSample = accessoryGameObject.AddComponent<SampleAccessory>();

            //Fill class data for character preview
            tempSample.acc = SampleAccessory.AccType.hand;
            tempSample.handId = tempHand.id;
            tempContainer.name = tempSample.handId.ToString() + "'s Container";
            tempSample.isUnlocked = SaveManager.Instance.HasOwnedAccesory(tempSample.handId);
            tempSample.rarity = tempHand.rarity;
            tempSample.unlockedByList = tempHand.unlockedBy;
            SetupUnlockedObjectsForCharacter(tempSample, SampleAccessory.AccType.hand);
            tempSample.ShowUnlockedByButtons(false);
            SetLayerRecursive(tempContainer, 31);   
            handList.Add(tempSample);

            //Last to add area into scrollrectsnap
            handScrollRectSnap.screens++;
        }

        #endregion
    }

    /// <summary>
    /// Equip calls this with false after writing the save. TryOn calls it with true after setting
    /// the static MovableAccessories selection, and that path raises the model's
    /// isSpawnNeededForCharCustomizationSelection flag.
    /// </summary>
    private void SpawnSelectedCharacter(bool isForSelectionOnly = false)
    {
        if (selectedCharaterObject != null)
        {
            Destroy(selectedCharaterObject.gameObject);
        }
        // Rebuilds the model from the prefab, so the accessories it shows come from the state that
        // Equip, TryOn or ClearSelectedAccessoriesForCharacter set before this call.
        selectedCharaterObject = Instantiate(ballPrefabForSpawning, selectedCharacterPosition.transform);

        // The Ball behaviour is disabled so its per-frame gameplay code does not run on the
        // preview copy.
        selectedCharaterObject.GetComponent<Ball>().enabled = false;        
        selectedCharacterAnimator = selectedCharaterObject.GetComponent<Animator>();

        if (isForSelectionOnly)
            selectedCharaterObject.GetComponent<MovableAccessories>().isSpawnNeededForCharCustomizationSelection = true;

        selectedCharaterObject.transform.localPosition = Vector3.zero;
        selectedCharaterObject.transform.localScale = selectedCharaterObject.transform.localScale;
        // Multiplies the prefab's own local scale, so a prefab scale of 1 becomes 300 under the UI
        // anchor.
        selectedCharaterObject.transform.localScale *= 300f;
        WorldMapController.SetLayerRecursive(selectedCharaterObject.gameObject, 30);

        // Turns off every particle system object under the preview.
        foreach (ParticleSystem p in selectedCharaterObject.GetComponentsInChildren<ParticleSystem>())
            p.gameObject.SetActive(false);
    }

    /// <summary>
    /// Receives the centred index from either snap, and is also called directly by
    /// GoToUsedAccessory and the popup purchase handlers. Both lists are curved first, so item
    /// depths update on every event, even one that returns early.
    /// </summary>
    void Scrolling(int index)
    {
        CurveList(hatList);
        CurveList(handList,isParentingNeededForHandList: true);

        switch (activeAccessoryPanelIndex)
        {
            case HAT:
                // Directly after a tab change (-1), the first call always goes through. A repeated
                // index returns early, so snapping events for an unchanged item do not re-equip
                // it, unless a purchase just happened. Trace: index 3 is handled, a repeat of 3
                // returns, then after Buy sets isHatBoughtNow, 3 is handled again and the flag is
                // cleared.
                if (hatPrevScrollingIndex == -1)
                {
                    unlockByButton.Refresh(hatList[index].hatId, hatList[index].unlockedByList);
                }
                else if (hatPrevScrollingIndex == index && isHatBoughtNow == false)
                {
                    return;
                }

                hatPrevScrollingIndex = index;
                selectedHatIndex = index;
                RefreshRarity(hatObjectList[index].rarity);
                accessoryNameText.text = LanguageManager.Instance.GetTextValue($"Accessories.Hat.{hatObjectList[index].id}");

                unlockByButton.Refresh(hatList[index].hatId, hatList[index].unlockedByList);
                ShowLockedObjectsAndUnlockedByButtons(hatList[index].isUnlocked);
                isHatBoughtNow = false;
                break;
            case HAND:
                if (handPrevScrollingIndex == -1)
                {
                    unlockByButton.Refresh(handList[index].handId, handList[index].unlockedByList);
                }
                else if(handPrevScrollingIndex == index && isHandBoughtNow == false)
                {
                    return;
                }

                handPrevScrollingIndex = index;
                selectedHandIndex = index;
                RefreshRarity(handObjectList[index].rarity);
                accessoryNameText.text = LanguageManager.Instance.GetTextValue($"Accessories.Hand.{handObjectList[index].id}");

                unlockByButton.Refresh(handList[index].handId, handList[index].unlockedByList);
                ShowLockedObjectsAndUnlockedByButtons(handList[index].isUnlocked);
                isHandBoughtNow = false;
                break;
        }

        // Runs for every index that is not filtered out, so each scroll stop equips, unequips or
        // tries on the centred item.
        EquipOrTryOnAccessory();
    }


    /// <summary>
    /// Clears any try-on selection and respawns the model with its saved accessories, then scrolls
    /// to the saved item. If the saved id is not in the list, the index falls back to 0. Setting
    /// currentlyEquipped to the saved id makes EquipOrTryOnAccessory take its matched branch, which
    /// panelJustOpened keeps from unequipping.
    /// </summary>
    void GoToUsedAccessory()
    {
        ClearSelectedAccessoriesForCharacter();
        SpawnSelectedCharacter();
        selectedHatIndex = 0;
        selectedHandIndex = 0;

        switch (activeAccessoryPanelIndex)
        {
            case HAT:
                HatId hatId = characterSave.hatAccesory.hatId;
                for (int i = 0; i < hatObjectList.Count; i++)
                {
                    if (hatObjectList[i].id == hatId)
                    {
                        selectedHatIndex = i;
                        break;
                    }
                }
                currentlyEquippedHatId = hatId;
                if (hatScrollRectSnap.gameObject.activeSelf)
                {
                    hatScrollRectSnap.SetSelectedID(selectedHatIndex);
                }
                // Called directly because the snap may not raise an event when it is already at
                // that index; hatPrevScrollingIndex was reset to -1, so this call is never
                // filtered out.
                Scrolling(selectedHatIndex);
                break;
            case HAND:
                HandId handId = characterSave.handAccesory.handId;
                for (int i = 0; i < handObjectList.Count; i++)
                {
                    if (handObjectList[i].id == handId)
                    {
                        selectedHandIndex = i;
                        break;
                    }
                }
                currentlyEquippedHandId = handId;
                if (handScrollRectSnap.gameObject.activeSelf)
                {
                    //triple time setting for strange issue (not all cells are visible)
                    handScrollRectSnap.SetSelectedID(selectedHandIndex);
                    handScrollRectSnap.SetSelectedID(selectedHandIndex);
                    handScrollRectSnap.SetSelectedID(selectedHandIndex);
                }
                Scrolling(selectedHandIndex);        
                break;
        }     
    }

    void ClearSelectedAccessoriesForCharacter()
    {
        MovableAccessories.hatAccesorySelected = HatId.None;
        MovableAccessories.handAccesorySelected = HandId.None;
    }

    /// <summary>
    /// Acts on the selected index of the active tab. It records ownership in the save, unlocks the
    /// sample, sets the bought flag so the next Scrolling call on the same index goes through, and
    /// then re-runs the equip logic.
    /// </summary>
    public void Buy()
    {
        switch (activeAccessoryPanelIndex)
        {
            case HAT:
                HatId unlockedHatId = hatList[selectedHatIndex].hatId;
                Logger.Log("Buy: " + unlockedHatId.ToString());
                SaveManager.Instance.AddOwnedAccesory(unlockedHatId);
                hatList[selectedHatIndex].isUnlocked = true;
                isHatBoughtNow = true;
                lockedObject.SetActive(false);
                break;
            case HAND:
                HandId unlockedHandId = handList[selectedHandIndex].handId;
                Logger.Log("Buy: " + unlockedHandId.ToString());
                SaveManager.Instance.AddOwnedAccesory(unlockedHandId);
                handList[selectedHandIndex].isUnlocked = true;
                isHandBoughtNow = true;
                lockedObject.SetActive(false);
                break;
        }
        SetActiveSelectOrDeselectButton(false);
        EquipOrTryOnAccessory();
    }

    /// <summary>
    /// The purchase acts on selectedHatIndex. Buy's EquipOrTryOnAccessory first sees the tried-on
    /// id as already equipped and equips None; if that succeeds, the following Scrolling, let
    /// through by isHatBoughtNow, finds the hat unlocked and equips it.
    /// </summary>
    public void OnAccessoryBoughtViaPopup(HatId id)
    {
        Buy();
        Scrolling(selectedHatIndex);
        onAccessoryPurchased();
    }

    public void OnAccessoryBoughtViaPopup(HandId id)
    {
        Buy();
        Scrolling(selectedHandIndex);
        onAccessoryPurchased();
    }

    private void OnAccessoryPurchased()
    {
        Debuger.Log(LOGID.Old, "ON ACCESSORY PURCHASED");
    }

    /// <summary>
    /// Takes one of three branches. Choosing the already equipped item again unequips it, except on
    /// the first pass after opening, which only leaves the deselect button visible. An owned item
    /// is equipped. A locked item is tried on, together with the saved accessory of the other type,
    /// so that the preview keeps it.
    /// </summary>
    public void EquipOrTryOnAccessory()
    {    
        switch (activeAccessoryPanelIndex)
        {
            case HAT:
                HatId hatId = hatList[selectedHatIndex].hatId;
                if (currentlyEquippedHatId == hatId)
                {
                    SetActiveSelectOrDeselectButton(true);

                    if (panelJustOpened)
                    {
                        panelJustOpened = false;
                        SetActiveSelectOrDeselectButton(false);
                    }
                    else
                    {
                        Equip(AccesoriesDatabase.Instance.GetHat(HatId.None));
                    }
                }
                else if(hatList[selectedHatIndex].isUnlocked)
                {
                    Equip(hatObjectList[selectedHatIndex]);
                    SetActiveSelectOrDeselectButton(false);
                }
                else
                {
                    TryOn(hatObjectList[selectedHatIndex]);
                    // TryOn respawns the model again here, so a locked hat combined with a saved
                    // hand spawns the model twice.
                    int index = GetHandInt();
                    if (index != -1)
                    {
                        TryOn(handObjectList[index]);
                    }
                    selectButton.gameObject.SetActive(false);
                    deselectButton.gameObject.SetActive(false);
                }
                break;
            case HAND:
                HandId handId = handList[selectedHandIndex].handId;
                if (currentlyEquippedHandId == handId)
                {
                    SetActiveSelectOrDeselectButton(true);

                    if (panelJustOpened)
                    {
                        panelJustOpened = false;
                        SetActiveSelectOrDeselectButton(false);
                    }
                    else
                    {
                        Equip(AccesoriesDatabase.Instance.GetHand(HandId.None));
                    }
                }
                else if(handList[selectedHandIndex].isUnlocked)
                {
                    Equip(handObjectList[selectedHandIndex]);
                    SetActiveSelectOrDeselectButton(false);
                }
                else
                {
                    TryOn(handObjectList[selectedHandIndex]);
                    int index = GetHatInt();
                    if (index != -1)
                    {
                        TryOn(hatObjectList[index]);
                    }

                    selectButton.gameObject.SetActive(false);
                    deselectButton.gameObject.SetActive(false);
                }
                break;
        }
    }

    #region Select and Try On Functions (HAT)
    /// <summary>
    /// Does nothing, apart from a log line, unless both the accessory and the character in use are
    /// owned. Otherwise it replaces the hat in the in-memory character save, respawns the model
    /// from it and clears the try-on warning.
    /// </summary>
    void Equip(AccesoriesDatabase.HatAccesoryPrefabEntry hat)
    {
        if (!SaveManager.Instance.HasOwnedAccesory(hat.id))
        {
            Logger.Log($"You don't own this accesory: {hat}");
            return;
        }
        
        if (!SaveManager.Instance.HasOwnedCharacter(usedCharId))
        {
            Logger.Log($"You don't own this character: {usedCharId}");
            return;
        }

        //Equip

        SaveManager.Instance.GetCharacter(usedCharId).hatAccesory = new GameSaveData.Hat(hat.id);

        SpawnSelectedCharacter();

        currentlyEquippedHatId = hat.id;

        IsTryingOn = false;
    }

    /// <summary>
    /// Changes no save data; the hat is shown only through the static MovableAccessories selection,
    /// which stays in place until GoToUsedAccessory or Reset clears it.
    /// </summary>
    void TryOn(AccesoriesDatabase.HatAccesoryPrefabEntry hat)
    {
        //Try On
        MovableAccessories.hatAccesorySelected = hat.id;
        SpawnSelectedCharacter(isForSelectionOnly: true);

        currentlyEquippedHatId = hat.id;

        IsTryingOn = true;
    }

    /// <summary>
    /// Returns the hatObjectList index of the saved hat, or -1 when that hat was skipped at setup
    /// or is not in the database list.
    /// </summary>
    int GetHatInt()
    {
        HatId hatId = characterSave.hatAccesory.hatId;

        for (int i = 0; i < hatObjectList.Count; i++)
        {
            if (hatObjectList[i].id == hatId)
            {
                return i;
            }
        }

        return -1;
    }
    #endregion

    #region Select and Try On Functions (HAND)
    /// <summary>
    /// Applies the same ownership checks and save update as the hat overload, but writes the hand
    /// slot.
    /// </summary>
    void Equip(AccesoriesDatabase.HandAccesoryPrefabEntry hand)
    {
        if (!SaveManager.Instance.HasOwnedAccesory(hand.id))
        {
            Logger.Log($"You don't own this accesory: {hand}");
            return;
        }

        if (!SaveManager.Instance.HasOwnedCharacter(usedCharId))
        {
            Logger.Log($"You don't own this character: {usedCharId}");
            return;
        }

        //Equip
        SaveManager.Instance.GetCharacter(usedCharId).handAccesory = new GameSaveData.Hand(hand.id);

        SpawnSelectedCharacter();

        currentlyEquippedHandId = hand.id;

        IsTryingOn = false;
    }

    void TryOn(AccesoriesDatabase.HandAccesoryPrefabEntry hand)
    {
        //Try On
        MovableAccessories.handAccesorySelected = hand.id;
        SpawnSelectedCharacter(isForSelectionOnly: true);

        currentlyEquippedHandId = hand.id;

        IsTryingOn = true;
    }

    /// <summary>
    /// Returns -1 under the same conditions as GetHatInt, but for the saved hand.
    /// </summary>
    int GetHandInt()
    {
        HandId handId = characterSave.handAccesory.handId;

        for (int i = 0; i < handObjectList.Count; i++)
        {
            if (handObjectList[i].id == handId)
            {
                return i;
            }
        }

        return -1;
    }
    #endregion

    /// <summary>
    /// Does nothing, apart from a log line, when the index equals the previous one. Otherwise it
    /// resets both scroll filters, shows only the chosen list and tab button, hides every item's
    /// unlock buttons and jumps to the saved accessory. An index other than HAT or HAND throws at
    /// the panelDict lookup.
    /// </summary>
    public void ChangeToPanel(int index)
    {
        activeAccessoryPanelIndex = index;
        if (previousAccessoryPanelIndex != activeAccessoryPanelIndex)
        {
            Logger.Log("Change panel");
            previousAccessoryPanelIndex = index;
            hatPrevScrollingIndex = -1;
            handPrevScrollingIndex = -1;

            foreach (GameObject g in panelDict.Values)
            {
                g.SetActive(false);
            }

            panelDict[index].SetActive(true);

            foreach (AccessoryPanel g in buttonDict.Values)
            {
                g.Off();
            }

            buttonDict[index].On();

            foreach (SampleAccessory sa in hatList)
            {
                sa.ShowUnlockedByButtons(false);
            }
            foreach (SampleAccessory sa in handList)
            {
                sa.ShowUnlockedByButtons(false);
            }

            panelJustOpened = true;
            GoToUsedAccessory();
        }
        else
        {
            Logger.Log("Same panel");
        }
    }

    /// <summary>
    /// Exactly one of the two buttons is visible after each call.
    /// </summary>
    void SetActiveSelectOrDeselectButton(bool select)
    {
        selectButton.gameObject.SetActive(select);
        deselectButton.gameObject.SetActive(!select);
    }

    /// <summary>
    /// Reloads the unlock list from the database, the same source Initialization already used, and
    /// logs a red warning when that list is empty; nothing else changes in that case.
    /// </summary>
    void SetupUnlockedObjectsForCharacter(SampleAccessory accessory, SampleAccessory.AccType accType)
    {
        switch (accType)
        {
            case SampleAccessory.AccType.hat:
                accessory.unlockedByList = AccesoriesDatabase.Instance.GetHat(accessory.hatId).unlockedBy;
                break;
            case SampleAccessory.AccType.face:
                accessory.unlockedByList = AccesoriesDatabase.Instance.GetFace(accessory.faceId).unlockedBy;
                break;
            case SampleAccessory.AccType.hand:
                accessory.unlockedByList = AccesoriesDatabase.Instance.GetHand(accessory.handId).unlockedBy;
                break;
            default:
                break;
        }

        if (accessory.unlockedByList.Count == 0)
        {
            switch (accType)
            {
                case SampleAccessory.AccType.hat:
                    Logger.Log("WARNING: " + accessory.hatId + " not have unlockedBy", Color.red);
                    break;
                case SampleAccessory.AccType.face:
                    Logger.Log("WARNING: " + accessory.faceId + " not have unlockedBy", Color.red);
                    break;
                case SampleAccessory.AccType.hand:
                    Logger.Log("WARNING: " + accessory.handId + " not have unlockedBy", Color.red);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A locked item shows the lock and unlock-by buttons and hides select; an unlocked item shows
    /// the reverse.
    /// </summary>
    void ShowLockedObjectsAndUnlockedByButtons(bool isSelectedAccessoryUnlocked)
    {
        lockedObject.SetActive(!isSelectedAccessoryUnlocked);
        unlockByButtonHolder.SetActive(!isSelectedAccessoryUnlocked);
        selectButton.gameObject.SetActive(isSelectedAccessoryUnlocked);
    }

    /// <summary>
    /// Expects a PointerEventData, otherwise the cast throws. Each event turns the model by one
    /// frame's worth of rotationRate, whatever the drag distance; a rightward drag (delta.x &gt; 0)
    /// calls Rotate(false), which is a negative y rotation.
    /// </summary>
    public void Rotate(BaseEventData e)
    {
        PointerEventData ped = (PointerEventData)e;
        if (ped.delta.x > 0)
        {
            Rotate(false);
        }
        else if (ped.delta.x < 0)
        {
            Rotate(true);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The flags drive Update's continuous rotation, and onRotate switches the animation while a
    /// button is held.
    /// </summary>
    public void StartRotateLeft() { isPressingRotateLeft = true; onRotate(true); }
    public void StartRotateRight() { isPressingRotateRight = true; onRotate(true); }
    public void EndRotateLeft() { isPressingRotateLeft = false; onRotate(false); }
    public void EndRotateRight() { isPressingRotateRight = false; onRotate(false); }

    /// <summary>
    /// Turns the model around y by rotationRate degrees per second; at 100 and 60 fps that is about
    /// 1.67 degrees per frame, positive when right is true.
    /// </summary>
    public void Rotate(bool right)
    {
        selectedCharaterObject.transform.Rotate(0, !right ? -1 * rotationRate * Time.deltaTime :
                                                            1 * rotationRate * Time.deltaTime, 0);
    }

    /// <summary>
    /// The right button maps to Rotate(false) and the left to Rotate(true), the same mapping as the
    /// drag handler.
    /// </summary>
    void Update()
    {
        if (isPressingRotateRight)
        {
            Rotate(false);
        }

        if (isPressingRotateLeft)
        {
            Rotate(true);
        }
    }


    /// <summary>
    /// Cross-fades over 0.1 s by state name, so the character's Animator must contain states called
    /// StayStill and Idle_01; selectedCharacterAnimator is refreshed on every respawn.
    /// </summary>
    void OnRotate(bool isRotating)
    {
        if (isRotating)
        {
            selectedCharacterAnimator.CrossFade("StayStill", 0.1f);
        }
        else
        {
            selectedCharacterAnimator.CrossFade("Idle_01", 0.1f);
        }
    }

    #region Curved List
    /// <summary>
    /// Hand samples move their parent transform, while hat samples move themselves; only the world
    /// z changes, worked out from the world x.
    /// </summary>
    void CurveList(List<SampleAccessory> list, bool isParentingNeededForHandList = false)
    {
        foreach (SampleAccessory sa in list)
        {
            Vector3 temp;
            if (isParentingNeededForHandList == true)
            {
                temp = sa.transform.parent.position;
            }
            else
            {
                temp = sa.transform.position;
            }

            // With the defaults, radius 2 and mid (-3.61,0,0): at x=0 the root is 2, so z=-1.61;
            // at x=1.5 it is 2.5, so z=-1.11. Items further from the centre are pushed deeper.
            // With mid.z at 0 the root argument is at least radius squared; a nonzero mid.z can
            // make it negative, and Sqrt then returns NaN.
            float input = temp.x,
                bias = mid.x,
                amount = mid.z,
                ret = bias + Mathf.Sqrt(radius * radius + input * input + 2 * input * amount - amount * amount);
            temp.z = ret;

            if (isParentingNeededForHandList == true)
            {
                sa.transform.parent.position = temp;
            }
            else
            {
                sa.transform.position = temp;
            }
        }
    }
    #endregion

    /// <summary>
    /// Each of the three known rarities leaves exactly one badge active; any other value leaves the
    /// badges unchanged.
    /// </summary>
    void RefreshRarity(Rarity r)
    {
        switch (r)
        {
            case Rarity.Common:
                rarityCommonObject.SetActive(true);
                rarityRareObject.SetActive(false);
                rarityLegendaryObject.SetActive(false);
                break;
            case Rarity.Rare:
                rarityCommonObject.SetActive(false);
                rarityRareObject.SetActive(true);
                rarityLegendaryObject.SetActive(false);
                break;
            case Rarity.Legendary:
                rarityCommonObject.SetActive(false);
                rarityRareObject.SetActive(false);
                rarityLegendaryObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the static try-on selections and respawns from the save; the save, the
    /// currentlyEquipped ids and the buttons are left as they are.
    /// </summary>
    public void Reset()
    {
        Logger.Log("Reset all accessories to usedCharacter");
        ResetAccessoriesForCharacter();
        ClearSelectedAccessoriesForCharacter();
        SpawnSelectedCharacter();
    }

    void ResetAccessoriesForCharacter()
    {
        MovableAccessories.hatAccesorySelected = HatId.None;
        MovableAccessories.handAccesorySelected = HandId.None;
    }

    /// <summary>
    /// Sets the layer on the object and on all of its descendants, depth first.
    /// </summary>
    void SetLayerRecursive(GameObject g, int layer)
    {
        g.layer = layer;
        foreach (Transform a in g.transform)
            SetLayerRecursive(a.gameObject, layer);
    }
}
