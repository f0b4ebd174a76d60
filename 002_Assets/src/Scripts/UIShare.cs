/*
 * Builds a shareable result card and saves it as a screenshot file. DlgShare drives it in two
 * steps. AddShotPlus turns on one of five result panels (arena, league, new character, cleared
 * level, rank up) and fills in its texts and sprites. BeginShare then waits mDelayTime seconds,
 * hides the frame and virtual camera, shows the screenshot layer with one of two logos, and calls
 * ScreenShot. ScreenShot renders the UI camera into an 854x480 RenderTexture, writes a JPG under
 * Application.persistentDataPath and shows the texture as a preview; Onshare later passes that
 * file path to the sharing plugins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Client.GameMain;
using Game;
using UnityEngine;
using UnityEngine.UI;
using XPlugin;

/// <summary>
/// DlgShare fetches this component from its behaviour's GameObject, so it must sit on the same
/// object as DlgShareBehaviour.
/// </summary>
public class UIShare : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Runs once. It caches the camera named "Camera" under UnityGameEntry, which ScreenShot
    /// renders from, and fills the avatar, rank and name. It then hooks the share button, the
    /// plugin's success callback and the account change events so avatar and name follow later
    /// edits.
    /// </summary>
    private void Start()
    {
        mUICamera = UnityGameEntry.Instance.transform.Find("Camera").GetComponent<Camera>();
		ShowAvatar ();
        ShowRank();
		ShowName ();
		shareButton.onClick.AddListener (Onshare);
        XPluginAPI.instance.ShareSDK_RegisterShareSuccessCallBack(ShareSuccessed);
        AccountDataManager.singleton.onAvatarModified += ShowAvatar;
        AccountDataManager.singleton.onNameModified += ShowName;
    }

    /// <summary>
    /// Runs every time the object is enabled. It hides every layer so that only what AddShotPlus
    /// and ScreenShot switch on later is visible. It also re-reads the rank badge, because
    /// LeagueRankId may have changed since Start.
    /// </summary>
    private void OnEnable()
    {
        emptyBackground.SetActive(false);
        frame.SetActive(false);
        virtualCamera.SetActive(false);
        screenShot.SetActive(false);
        shareImage.gameObject.SetActive(false);
        share.SetActive(false);
        ShowRank();
    }

    /// <summary>
    /// Releases the RenderTexture that the preview RawImage is still showing; ScreenShot allocates
    /// a new one for the next capture.
    /// </summary>
    private void OnDisable()
    {
        Destroy(mRenderTexture);
        mRenderTexture = null;
    }

    /// <summary>
    /// Each case activates its own ShotPlus object and deactivates the other four. Arena and league
    /// keep the live scene frame (ShowBackground(true)) and hide shareImage; the other three use
    /// the empty background with a fixed picture from ForShare. iData is read only in the
    /// newCharacter case, where its Icon fills extraImage, so it must be non-null there. Any other
    /// value only updates mSharedFunction.
    /// </summary>
    public void AddShotPlus(SharedGameFunction sharedFunction,DataItem iData=null)
    {
        mSharedFunction = sharedFunction;
        switch (sharedFunction)
        {
            case SharedGameFunction.arenaGame:
                ShowBackground(true);
                arenaGameShotPlus.SetActive(true);
                leagueGameShotPlus.SetActive(false);
                newCharacterShotPlus.SetActive(false);
                passLevelShotPlus.SetActive(false);
                reachRankShotPlus.SetActive(false);
                shareImage.gameObject.SetActive(false);
                arenaTitle.text = GameManager.singleton.GetUniformString("text_share_arenaRslt");
                break;
            case SharedGameFunction.leagueGame:
                ShowBackground(true);
                arenaGameShotPlus.SetActive(false);
                leagueGameShotPlus.SetActive(true);
                newCharacterShotPlus.SetActive(false);
                passLevelShotPlus.SetActive(false);
                reachRankShotPlus.SetActive(false);
                shareImage.gameObject.SetActive(false);
                // The position picks the ordinal suffix: 1 gives league_number_st, 2 nd, 3 rd and
                // anything above 3 th, while 0 or below keeps the previous suffix sprite. The
                // digit sprite is named from the raw number, so position 2 loads league_number_2
                // next to league_number_nd.
                int position = SaveDataManager.singleton.PVPSave.lastLeagueGamePosition;
                switch (position)
                {
                    case 1:
                        leagueGameSuffixImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_st");
                        break;
                    case 2:
                        leagueGameSuffixImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_nd");
                        break;
                    case 3:
                        leagueGameSuffixImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_rd");
                        break;
                    default:
                        if (position > 3)
                            leagueGameSuffixImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_th");
                        break;
                }
                leagueGamePositionImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_" + position);
                leagueTitle.text = GameManager.singleton.GetUniformString("text_share_lgRslt");
                break;
            case SharedGameFunction.newCharacter:
                ShowBackground(false);
                arenaGameShotPlus.SetActive(false);
                leagueGameShotPlus.SetActive(false);
                newCharacterShotPlus.SetActive(true);
                passLevelShotPlus.SetActive(false);
                reachRankShotPlus.SetActive(false);
                shareImage.sprite = GameManager.singleton.LoadSprite("ForShare/share_pic_character");
                shareImage.gameObject.SetActive(true);
                // extraImage is shared: here it is 300x300 and 25 below centre, while rank-up uses
                // 200x200 and 75 above, so each case must set both size and position.
                extraImage.rectTransform.sizeDelta = new Vector2(300, 300);
                extraImage.rectTransform.anchoredPosition = new Vector2(0, -25);
                extraImage.sprite = GameManager.singleton.LoadSprite(iData.Icon);
                extraImage.gameObject.SetActive(true);
                newCharTitle.text = GameManager.singleton.GetUniformString("text_share_newCha");
                break;
            case SharedGameFunction.passLevel:
                ShowBackground(false);
                arenaGameShotPlus.SetActive(false);
                leagueGameShotPlus.SetActive(false);
                newCharacterShotPlus.SetActive(false);
                passLevelShotPlus.SetActive(true);
                reachRankShotPlus.SetActive(false);
                shareImage.sprite = GameManager.singleton.LoadSprite("ForShare/share_pic_level");
                shareImage.gameObject.SetActive(true);
                extraImage.gameObject.SetActive(false);
                // Daytype is a one-shot flag. When it is set, the stage number and title are
                // blanked, a fixed label replaces the stage text and the flag is cleared, so the
                // next passLevel share shows the normal PVE stage index again.
                if (msyandroidCallback.Instance.Daytype)
                {
                    levelText.text = string.Empty;
                    passLevelTitle.text = string.Empty;
                    passLevelStage.text = "每日挑战";
                    msyandroidCallback.Instance.Daytype = false;
                }
                else
                {
                    levelText.text = SaveDataManager.singleton.PVESave.currentStageIndex.ToString();
                    passLevelTitle.text = GameManager.singleton.GetUniformString("text_share_PVERslt");
                    passLevelStage.text = GameManager.singleton.GetUniformString("text_share_stage");
                }
                break;
            case SharedGameFunction.rankUp:
                ShowBackground(false);
                arenaGameShotPlus.SetActive(false);
                leagueGameShotPlus.SetActive(false);
                newCharacterShotPlus.SetActive(false);
                passLevelShotPlus.SetActive(false);
                reachRankShotPlus.SetActive(true);
                shareImage.sprite = GameManager.singleton.LoadSprite("ForShare/share_pic_league");
                shareImage.gameObject.SetActive(true);
                // If LeagueRankId has no rank row, the case stops after showing the panel and
                // picture, and rankText, extraImage and the title keep whatever earlier calls left
                // there. The badge sprite here is the one named by Icon + 1, not Icon as in
                // ShowRank.
                DataPvp_rank iPvpRank = DataPvp_rankManager.Instance.GetDataByRankId((int)RelayGameData.singleton.LeagueRankId);
                if (iPvpRank == null)
                    break;
                rankText.text = GameManager.singleton.GetUniformString(iPvpRank.Name);
                extraImage.rectTransform.sizeDelta = new Vector2(200, 200);
                extraImage.rectTransform.anchoredPosition = new Vector2(0, 75);
                extraImage.sprite = GameManager.singleton.LoadSprite(iPvpRank.Icon + 1);
                extraImage.gameObject.SetActive(true);
                reachRankTitle.text = string.Format(GameManager.singleton.GetUniformString("text_share_lgUp"), GameManager.singleton.GetUniformString(iPvpRank.Name));
                break;
        }
    }

    /// <summary>
    /// The capture runs 0.2 seconds later under the timer key "ScreenShot" rather than at once, so
    /// the panels AddShotPlus just toggled have had frames to update. Frame and virtual camera are
    /// hidden again before capture, even for arena and league. IsShowChineseLogo enables exactly
    /// one of Logo and LogoCN.
    /// </summary>
    public void BeginShare()
    {
        TimerManager.Instance.AddDelayTimer(mTimerKey, mDelayTime, () =>
        {
            frame.SetActive(false);
            virtualCamera.SetActive(false);
            screenShot.SetActive(true);
            screenShot.transform.Find("Logo").gameObject.SetActive(!GameManager.singleton.IsShowChineseLogo());
            screenShot.transform.Find("LogoCN").gameObject.SetActive(GameManager.singleton.IsShowChineseLogo());
            ScreenShot();
        });
    }

    /// <summary>
    /// Registered with the plugin in Start. Reports share_success tagged with the kind of result
    /// last passed to AddShotPlus.
    /// </summary>
    private void ShareSuccessed()
    {
        Logger.Log("Share Success");
        Dictionary<string, string> iTrackParams = new Dictionary<string, string>();
        iTrackParams["ShareType"] = mSharedFunction.ToString();
        GameManager.singleton.ToggleUMengEvent("share_success", iTrackParams, false);
    }
    #endregion

    #region Methods
    /// <summary>
    /// true shows frame and virtual camera and hides the empty background; false does the reverse.
    /// </summary>
    private void ShowBackground(bool needShotScene)
    {
        emptyBackground.SetActive(!needShotScene);
        frame.SetActive(needShotScene);
        virtualCamera.SetActive(needShotScene);
    }

    /// <summary>
    /// An avatarId with no item row leaves the current sprite in place; this also runs on
    /// onAvatarModified.
    /// </summary>
    private void ShowAvatar()
    {
        DataItem avatarItem = DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.avatarId);
        if (avatarItem == null)
            return;
        avatarImage.sprite = GameManager.singleton.LoadSprite(avatarItem.Icon);
    }

    /// <summary>
    /// An unknown LeagueRankId leaves the current badge sprite unchanged.
    /// </summary>
    private void ShowRank()
    {
        DataPvp_rank iPvpRank = DataPvp_rankManager.Instance.GetDataByRankId((int)RelayGameData.singleton.LeagueRankId);
        if (iPvpRank == null)
            return;
        rankImage.sprite = GameManager.singleton.LoadSprite(iPvpRank.Icon);
    }

    private void ShowName()
    {
        nameText.text = AccountDataManager.singleton.playerName;
    }

    /// <summary>
    /// The order of steps matters. The camera renders into mRenderTexture, which is then made
    /// active so that ReadPixels copies from it into the CPU-side Texture2D. Only afterwards are
    /// RenderTexture.active and the camera target cleared, so normal rendering resumes. The size
    /// stays 854x480 whatever the screen size.
    /// </summary>
    private void ScreenShot()
    {
        int width = 854;
        int height = 480;
        mRenderTexture = new RenderTexture(width, height, 0);
        mUICamera.targetTexture = mRenderTexture;
        mUICamera.Render();
        RenderTexture.active = mRenderTexture;
        mTexture2D = new Texture2D(width, height, TextureFormat.ARGB32, false);
        mTexture2D.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        mTexture2D.Apply();
        RenderTexture.active = null;
        mUICamera.targetTexture = null;
        byte[] bytes = mTexture2D.EncodeToJPG();
        // The yyyy_MM_dd_HH_mm_ss stamp keeps shots taken in different seconds in separate files;
        // mShotPath holds the newest one.
        mShotPath = Application.persistentDataPath + "/SharedScreenShot" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".jpg";
        File.WriteAllBytes(mShotPath, bytes);
       
        // Only the encoded bytes are needed, so the Texture2D is freed here; the RenderTexture
        // stays alive as the preview until OnDisable.
        Destroy(mTexture2D);
        mTexture2D = null;
        screenShot.SetActive(false);
        share.SetActive(true);
        shotImage.texture = mRenderTexture;
        shotImage.gameObject.SetActive(true);

    }

    /// <summary>
    /// Returns without doing anything until a screenshot exists. mShotPath is not cleared anywhere
    /// in this class, so later presses reuse the newest file. The same path goes to XPluginAPI and
    /// to JSData's shareImage, and share_btnTap records the share type.
    /// </summary>
    void Onshare(){

        if (string.IsNullOrEmpty(mShotPath))
            return;
        Debuger.Log(LOGID.Old, "截图路径" + mShotPath);
        XPluginAPI.instance.ShareSDK_shareImage(mShotPath);
        Assets.Plugins.JSDataSDK.JSData.inst.shareImage("ybyq",mShotPath);
        Dictionary<string, string> iTrackParams = new Dictionary<string, string>();
        iTrackParams["ShareType"] = mSharedFunction.ToString();
        GameManager.singleton.ToggleUMengEvent("share_btnTap", iTrackParams, false);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Inspector-assigned references; OnEnable sets emptyBackground, frame, screenShot,
    /// virtualCamera and share inactive.
    /// </summary>
    public GameObject emptyBackground;
    public GameObject frame;
    public GameObject screenShot;
    public GameObject virtualCamera;
    public GameObject share;
    public Image shareImage;
    public Image extraImage;
    public Image avatarImage;
    public Image rankImage;
    public Text nameText;

    public GameObject arenaGameShotPlus;
    public Text arenaTitle;
    public GameObject leagueGameShotPlus;
    public Image leagueGameSuffixImage;
    public Image leagueGamePositionImage;
    public Text leagueTitle;

    public GameObject newCharacterShotPlus;
    public Text newCharTitle;

    public GameObject passLevelShotPlus;
    public Text levelText;
    public Text passLevelTitle;
    public Text passLevelStage;

    public GameObject reachRankShotPlus;
    public Text rankText;
    public Text reachRankTitle;

    /// <summary>
    /// Preview of the capture; ScreenShot points it at mRenderTexture.
    /// </summary>
    public RawImage shotImage;
    public Button shareButton;
    private Camera mUICamera;
    /// <summary>
    /// Created in ScreenShot, displayed by shotImage, destroyed in OnDisable.
    /// </summary>
    private RenderTexture mRenderTexture;
    /// <summary>
    /// Temporary CPU copy that exists only during ScreenShot, for JPG encoding.
    /// </summary>
    private Texture2D mTexture2D;
    /// <summary>
    /// Empty until the first capture; Onshare ignores presses while it is empty.
    /// </summary>
    private String mShotPath = String.Empty;
    /// <summary>
    /// Last kind passed to AddShotPlus; sent as ShareType with both analytics events.
    /// </summary>
    private SharedGameFunction mSharedFunction;

    /// <summary>
    /// Timer key and delay in seconds used by BeginShare.
    /// </summary>
    private string mTimerKey = "ScreenShot";
    private float mDelayTime = 0.2f;
    #endregion
}
