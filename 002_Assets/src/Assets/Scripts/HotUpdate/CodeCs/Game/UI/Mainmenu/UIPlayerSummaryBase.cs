/*
 * Fills a top-bar player summary from account, relay and save data: avatar and flag icons once on
 * Start, and the name plus current and best rank icons with star rows on every enable. Rank icons
 * and star counts come from a pvp rank table keyed by rank id, and a missing row leaves that image
 * unchanged. While enabled, it watches the name input field and undoes any edit that is longer
 * than 16 bytes.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// 用于顶部导航栏的显示
/// </summary>
public class UIPlayerSummaryBase : MonoBehaviour
{
    /// <summary>
    /// 用户名
    /// </summary>
    public InputField inputField;
    /// <summary>
    /// 显示用户名
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 用户头像
    /// </summary>
    public Image avatarImage;
    /// <summary>
    /// 用户国旗
    /// </summary>
    public Image flagImage;

    /// <summary>
    /// 当前段位的图片
    /// </summary>
    public Image currentRankImage;

    /// <summary>
    /// 历史最高段位的图片
    /// </summary>
    public Image bestRankImage;

    /// <summary>
    /// 当前段位下的星星
    /// </summary>
    public GameObject[] currentStars;

    /// <summary>
    /// 历史最高段位下的星星
    /// </summary>
    public GameObject[] bestStars;

    protected void Start()
    {
        ShowAvatar();
        ShowFlag();

        // Unity calls OnEnable before Start, so on first activation both ranks are drawn twice.
        ShowCurrentRank((int)Common.Singleton<Client.GameMain.RelayGameData>.singleton.LeagueRankId);
        ShowBestRank(SaveDataManager.singleton.PVPSave.recordedRankId);
    }

    protected void OnDisable()
    {
        // Removing the listener on disable keeps each later OnEnable from adding a second copy.
        inputField.onValueChanged.RemoveListener(OnNameChanged);
    }

    private string prevInputString;
    private void OnNameChanged(string str)
    {
        /// 名字字数限制
        /// 英文字符算一个，中文字符算两个
        /// 限制16个英文
        byte[] strBytes = System.Text.Encoding.Default.GetBytes(str);
        // Length is counted in bytes of the platform default encoding, so a character may count as
        // more than one. Pure ASCII "abcdefghijklmnopq" gives 17 bytes and is rejected.
        int strLength = strBytes.Length;
        if (strLength > 16)
        {
            // Restoring the last accepted text makes the field reject the over-long edit.
            inputField.text = prevInputString;
            return;
        }
        else
        {
            prevInputString = str;
        }
    }

    protected void OnEnable()
    {
        ShowPlayerName();
        ShowCurrentRank((int)Common.Singleton<Client.GameMain.RelayGameData>.singleton.LeagueRankId);
        ShowBestRank(SaveDataManager.singleton.PVPSave.recordedRankId);

        // Seeded after ShowPlayerName set the field, so the first rejected edit falls back to the
        // stored player name.
        prevInputString = inputField.text;
        inputField.onValueChanged.AddListener(OnNameChanged);
    }

    protected void ShowPlayerName()
    {
        // Either target may be unassigned; each one is filled only if present.
        if (nameText != null)
        {
            nameText.text = AccountDataManager.singleton.playerName;
        }

        if (inputField != null)
        {
            inputField.text = AccountDataManager.singleton.playerName;
        }
    }

    protected void ShowAvatar()
    {
        // If the id has no row in the item table, the sprite set earlier stays as it is.
        DataItem data = DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.avatarId);
        if (data == null)
        {
            return;
        }

        avatarImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(data.Icon);
    }

    protected void ShowFlag()
    {
        DataItem data = DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.flagId);
        if (data == null)
        {
            return;
        }

        flagImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(data.Icon);
    }

    protected void ShowCurrentRank(int rankId)
    {
        DataPvp_rank data = DataPvp_rankManager.Instance.GetDataByRankId(rankId);

        if (data == null)
        {
            return;
        }

        currentRankImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(data.Icon);
        // StarIndex is used as the number of stars to light.
        StarsDisplay(currentStars, data.StarIndex);
    }

    protected void ShowBestRank(int rankId)
    {
        DataPvp_rank data = DataPvp_rankManager.Instance.GetDataByRankId(rankId);
        if (data == null)
        {
            return;
        }

        bestRankImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(data.Icon);
        StarsDisplay(bestStars, data.StarIndex);
    }

    /// <summary>
    /// 段位星星的显示
    /// </summary>
    /// <param name="stars"></param>
    /// <param name="starsNum"></param>
    private void StarsDisplay(GameObject[] stars, int starsNum)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starsNum)
            {
                // Centres the lit stars 10 units apart. With three stars the offset is -10, so
                // they sit at -10, 0 and 10. Stars past starsNum are hidden.
                int offset = -(starsNum - 1) * 5;
                stars[i].transform.localPosition = new Vector3(offset + 10 * i, 0);
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
}
