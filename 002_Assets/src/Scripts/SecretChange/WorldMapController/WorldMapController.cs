/*
 * Lays out the world map and moves its camera. One PlatformCoin is created per level resource of
 * every pack and placed along a spline, and a camera follows a second spline driven by drags,
 * scrolls and coin explosions. The player's ball model sits on the selected coin. SetWorldMapState
 * is the entry point. Turning the map on runs EnableRoutine, which builds coins if none exist,
 * spawns the ball, aims the camera at the last played stage, refreshes every coin and reselects
 * that stage; road blockers are set up two frames later. Turning it off hides the camera and light
 * and destroys the ball. Coins are found by a flat index that follows the same pack-then-level
 * loop order used to build them.
 */
using System.Linq;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using FluffyUnderware.Curvy;

using SmartLocalization;

using Client.GameMain;
using ALLETOR.GuiManager;

public class WorldMapController : MonoBehaviour
{
    /// <summary>
    /// Mirrors the last SetWorldMapState call; Elastic and OnDressedUp only act while it is true.
    /// </summary>
    public static bool active = false;
    /// <summary>
    /// Distance along the coin spline between consecutive coins; coin k sits at k * tangentGap.
    /// </summary>
    public float                                       tangentGap = 1;

    public List<UnlockBlockerCondition>                unlockBlockers;

    public CurvySpline                                 splineForPaltformCoins;
    public CurvySpline                                 splineForPath;

    public PlatformCoin                                platformPrefab;
    public float                                       offset;

    public float                                       startDistance;

    public bool                                        turnOnSpline = true;
    public CurvySpline                                 splineForCam;
    public Camera                                      camera;
    public Vector3                                     offsetForCamera;
    public float                                       dragSens = 0.1f;
    public float                                       maxPositionOnSpline = 92;
    /// <summary>
    /// Per-frame multiplier on the glide speed after a drag; values below 1 make the glide die out.
    /// </summary>
    public float                                       elasticFalloff;
    public bool                                        lerpToTarget;
    /// <summary>
    /// Camera distance along splineForCam. Drag, scroll, EnableRoutine and OnBoom write it, and
    /// UpdateCamera reads it.
    /// </summary>
    public float                                       positionOnSpline;
    public GameObject                                  blob;
    public Vector3                                     blobOffset;
    [NonSerialized]
    public int                                         blobIndex;
    public Vector3                                     offsetForPercent;
    public PostRenderEffect                            post;
    public Light                                       light;

    [NonSerialized]
    public List<PlatformCoin>                          platforms = new List<PlatformCoin>();

    public float scale = 2.41f;

    [NonSerialized]
    public UnlockBlockerCondition                      locking;

    public GameObject                                  audioListenerTarget;

    [Serializable]
    public class UnlockReturn
    {
        public bool     unlocked;
        public string   why;

        public UnlockReturn() //NOTE : 따로 생성
        {

        }

        public UnlockReturn(UnlockReturn other) //NOTE : old에서 넘어 오는 부분...
        {
            this.unlocked = other.unlocked;
            this.why = other.why;
        }
    }

    [Serializable]
    public class UnityEventIntIntUnlockReturn : UnityEvent<int, int, UnlockReturn>
    {

    }

    [Serializable]
    public class UnlockBlockerCondition : IComparable
    {
        public int                              packNumber;
        public int                              levelNumber;
        public bool                             isDisplay;
        public bool                             isAlready;
        public bool                             isNow;
        public float                            splinePosition;
        public Animator                         unlockGameObject;
        public string                           animIdle;
        public string                           animUnlocked;

        [NonSerialized]
        public UnlockReturn                     ret;

        public UnityEventIntIntUnlockReturn     unlockConditions;

        /// <summary>
        /// Runs every wired condition on a fresh result that starts unlocked, so with no listeners
        /// it returns true. The reason text is copied to the RoadBlock on the animator's object,
        /// and a copy of the result is kept in ret.
        /// </summary>
        public bool IsUnlockedNow()
        {
            UnlockReturn unlockRet = new UnlockReturn();

            unlockRet.unlocked = true;

            unlockConditions.Invoke(packNumber, levelNumber, unlockRet);

            unlockGameObject.GetComponent<RoadBlock>().why = unlockRet.why;

            ret = new UnlockReturn(unlockRet);
            return ret.unlocked;
        }

        /// <summary>
        /// Counts as done when the save marks the blocker completed or when its level is at 100
        /// percent.
        /// </summary>
        public bool IsAlreadyDone()
        {
            return (SaveManager.Instance.IsUnlockBlockerConditionCompleted(packNumber, levelNumber) || SaveManager.Instance.Is100Percent(packNumber, levelNumber)) ;
        }

        /// <summary>
        /// Anything that is not a blocker compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is UnlockBlockerCondition))
            {
                return 0;
            }

            UnlockBlockerCondition other = obj as UnlockBlockerCondition;
            if (packNumber != other.packNumber)
            {
                return packNumber.CompareTo(other.packNumber);
            }
            else
            {
                return levelNumber.CompareTo(other.levelNumber);
            }
        }
    }

    /// <summary>
    /// ANDs in whether the level is unlocked in the save and writes a reason text in both cases.
    /// </summary>
    public void TestUnlockConditionMoreCoinThan(int pack, int level, UnlockReturn ret)
    {
        bool alwaysTrue = true;
        if(SaveManager.Instance.IsLevelUnlcokked(pack, level))
        {
            ret.unlocked &= alwaysTrue;
            ret.why = "UNLOCKED";
            return;
        }
        ret.unlocked = ret.unlocked && false;
        ret.why = "UNLOCK THE PREVIOUS LEVELS FIRST";
    }
    /// <summary>
    /// Leaves unlocked unchanged, so this condition never blocks.
    /// </summary>
    public void TestUnlockConditionTrue(int pack, int level, UnlockReturn ret)
    {
        bool alwaysTrue = true;
        ret.unlocked &= alwaysTrue;
    }

    void OnEnable()
    {
        PlatformCoin.OnBoom += OnBoom;
    }

    void OnDestroy()
    {
        PlatformCoin.OnBoom -= OnBoom;
    }

    /// <summary>
    /// Waits two frames before evaluating blockers.
    /// </summary>
    IEnumerator SetupBlockersLater()
    {
        yield return null;
        yield return null;

        SetupUnlockBlockers();
    }

    /// <summary>
    /// Walks blockers in sorted order. Done ones are hidden. The first currently unlockable one
    /// plays its unlock animation, is marked completed and saved, so the next setup treats it as
    /// done. The first blocker left after that becomes locking and idles, and any later ones are
    /// hidden. IsUnlockedNow runs before the nowOnce check, so a second unlockable blocker is
    /// handled like a locked one. Example: A done, B unlockable, C and D locked gives A hidden, B
    /// unlocking, C idle, D hidden.
    /// </summary>
    private void SetupUnlockBlockers()
    {
        unlockBlockers.Sort();
        bool once = false;
        bool nowOnce = false;
        foreach (var lck in unlockBlockers)
        {
            lck.isDisplay = false;
            lck.isAlready = false;
            lck.isNow = false;

            if (lck.IsAlreadyDone())
            {
                lck.isAlready = true;
                lck.unlockGameObject.gameObject.SetActive(false);
            }
            else if (lck.IsUnlockedNow() && !nowOnce)
            {
                nowOnce = true;
                lck.isNow = true;

                lck.unlockGameObject.gameObject.SetActive(true);
                lck.unlockGameObject.Play(lck.animUnlocked, 0);

                SaveManager.Instance.SetUnlockBlockerConditionCompleted(lck.packNumber, lck.levelNumber);

                Logger.Log("Next Save coming from: WorldMapController", Color.green);
                SaveManager.Instance.Save(SaveDataType.WorldMapSaveData, false);
            }
            else if (!once)
            {
                lck.isDisplay = true;
                locking = lck;

                once = true;

                lck.unlockGameObject.gameObject.SetActive(true);
                lck.unlockGameObject.Play(lck.animIdle, 0);
            }
            else
            {
                lck.unlockGameObject.gameObject.SetActive(false);
            }
        }
    }

    private void _OnEnable()
    {
        StartCoroutine(EnableRoutine());
    }

    public void SetWorldMapState(bool active)
    {
        WorldMapController.active = active;

        if (active)
        {
            _OnEnable();

            PlatformCoin.interactable = true;

            light.enabled = true;

            StartCoroutine(SetupBlockersLater());
            MenuBackground.Instance.DeActivate();
        }
        else
        {
            PlatformCoin.interactable = false;
            MenuBackground.Instance.Activate();
            Disable();
        }

        
    }

    /// <summary>
    /// Coin clicks stay blocked until the map is first activated.
    /// </summary>
    private void Awake()
    {
        PlatformCoin.interactable = false;
    }

    /// <summary>
    /// Builds coins one frame after the first activation and replaces any previous ball with the
    /// character currently in use. The nested loop turns the last played pack and level into a flat
    /// index; with two packs of 8 levels, pack 1 level 2 is index 10. The camera starts 6 units
    /// before that coin's nearest point on the camera spline. If no coin matches, activePos stays
    /// at the zero vector.
    /// </summary>
    private IEnumerator EnableRoutine()
    {
        if (platforms.Count == 0)
        {
            yield return null;
            BuildPlatformCoins();
        }

        if (blob != null)
        {
            Destroy(blob);
        }

        Ball ball = PrefabDatabase.Instance.GetBallPrefab(SaveManager.Instance.GetUsedCharacter());
        blob = Instantiate(ball, transform).gameObject;
        blob.layer = gameObject.layer;
        blob.transform.localScale = Vector3.one * scale;
        blob.transform.localRotation = Quaternion.Euler(0, 90, 45);

        SetLayerRecursive(blob, gameObject.layer);

        int pack;
        int level;
        SaveManager.Instance.GetLastPlayedStage(out pack, out level);

        Vector3 activePos = default(Vector3);
        int index = 0;
        for (int i = 0; i < PrefabDatabase.Instance.levelPacks.Length; i++)
        {
            for (int j = 0; j < PrefabDatabase.Instance.levelPacks[i].levelResources.Length; j++)
            {
                if(i == pack && j == level)
                {
                    activePos = platforms[index].transform.position;
                }
                index++;
            }
        }
        var nearestPoint = splineForCam.GetNearestPointTF(activePos);
        positionOnSpline = splineForCam.TFToDistance(nearestPoint) - 6;

        // UpdateStatus calls Deselect on every coin, so the selection below has to come after this
        // refresh to survive.
        UpdateAllPlatforms();

        index = 0;
        for (int i = 0; i < PrefabDatabase.Instance.levelPacks.Length; i++)
        {
            for (int j = 0; j < PrefabDatabase.Instance.levelPacks[i].levelResources.Length; j++)
            {
                if (i == pack && j == level)
                {
                    // PlaformCoin.cs으로 연결됨
                    platforms[index].Deselect();
                    platforms[index].SelectLevel();
                }
                index++;
            }
        }

        // Removed again in Disable; each activation spawns a new ball and subscribes to it.
        blob.GetComponent<MovableAccessories>().OnCharacterDressedUp += OnDressedUp;
        UpdateCamera(false);
    }

    /// <summary>
    /// While the map is active, turns the camera and light back on, reapplies the map layer to the
    /// ball and all its children, and snaps the camera.
    /// </summary>
    void OnDressedUp()
    {
        if(active)
        {
            camera.gameObject.SetActive(true);
            light.enabled = true;

            SetLayerRecursive(blob, gameObject.layer);

            UpdateCamera(false);
        }
    }

    private void Disable()
    {
        if(blob != null)
        {
            blob.GetComponent<MovableAccessories>().OnCharacterDressedUp -= OnDressedUp;
        }

        ClearSubscription();
        GuiPanelManager.Instance.StartCoroutine(DisableLater());
    }

    /// <summary>
    /// Drops one OnBoom subscription; OnEnable adds one each time the component is enabled.
    /// </summary>
    public void ClearSubscription()
    {
        PlatformCoin.OnBoom -= OnBoom;
    }

    private IEnumerator DisableLater()
    {
        light.enabled = false;
        camera.gameObject.SetActive(false);
        PostRenderEffect.normalEffect.Refresh();
        Destroy(blob);

        Shader.DisableKeyword("WORLD_MAP");

        yield break;
    }

    /// <summary>
    /// Depth-first over the whole child hierarchy.
    /// </summary>
    static public void SetLayerRecursive(GameObject g, int layer)
    {
        g.layer = layer;
        foreach (Transform tr in g.transform)
        {
            SetLayerRecursive(tr.gameObject, layer);
        }
    }

    /// <summary>
    /// Passing false keeps the ball's world position from being preserved, so blobOffset acts as an
    /// offset in the coin's local space. blobIndex is -1 if the coin is not in the list.
    /// </summary>
    public void PlatformClicked(PlatformCoin platformCoin)
    {
        blob.transform.SetParent(platformCoin.transform, false);
        blob.transform.localPosition = blobOffset;
        blobIndex = (platforms.IndexOf(platformCoin));
        PostRenderEffect.worldmapEffect.Refresh();
    }

    /// <summary>
    /// Stops every coroutine on this component: any running Elastic glide, and also EnableRoutine
    /// or SetupBlockersLater if they are still pending.
    /// </summary>
    public void OnBeginDrag(BaseEventData d)
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// The last frame's vertical pointer delta becomes the starting glide speed.
    /// </summary>
    public void OnEndDrag(BaseEventData d)
    {
        var d2 = d as PointerEventData;
        StartCoroutine(Elastic(d2.delta.y));
    }

    /// <summary>
    /// Each frame adds start * dragSens, clamps the position between 0 and the smaller of
    /// maxPositionOnSpline and the coin spline's length, and decays start by elasticFalloff. It
    /// stops once |start| is 1 or less, or when the map turns off. With start 20, dragSens 0.1 and
    /// falloff 0.9, it moves 2, 1.8, 1.62 and so on: about 19 units over 29 frames.
    /// </summary>
    IEnumerator Elastic(float start)
    {
        while (Mathf.Abs(start) > 1 && active)
        {
            positionOnSpline += start * dragSens;
            if (positionOnSpline < 0)
            {
                positionOnSpline = 0;
            }
            positionOnSpline = Mathf.Min(positionOnSpline, maxPositionOnSpline);
            if (positionOnSpline > splineForPaltformCoins.Length)
            {
                positionOnSpline = splineForPaltformCoins.Length;
            }

            start *= elasticFalloff;
            UpdateCamera(false);
            yield return null;
        }
    }

    /// <summary>
    /// Scrolling applies the pointer delta directly, clamped only at maxPositionOnSpline.
    /// </summary>
    public void OnScroll(BaseEventData d)
    {
        var d2 = d as PointerEventData;

        positionOnSpline += d2.delta.y * dragSens;
        positionOnSpline = Mathf.Min(positionOnSpline, maxPositionOnSpline);
        UpdateCamera(false);
    }


    /// <summary>
    /// Also empties the path spline, which BuildPlatformCoins fills with one point per coin.
    /// </summary>
    public void DestroyPlatforms()
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            Destroy(platforms[i].gameObject);
        }

        platforms.Clear();
        splineForPath.Clear();
    }

    /// <summary>
    /// Creates a parent object on this controller's layer, then one coin per level resource. Each
    /// coin is placed at index * tangentGap along the coin spline, labelled with its zero-based
    /// flat index and linked back to this controller. Its label position is captured as originalPos
    /// right after placement.
    /// </summary>
    public void BuildPlatformCoins()
    {
        GameObject platformParent = new GameObject("Platforms");
        platformParent.layer = gameObject.layer;
        platformParent.transform.SetParent(this.transform, false );

        int index = 0;
        var packCount = PrefabDatabase.Instance.levelPacks.Length;
        var levelGap = 5;
        float extra = 0;
        for (int i = 0; i < packCount; i++)
        {
            for (int j = 0; j < PrefabDatabase.Instance.levelPacks[i].levelResources.Length; j++)
            {
                PlatformCoin coin = Instantiate<PlatformCoin>(platformPrefab, platformParent.transform);
                coin.transform.position = splineForPaltformCoins.InterpolateByDistance(index * tangentGap);

                coin.originalPos = coin.percentText.transform.parent.position;
                coin.name = "Platform " + index;
                coin.levelResource = PrefabDatabase.Instance.levelPacks[i].levelResources[j];
                coin.levelPackNumber = i;
                coin.levelNumber = j;
                coin.stageIndex = index;
                coin.levelIndexText.text = index.ToString();
                coin.controller = this;
                splineForPath.Add(coin.transform.position);
                platforms.Add(coin);
                ++index;
            }

            Vector3 nextCoin = splineForPaltformCoins.InterpolateByDistance(index * tangentGap + startDistance + extra);
        }

        /////////
        UpdateCamera(false);
    }

    /// <summary>
    /// Rebuilds coins if none exist, finds the exploded coin by the same flat index, and sets the
    /// camera target 4 units before it on the camera spline; the camera then eases there through
    /// the per-frame lerp.
    /// </summary>
    void OnBoom(PlatformCoin platform)
    {

        if (platforms.Count == 0)
        {
            Logger.LogError("OnBoom " + platforms.Count);
            BuildPlatformCoins();
        }
        Vector3 activePos = default(Vector3);
        int index = 0;
        for (int i = 0; i < PrefabDatabase.Instance.levelPacks.Length; i++)
        {
            for (int j = 0; j < PrefabDatabase.Instance.levelPacks[i].levelResources.Length; j++)
            {
                if (i == platform.levelPackNumber && j == platform.levelNumber)
                {
                    Logger.LogError("OnBoom " + index + "  " + platforms.Count + "   " + i + "   " + j);
                    activePos = platforms[index].transform.position;
                }
                index++;
            }
        }
        var nearestPoint = splineForCam.GetNearestPointTF(activePos);
        positionOnSpline = splineForCam.TFToDistance(nearestPoint) - 4;
        UpdateCamera(true);
    }

    /// <summary>
    /// Calls the camera update every frame with easing, so position changes made elsewhere are
    /// approached gradually.
    /// </summary>
    void Update()
    {
        UpdateCamera(true);
    }

    /// <summary>
    /// Only the yaw follows the spline: atan2(x, z) of the tangent, so a tangent of (1,0,0) gives
    /// 90 degrees, while pitch and roll are kept. With easing, the camera keeps 97% of its current
    /// position and moves 3% toward the target each call, so a 10-unit gap becomes 9.7.
    /// </summary>
    private void UpdateCamera(bool lerp = true)
    {
        if (turnOnSpline)
        {
            Vector3 tangent = splineForCam.GetTangentByDistance(positionOnSpline);
            Vector3 euler = camera.transform.rotation.eulerAngles;

            euler.y = Mathf.Atan2(tangent.x, tangent.z) * Mathf.Rad2Deg;

            Quaternion nextQ = camera.transform.rotation;
            nextQ.eulerAngles = euler;
            camera.transform.rotation = nextQ;
        }

        if (lerp)
        {
            camera.transform.position = Vector3.LerpUnclamped(splineForCam.InterpolateByDistance(positionOnSpline) + offsetForCamera,
                camera.transform.position, .97f);
        }
        else
        {
            camera.transform.position = splineForCam.InterpolateByDistance(positionOnSpline) + offsetForCamera;
        }
    }

    /// <summary>
    /// Resetting unlockIndex around the loop makes the explosion delays in each refresh start again
    /// at 1 s.
    /// </summary>
    public void UpdateAllPlatforms()
    {
        PlatformCoin.unlockIndex = 0;
        foreach (var platform in platforms)
        {
            platform.UpdateStatus();
        }
        PlatformCoin.unlockIndex = 0;
    }
}
