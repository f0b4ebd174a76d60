/*
 * Dresses a character with hat and hand accessories taken from its save data or from a fight-mode
 * call, and gives them a spring-like wobble. Start resets the animator flags and colors the eyes.
 * Outside RealFight it stops there for characters the player does not own. Otherwise it destroys
 * earlier instances, picks prefabs and aligns their spots through GetData and Oktojal, then has
 * Init instantiate them and record their rest pose. After that it colors the accessories and
 * raises OnCharacterDressedUp. Triggered starts a random push on idle accessories, and Update
 * eases each one out and back every frame, optionally turning spots toward center.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client.UI;
using Client.UI.UICommon;

public class MovableAccessories : AbsBehaviour<MovableAccessories>
{
    /// <summary>
    /// Shared by every instance. GetData reads it only when
    /// isSpawnNeededForCharCustomizationSelection is set, and HatId.None there falls back to the
    /// saved hat.
    /// </summary>
    public static HatId hatAccesorySelected;
    /// <summary>
    /// Same rule as the hat selection: HandId.None falls back to the hand accessory stored in the
    /// character's save.
    /// </summary>
    public static HandId handAccesorySelected;
    /// <summary>
    /// Key for the ownership check in Start, the save lookup in GetData and the AlignmentDatabase
    /// entry that Oktojal uses to place spots.
    /// </summary>
    public CharacterId thisCharacter;
    [HideInInspector]
    public GameObject eyeLeft, eyeRight;
    /// <summary>
    /// World-space target that every spot with rotateToCenter looks at in Update.
    /// </summary>
    public Transform center;
    /// <summary>
    /// Init always puts these four first in accessoriesList, in the order head, face, left hand,
    /// right hand; GetData and SetData clear all four Prefab fields before choosing new ones.
    /// </summary>
    public Accessories headSpot, faceSpot, handLeftSpot, handRightSpot;
    /// <summary>
    /// Lerp weight from origRot (0) to the full look-at rotation (1), applied in Update to every
    /// rotateToCenter accessory except handRightSpot.
    /// </summary>
    public float handLeftRotationFader = 1f;
    /// <summary>
    /// Lerp weight used only for handRightSpot when it rotates toward center.
    /// </summary>
    public float handRightRotationFader = 1f;
    /// <summary>
    /// Gates the whole Update loop; Start sets it true once dressing has finished.
    /// </summary>
    public bool move = true;
    /// <summary>
    /// When empty, both eye and accessory coloring return early; accessories only ever take the
    /// color of the first entry.
    /// </summary>
    public List<ColorWithFloat> colorWithFloatList;
    public Animator animator;
    public Animator eyeAnimator;

    private bool faceAnim;
    /// <summary>
    /// Each slot has a Bool that Start resets to false and a trigger; Init sets the Bool and fires
    /// the trigger for every slot it instantiates.
    /// </summary>
    private const string animFaceTrig = "accFaceT";
    private const string animFaceBool = "accFaceB";
    private bool headAnim;
    private const string animHeadTrig = "accHeadT";
    private const string animHeadBool = "accHeadB";
    private bool handAnim;
    private const string animHandTrig = "accHandT";
    private const string animHandBool = "accHandB";
    [NonSerialized]
    public bool isSpawnNeededForCharCustomizationSelection;
    [SerializeField]
    public List<Accessories> extraObjectsToMove = new List<Accessories>();

    [HideInInspector]
    public List<Accessories> accessoriesList = new List<Accessories>();
    /// <summary>
    /// Starts as an empty delegate and runs at the end of Start, only after the accessories have
    /// been created and colored.
    /// </summary>
    public Action OnCharacterDressedUp = () => { };
    /// <summary>
    /// Holds the instance most recently created in Init's loop.
    /// </summary>
    private GameObject tP;
    [HideInInspector]
    public List<GameObject> objectList = new List<GameObject>();

    public void Start()
    {
        // Resetting the Bools first means only the slots that Init instantiates later end up set
        // to true.
        animator.SetBool(animHandBool, false);
        animator.SetBool(animHeadBool, false);
        animator.SetBool(animFaceBool, false);

        // Falls back to the Animator on the child at "Base/Bottom/Eyes" when none was assigned; if
        // that child is absent, the eye methods do nothing.
        if (eyeAnimator == null)
        {
            Transform capcomTransform = transform.Find("Base/Bottom/Eyes");
            if (capcomTransform != null)
            {
                eyeAnimator = transform.Find("Base/Bottom/Eyes").GetComponent<Animator>();
            }
        }
        // Eyes are colored before the ownership check, so characters the player does not own still
        // get their eye colors.
        ColorizeCharacterEye();
        // Outside RealFight, characters the player does not own return here with no accessories,
        // and OnCharacterDressedUp does not fire.
        if (!Client.GameMain.GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            if (!SaveManager.Instance.HasOwnedCharacter(thisCharacter))
            {
                return;
            }
        }
        // Removes the instances from an earlier dressing before GetData and Init create new ones.
        for (int i = 0; i < accessoriesList.Count; i++)
        {
            if (accessoriesList[i].instancedObject != null)
            {
                Destroy(accessoriesList[i].instancedObject);
            }
        }

        // Order matters: GetData fills the Prefab fields and aligns the spots, and Init then
        // instantiates whatever Prefab fields are set.
        GetData();
        Init();
        // Has to run after Init, because coloring needs each slot's instancedObject.
        foreach(Accessories acc in accessoriesList)
        {
            ColorizeAccessoriesToMatchEyeColors(acc);
        }

        if (transform.parent != null)
        {
            // Moves the whole hierarchy, including the new instances, onto the parent's layer.
            WorldMapController.SetLayerRecursive(gameObject, transform.parent.gameObject.layer);

        }
        OnCharacterDressedUp?.Invoke();
        move = true;
    }
    /// <summary>
    /// Passes the full color list to AccessoryColorHelper.Colorize. An empty list leaves the eyes
    /// unchanged.
    /// </summary>
    void ColorizeCharacterEye()
    {
        if (colorWithFloatList.Count == 0)
        {
            return;
        }
        AccessoryColorHelper.Colorize(colorWithFloatList);
    }
    /// <summary>
    /// Acts only on slots that have an instance with an AccessoryColorHelper, and gives them the
    /// first color in colorWithFloatList.
    /// </summary>
    void ColorizeAccessoriesToMatchEyeColors(Accessories spot)
    {
        if (spot.instancedObject != null)
        {
            AccessoryColorHelper colorModificationScript = spot.instancedObject.GetComponent<AccessoryColorHelper>();
            if (colorModificationScript != null)
            {
                if (colorWithFloatList.Count == 0)
                {
                    return;
                }
                Color color1 = colorWithFloatList[0].color;
                colorModificationScript.Colorize(color1);
            }
        }
    }

    /// <summary>
    /// Forwards to SetData unchanged.
    /// </summary>
    public void SetEquipOther(CharacterId ac, HatId hatid, HandId handid)
    {
        SetData(ac, hatid, handid);
    }
    /// <summary>
    /// Does something only in RealFight mode; in any other mode it returns without touching the
    /// spots. It sets Prefab fields and spot transforms for character ac, and instances appear only
    /// when Init runs afterward.
    /// </summary>
    public void SetData(CharacterId ac, HatId hatid, HandId handid)
    {
        if (Client.GameMain.GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            headSpot.Prefab = null;
            faceSpot.Prefab = null;
            handLeftSpot.Prefab = null;
            handRightSpot.Prefab = null;

            // HatId.None leaves the head prefab null, so Init creates no hat.
            switch (hatid)
            {
                case HatId.None:
                    break;
                default:
                    {
                        AccesoriesDatabase.HatAccesoryPrefabEntry spotEntry = AccesoriesDatabase.Instance.GetHat(hatid);
                        headSpot.Prefab = spotEntry.Prefab;
                        Debuger.Log(LOGID.Old, headSpot.Prefab.name + "  JKHJHUHN    " + spotEntry.hideCharaterParts);
                        OktojalOther(headSpot.Prefab, ac, AccesoryType.Hat, hatId: hatid);
                        break;
                    }
            }
            switch (handid)
            {
                case HandId.None:
                    break;
                default:
                    {
                        // One hand entry supplies separate left and right prefabs. The first
                        // OktojalOther call sees a null right prefab, cleared above, and aligns
                        // only the left spot; the second call aligns both spots.
                        handLeftSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handid).PrefabLeftHand;
                        OktojalOther(handLeftSpot.Prefab, ac, AccesoryType.Hand, handId: handid);
                        handRightSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handid).PrefabRightHand;
                        OktojalOther(handRightSpot.Prefab, ac, AccesoryType.Hand, handId: handid);
                        Debuger.Log(LOGID.Old, (handLeftSpot.Prefab != null ? handLeftSpot.Prefab.name : "null") + "  JKHJHUHN    " + (handRightSpot.Prefab != null ? handRightSpot.Prefab.name : "null"));

                        break;
                    }
            }
            return;
        }
    }
    public void GetData()
    {
        // No accessories are loaded while the relay-end dialog is visible.
        if (DlgRelayEnds.singleton.IsVisible())
        {
            return;
        }
        // In the Ingame scene, only a character parented under an object named "Ball Controller"
        // gets past this check and loads accessories.
        if (transform.parent == null || transform.parent.name != "Ball Controller")
        {
            var activeScene= UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            if (activeScene.buildIndex == (int)Scenes.Ingame)
            {
                return;
            }

        }

 
        headSpot.Prefab = null;
        faceSpot.Prefab = null;
        handLeftSpot.Prefab = null;
        handRightSpot.Prefab = null;

        GameSaveData.CharacterSave defChar = SaveManager.Instance.GetCharacter(thisCharacter);
        Debuger.Log(LOGID.Old, "WMJ============= 得到的角色ID : " + thisCharacter);
        HatId hatid = HatId.None;
        HandId handid = HandId.None;

        // Outside customization, the saved hat and hand are used as they are.
        if (!isSpawnNeededForCharCustomizationSelection)
        {

            hatid = defChar.hatAccesory.hatId;
            handid = defChar.handAccesory.handId;

        }
        else
        {
            // Example: with hatAccesorySelected = None and a saved hat X, the result is X; with a
            // selection Y, the result is Y.
            hatid = (hatAccesorySelected == HatId.None) ? defChar.hatAccesory.hatId : hatAccesorySelected;
            handid = (handAccesorySelected == HandId.None) ? defChar.handAccesory.handId : handAccesorySelected;

        }

        switch (hatid)
        {
            case HatId.None:
                break;
            default:
                {
                    AccesoriesDatabase.HatAccesoryPrefabEntry spotEntry = AccesoriesDatabase.Instance.GetHat(hatid);
                    headSpot.Prefab = spotEntry.Prefab;
                    // Deactivates each non-null entry in headSpot.objToHide; nothing in this
                    // method turns them back on.
                    if (spotEntry.hideCharaterParts)
                    {
                        for (int i = 0; i < headSpot.objToHide.Length; i++)
                        {
                            if (headSpot.objToHide[i] != null)
                            {
                                headSpot.objToHide[i].SetActive(false);
                            }
                        }
                    }

                    Oktojal(headSpot.Prefab, AccesoryType.Hat, hatId: hatid);
                    break;
                }
        }
        switch (handid)
        {
            case HandId.None:
                break;
            default:
                {
                    // Same two-step alignment as in SetData: the first Oktojal call places only
                    // the left spot, and the second places both.
                    handLeftSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handid).PrefabLeftHand;
                    Oktojal(handLeftSpot.Prefab, AccesoryType.Hand, handId: handid);
                    handRightSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handid).PrefabRightHand;
                    Oktojal(handRightSpot.Prefab, AccesoryType.Hand, handId: handid);
                    break;
                }
        }
    }
    /// <summary>
    /// Looks up the first AlignmentDatabase entry for ac and returns without changes if there is
    /// none. It then checks every group in that entry; because only the inner loop breaks on a
    /// match, a later group that lists the same id overwrites an earlier one, so the last match
    /// wins. Each match copies the group's position, scale and Euler rotation into the matching
    /// spot's local transform.
    /// </summary>
    void OktojalOther(GameObject g,CharacterId ac,AccesoryType accType,HatId hatId = HatId.None,FaceId faceId = FaceId.None,HandId handId = HandId.None)
    {
        List<AlignmentDatabase.Entry> entryObjList = AlignmentDatabase.Instance.entryList;
        AlignmentDatabase.Entry ret = null;
        foreach (AlignmentDatabase.Entry entryObj in entryObjList)
        {
            if (entryObj.id == ac) { ret = entryObj; break; }
        }
        if (ret == null) { return; }

        Debuger.Log(LOGID.Old, ret + "ddddd");//取得对应角色
        {
            GroupObject acItm = null;
            foreach (GroupObject grpItm in ret.groupList)
            {
                Debuger.Log(LOGID.Old, ret + "ddddd" + accType);//取得对应角色

                switch (accType)
                {
                   
                    case AccesoryType.Hat:
                        foreach (HatId hatItm in grpItm.hatList)
                        {
                            if (hatId == hatItm)
                            {
                                acItm = grpItm;
                                headSpot.Spot.transform.localPosition = acItm.transform.pos;
                                headSpot.Spot.transform.localScale = acItm.transform.scale;
                                headSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                break;
                            }
                        }
                        break;
                    case AccesoryType.Face:
                        foreach (FaceId faceItm in grpItm.faceList)
                        {
                            if (faceId == faceItm)
                            {
                                acItm = grpItm;
                                faceSpot.Spot.transform.localPosition = acItm.transform.pos;
                                faceSpot.Spot.transform.localScale = acItm.transform.scale;
                                faceSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                break;
                            }
                        }
                        break;
                    case AccesoryType.Hand:
                        foreach (HandId handItm in grpItm.handList)
                        {
                            if (handId == handItm)
                            {
                                // The left spot uses the group's transform values and the right
                                // spot uses transformHand; a spot whose Prefab is still null is
                                // skipped.
                                acItm = grpItm; if (handLeftSpot.Prefab != null)
                                {
                                    handLeftSpot.Spot.transform.localPosition = acItm.transform.pos;
                                    handLeftSpot.Spot.transform.localScale = acItm.transform.scale;
                                    handLeftSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                }
                                if (handRightSpot.Prefab != null)
                                {
                                    handRightSpot.Spot.transform.localPosition = acItm.transformHand.pos;
                                    handRightSpot.Spot.transform.localScale = acItm.transformHand.scale;
                                    handRightSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transformHand.rot);
                                }
                                break;
                            }
                        }
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Works like OktojalOther but looks up thisCharacter instead of a passed character. The last
    /// matching group wins, and the left and right hand spots take transform and transformHand
    /// respectively.
    /// </summary>
    void Oktojal(GameObject g, AccesoryType accType, HatId hatId = HatId.None, FaceId faceId = FaceId.None, HandId handId = HandId.None)
    {
        List<AlignmentDatabase.Entry> entryObjList = AlignmentDatabase.Instance.entryList;
        Debuger.Log(LOGID.Old, "1234" + entryObjList.Count);
        AlignmentDatabase.Entry ret = null;
        foreach (AlignmentDatabase.Entry entryObj in entryObjList)
        {
            if (entryObj.id == thisCharacter) { ret = entryObj; break; }
        }
        Debuger.Log(LOGID.Old, ret+ "ddddd"+hatId+ "dddd"+handId);
        if (ret == null) { return; }
        //取得对应角色
        {
            GroupObject acItm = null;
            foreach (GroupObject grpItm in ret.groupList)
            {
                Debuger.Log(LOGID.Old, ret.groupList.Count+ "ddddd" + accType + "dddd"+ accType);//取得对应角色

                switch (accType)
                {
                    case AccesoryType.Hat:
                        foreach (HatId hatItm in grpItm.hatList)
                        {
                            if (hatId == hatItm)
                            {
                                acItm = grpItm;
                                headSpot.Spot.transform.localPosition = acItm.transform.pos;
                                headSpot.Spot.transform.localScale = acItm.transform.scale;
                                headSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                break;
                            }
                        }
                        break;
                    case AccesoryType.Face:
                        foreach (FaceId faceItm in grpItm.faceList)
                        {
                            if (faceId == faceItm)
                            {
                                acItm = grpItm;
                                faceSpot.Spot.transform.localPosition = acItm.transform.pos;
                                faceSpot.Spot.transform.localScale = acItm.transform.scale;
                                faceSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                break;
                            }
                        }
                        break;
                    case AccesoryType.Hand:
                        foreach (HandId handItm in grpItm.handList)
                        {
                            if (handId == handItm)
                            {
                                acItm = grpItm; if (handLeftSpot.Prefab != null)
                                {
                                    handLeftSpot.Spot.transform.localPosition = acItm.transform.pos;
                                    handLeftSpot.Spot.transform.localScale = acItm.transform.scale;
                                    handLeftSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transform.rot);
                                }
                                if (handRightSpot.Prefab != null)
                                {
                                    handRightSpot.Spot.transform.localPosition = acItm.transformHand.pos;
                                    handRightSpot.Spot.transform.localScale = acItm.transformHand.scale;
                                    handRightSpot.Spot.transform.localRotation = Quaternion.Euler(acItm.transformHand.rot);
                                }
                                break;
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds accessoriesList and instantiates each fixed slot that has a Prefab, then records
    /// the rest rotation and position that Update returns to.
    /// </summary>
    public void Init()
    {
        accessoriesList.Clear();

        accessoriesList.Add(headSpot);
        accessoriesList.Add(faceSpot);
        accessoriesList.Add(handLeftSpot);
        accessoriesList.Add(handRightSpot);
        // handle extraObjectsToMove list add items.

        for(int i = 0; i < accessoriesList.Count; i++)
        {
            // The four fixed slots are always candidates for instantiation; the notCloth flag is
            // cleared in case an earlier call set it.
            accessoriesList[i].notCloth = false;
        }

        if (extraObjectsToMove.Count > 0)
        {
            for (int i = 0; i < extraObjectsToMove.Count; i++)
            {
                extraObjectsToMove[i].notCloth = true;
                accessoriesList.Add(extraObjectsToMove[i]);
            }
        }


        for (int i = 0; i < accessoriesList.Count; i++)
        {
            if (accessoriesList[i].Prefab != null && !accessoriesList[i].notCloth)
            {
                // With no Spot assigned, the Prefab itself becomes the Spot, so the lines below
                // have a transform to parent under and to record.
                if (accessoriesList[i].Spot == null)
                {
                    accessoriesList[i].Spot = accessoriesList[i].Prefab;
                }
                // The instance is parented without keeping its world pose and then zeroed, so it
                // sits at the spot's origin; the spot carries the alignment offset.
                tP = (GameObject)Instantiate(accessoriesList[i].Prefab, accessoriesList[i].Spot.transform, false);
                tP.transform.localPosition = Vector3.zero;
                tP.transform.localRotation = Quaternion.Euler(0, 0, 0);
                objectList.Add(tP);

                // tP is always a fresh instance here, so this block runs for every instantiated
                // slot.
                if (accessoriesList[i].instancedObject == null || accessoriesList[i].instancedObject != tP)
                {
                    if (accessoriesList[i] == handLeftSpot || accessoriesList[i] == handRightSpot)
                    {
                        animator.SetBool(animHandBool, true);
                        animator.SetTrigger(animHandTrig);
                    }
                    if (accessoriesList[i] == headSpot)
                    {
                        animator.SetBool(animHeadBool, true);
                        animator.SetTrigger(animHeadTrig);
                    }
                    if (accessoriesList[i] == faceSpot)
                    {
                        animator.SetBool(animFaceBool, true);
                        animator.SetTrigger(animFaceTrig);
                    }
                }

                accessoriesList[i].instancedObject = tP;
                accessoriesList[i].accHelper = accessoriesList[i].instancedObject.GetComponent<AccessoryColorHelper>();
                // Records each non-null movable child's rest local position and adds it to
                // movableChilds, which Triggered and Update then drive.
                if (accessoriesList[i].accHelper != null && accessoriesList[i].accHelper.movables.Count > 0)
                {
                    for (int k = 0; k < accessoriesList[i].accHelper.movables.Count; k++)
                    {
                        if (accessoriesList[i].accHelper.movables[k] != null)
                        {
                            accessoriesList[i].accHelper.movables[k].origPos = accessoriesList[i].accHelper.movables[k].obj.transform.localPosition;
                            accessoriesList[i].movableChilds.Add(accessoriesList[i].accHelper.movables[k]);
                        }
                    }
                }
                // The right-hand instance is turned +90 degrees around Z.
                if (accessoriesList[i] == handRightSpot)
                {
                    accessoriesList[i].Spot.transform.localScale = new Vector3(accessoriesList[i].Spot.transform.localScale.x, accessoriesList[i].Spot.transform.localScale.y, accessoriesList[i].Spot.transform.localScale.z);
                    Quaternion quaTTT = tP.transform.localRotation;
                    quaTTT.eulerAngles = new Vector3(0, 0, 1 * 90f);
                    tP.transform.localRotation = quaTTT;
                }

                if (accessoriesList[i] == handLeftSpot)
                {
                    accessoriesList[i].Spot.transform.localScale = new Vector3(accessoriesList[i].Spot.transform.localScale.x, accessoriesList[i].Spot.transform.localScale.y, accessoriesList[i].Spot.transform.localScale.z);
                    Quaternion ss = tP.transform.localRotation;
                    // The left hand turns -90 degrees when it has its own model and +90 when it
                    // shares the right hand's prefab.
                    ss.eulerAngles = new Vector3(0, 0, (handLeftSpot.Prefab == handRightSpot.Prefab ? 1 : -1) * 90f);
                    tP.transform.localRotation = ss;

                    // A shared prefab is mirrored by negating Y: a spot scale of (1,1,1) gives the
                    // instance a scale of (1,-1,1).
                    if (handLeftSpot.Prefab == handRightSpot.Prefab)
                    {
                        Vector3 vec = tP.transform.localScale;
                        vec = new Vector3(handLeftSpot.Spot.transform.localScale.x, -1f * handLeftSpot.Spot.transform.localScale.y, handLeftSpot.Spot.transform.localScale.z);
                        tP.transform.localScale = vec;
                    }
                }
                // Captured after Oktojal has placed the spot, so the aligned pose becomes the rest
                // pose.
                accessoriesList[i].origRot = accessoriesList[i].Spot.transform.localRotation;
                accessoriesList[i].origPos = accessoriesList[i].Spot.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Only accessories that are idle (moveType none), movable and have a Prefab are pushed, so a
    /// trigger during an ongoing wobble leaves that accessory alone.
    /// </summary>
    public void Triggered()
    {
        for (int i = 0; i < accessoriesList.Count; i++)
        {
            Accessories acc = accessoriesList[i];
            if (acc.Prefab != null && acc.movable && acc.moveType == AccessoriesMoveType.none)
            {
                // The spring speed is drawn from the springSpeed range; the target is the current
                // local position plus a random offset per axis. Example: position (0,1,0) with
                // each range (-0.1,0.1) gives a target inside a 0.2-wide box around it.
                acc._springSpeed = UnityEngine.Random.Range(acc.springSpeed.x, acc.springSpeed.y);
                Vector3 rotateVec = acc.Spot.transform.localPosition;
                Vector3 rndVec = new Vector3(UnityEngine.Random.Range(acc.XRange.x, acc.XRange.y), UnityEngine.Random.Range(acc.YRange.x, acc.YRange.y), UnityEngine.Random.Range(acc.ZRange.x, acc.ZRange.y));
                acc.newPos = rotateVec + rndVec;

                if (acc.movableChilds.Count > 0)
                {
                    for (int j = 0; j < acc.movableChilds.Count; j++)
                    {
                        acc.movableChilds[j].origPos = acc.movableChilds[j].obj.transform.localPosition;
                        // A child's target is its right vector, negated for the left hand,
                        // converted into local space and scaled by a value drawn from YRange.
                        acc.movableChilds[j].newPos = acc.movableChilds[j].obj.transform.InverseTransformVector(acc != handLeftSpot ? acc.movableChilds[j].obj.transform.right : -acc.movableChilds[j].obj.transform.right) * UnityEngine.Random.Range(acc.YRange.x, acc.YRange.y); ;
                    }
                }

                accessoriesList[i].moveType = AccessoriesMoveType.move;

                // The particle effect plays once per accepted trigger, if the accessory has one.
                if (accessoriesList[i].accHelper != null && accessoriesList[i].accHelper.particleTrigger != null)
                {
                    accessoriesList[i].accHelper.particleTrigger.Play();
                }

            }
        }
    }
    /// <summary>
    /// Each accessory runs a cycle from move to moveBack to none. Lerp with a factor of deltaTime
    /// times the speed covers a fixed share of the remaining distance each frame: with speed 10 at
    /// 60 fps, about a sixth. The 0.01 distance threshold ends each phase.
    /// </summary>
    void Update()
    {
        if (move)
        {
            for (int i = 0; i < accessoriesList.Count; i++)
            {

                Accessories acc = accessoriesList[i];
                if (acc.instancedObject != null)
                {
                    if (acc.moveType == AccessoriesMoveType.move)
                    {
                        if (Vector3.Distance(acc.Spot.transform.localPosition, acc.newPos) > 0.01f)
                        {
                            acc.Spot.transform.localPosition = Vector3.Lerp(acc.Spot.transform.localPosition, acc.newPos, Time.deltaTime * acc._springSpeed);

                            if (acc.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < acc.movableChilds.Count; j++)
                                {
                                    acc.movableChilds[j].obj.transform.localPosition = Vector3.Lerp(acc.movableChilds[j].obj.transform.localPosition, acc.movableChilds[j].newPos, Time.deltaTime * acc._springSpeed);
                                }
                            }
                        }
                        else
                        {
                            // The value drawn from springBackTime is the Lerp rate for the return
                            // trip.
                            acc._speed = UnityEngine.Random.Range(acc.springBackTime.x, acc.springBackTime.y);
                            acc.moveType = AccessoriesMoveType.moveBack;
                        }
                    }
                    if (acc.moveType == AccessoriesMoveType.moveBack)
                    {
                        if (Vector3.Distance(acc.Spot.transform.localPosition, acc.origPos) > 0.01f)
                        {
                            acc.Spot.transform.localPosition = Vector3.Lerp(acc.Spot.transform.localPosition, acc.origPos, Time.deltaTime * acc._speed);
                            if (acc.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < acc.movableChilds.Count; j++)
                                {
                                    acc.movableChilds[j].obj.transform.localPosition = Vector3.Lerp(acc.movableChilds[j].obj.transform.localPosition, acc.movableChilds[j].origPos, Time.deltaTime * acc._speed);

                                }
                            }
                        }
                        else
                        {
                            // Once the spot is within 0.01 of its rest position, the children snap
                            // exactly to their rest positions before the accessory goes idle.
                            if (acc.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < acc.movableChilds.Count; j++)
                                {
                                    acc.movableChilds[j].obj.transform.localPosition = acc.movableChilds[j].origPos;

                                }
                            }
                            acc.moveType = AccessoriesMoveType.none;
                        }
                    }
                    if (acc.rotateToCenter)
                    {
                        Quaternion c = acc.Spot.transform.rotation;
                        // Looks at center in world space, then blends the resulting local rotation
                        // with origRot by the fader: 0 keeps the rest rotation and 1 faces center
                        // fully.
                        acc.Spot.transform.rotation = Quaternion.LookRotation(center.position - acc.Spot.transform.position);
                        acc.Spot.transform.localRotation = Quaternion.Lerp(acc.origRot, acc.Spot.transform.localRotation, acc != handRightSpot ? handLeftRotationFader : handRightRotationFader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each call flips the "closeEye" bool; without an eye animator, nothing happens.
    /// </summary>
    public void CloseEye()
    {
        if (eyeAnimator != null)
        {
            bool closeEye = eyeAnimator.GetBool("closeEye");
            eyeAnimator.SetBool("closeEye", !closeEye);
        }
    }

    /// <summary>
    /// Each call flips the "wideOpenEye" bool on the eye animator.
    /// </summary>
    public void WideOpenEye()
    {
        if (eyeAnimator != null)
        {
            bool closeEye = eyeAnimator.GetBool("wideOpenEye");
            eyeAnimator.SetBool("wideOpenEye", !closeEye);
        }
    }
}
