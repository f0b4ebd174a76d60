/*
 * Runs the leaderboard dialog. Showing it requests leaderboard data from the network manager,
 * fills the bottom panel with the local player's cached rank, avatar, league, name and score, and
 * starts a countdown that runs every frame. UpdateRankList takes a list of rank entries, indexes
 * them by rank in m_rankDic and records the local player's rank. It then hands a row count and
 * UpdateItemInfo to the LoopScrollRect on the rank list, which calls back with a zero-based row
 * index for each pooled row it places. Closing plays the Body animator's Close state, blocks
 * input, and hides the dialog half a second later; the countdown can close the dialog and offer to
 * reopen it through an OK dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UILib.Export;
using Client.GameMain;

namespace Client.UI
{
  public class DlgLeaderBoard : UICommon.DlgBase<DlgLeaderBoard, DlgLeaderBoardBehaviour>
  {
    /// <summary>
    /// Animator on the Body child, fetched in Init; CloseWin plays its Close state, so Init must
    /// run before the dialog can close.
    /// </summary>
    private Animator m_Animator;
    /// <summary>
    /// Set when the countdown triggers the update prompt, so the coroutine, which runs every frame,
    /// closes and prompts only once; OpenWin clears it.
    /// </summary>
    private bool m_UpdateFlag;
    /// <summary>
    /// Rank entries keyed by their Rank value, so row index i is looked up as rank i + 1; rebuilt
    /// on every UpdateRankList call.
    /// </summary>
    private Dictionary<int, Elvizo.RankInfo> m_rankDic;
    /// <summary>
    /// Local player's rank from the latest list, or 0 when the player's id was not in it;
    /// ShowPlayerRank shows 0 as "100+".
    /// </summary>
    private uint m_playerRank;
    public override string fileName
    {
      get
      {
        return "DlgLeaderBoard";
      }
    }

    public override void Init()
    {
      this.m_Animator = this.uiBehaviour.transform.Find("Body").GetComponent<Animator>();
    }

    public override void Reset()
    {
    }

    protected override void OnShow()
    {
      base.OnShow();

      // The dialog's fileName is the key for the input listener, which routes to CloseWin.
      UIInputController.Instance.AddInputListener(fileName, CloseWin);

      // Only sends the request; the list is filled when UpdateRankList is called, so the bottom
      // panel first shows the rank kept from the previous list, or "100+" before any list.
      Common.Singleton<GameNetManager>.singleton.SendGetLeaderBoard();
      ShowPlayerRank();
      // The coroutine runs on the behaviour and writes into the Text component on the countdown
      // label's transform.
      this.uiBehaviour.StartCoroutine(CountDownCoroutine(this.uiBehaviour.m_LabelCountDown.CachedTransform.GetComponent<Text>()));

    }

    public override void RegisterEvent()
    {
      this.uiBehaviour.m_BtnClose.RegisterClickEventHandler(new UICommon.ButtonClickEventHandler(this.OnButtonCloseClick));
    }

    private bool OnButtonCloseClick(UICommon.IXUIObject iXUIObject)
    {
      CloseWin();
      return true;
    }

    void ShowPlayerRank()
    {

      if (this.m_playerRank == 0)
      {
        this.uiBehaviour.m_LabelPlayerRankPos.SetText("100+");
      }
      else
      {
        this.uiBehaviour.m_LabelPlayerRankPos.SetText(this.m_playerRank.ToString());
      }
      // Each table lookup is checked for null; a missing entry only logs and leaves that icon as
      // it was.
      Game.DataItem flagData = Game.DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.flagId);
      if (flagData != null)
      {
        this.uiBehaviour.m_PlayerNationalFlagIcon.SetSprite(GameManager.singleton.LoadSprite(flagData.Icon));
        this.uiBehaviour.m_PlayerNationalFlagIcon.SetVisible(false);
      }
      else
      {
        Debuger.Log(LOGID.Old, "ShowPlayerRank flag data null");
      }

      Game.DataItem avatarData = Game.DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.avatarId);
      if (avatarData != null)
      {
        this.uiBehaviour.m_PlayerHeadIcon.SetSprite(GameManager.singleton.LoadSprite(avatarData.Icon));
      }
      else
      {
        Debuger.Log(LOGID.Old, "ShowPlayerRank avatar data null");
      }

      Game.DataPvp_rank currentLeague = Game.DataPvp_rankManager.Instance.GetDataByRankId((int)RelayGameData.singleton.LeagueRankId);
      if (currentLeague != null)
      {
        this.uiBehaviour.m_PlayerLeagueIcon.SetSprite(GameManager.singleton.LoadSprite(currentLeague.Icon));
        // Fills the bottom panel's star list from the current league row; InitStars holds the star
        // rule.
        InitStars(currentLeague, this.uiBehaviour.m_ListPlayerStars);
      }
      else
      {
        Debuger.Log(LOGID.Old, "ShowPlayerRank league data null");
      }
      this.uiBehaviour.m_LabelPlayerName.SetText(AccountDataManager.singleton.playerName);
      this.uiBehaviour.m_LabelPlayerScore.SetText(RelayGameData.singleton.LeagueScore.ToString());
    }

    public void CloseWin()
    {
      // Input stays off for the 0.5 s delay so nothing reaches the closing dialog; the delayed
      // callback hides it and turns input back on.
      UIInputController.Instance.inputEnabled = false;
      AudioManager.singleton.PlayNegative();
      this.m_Animator.Play("Close");
      TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
      {
        SetVisible(false);
        UIInputController.Instance.inputEnabled = true;
      });

    }

    public IEnumerator CountDownCoroutine(Text t)
    {
      while (true)
      {
        // The label is rewritten every frame with the time from GetNextDayLeftTime(0, 0),
        // formatted by TimeToString.
        t.text = PublicMethods.singleton.TimeToString(DailyTimeController.Instance.GetNextDayLeftTime(0, 0));

        // When GetNextDayLeftTime(14, 38) reports one or less, the dialog closes and an OK dialog
        // is shown whose action is OpenWin; m_UpdateFlag keeps this from repeating on later frames
        // until OpenWin clears it.
        if (DailyTimeController.Instance.GetNextDayLeftTime(14, 38) <= 1 && this.m_UpdateFlag == false)
        {
          this.m_UpdateFlag = true;
          this.CloseWin();
          NotifyController.Instance.NotifyOKDlg("Update Data", "Update data", new Action(this.OpenWin), "Normal");

        }

        // Yielding null resumes the loop on the next frame; the loop has no exit, so it runs for
        // as long as the behaviour keeps the coroutine going.
        yield return null;
      }
    }

    public void OpenWin()
    {
      // Clearing the flag re-arms the countdown prompt.
      m_UpdateFlag = false;
      SetVisible(true);
    }

    public void UpdateRankList(List<Elvizo.RankInfo> list)
    {
      // The player rank is reset first, so a list that no longer contains the player leaves it at
      // 0.
      this.m_playerRank = 0;
      if (this.m_rankDic != null)
      {
        this.m_rankDic.Clear();
      }
      else
      {
        this.m_rankDic = new Dictionary<int, Elvizo.RankInfo>();
      }
      // Dictionary.Add throws on a duplicate key, so the list must hold each rank at most once.
      foreach (Elvizo.RankInfo item in list)
      {
        if (item.Id == AccountDataManager.singleton.playerId)
        {
          this.m_playerRank = item.Rank;
        }
        this.m_rankDic.Add((int)item.Rank, item);
      }


      Debuger.Log(LOGID.Old, "UpdateRankList" + list.Count);

      // The scroller gets the entry count as its row count and UpdateItemInfo as the callback for
      // each row.
      this.uiBehaviour.m_ListRank.CachedTransform.GetComponent<LoopScrollRect>().Init(this.m_rankDic.Count, UpdateItemInfo);
      // The bottom panel is refreshed only when the player appears in the list.
      if (this.m_playerRank != 0)
      {
        ShowPlayerRank();
      }

    }

    /// <summary>
    /// Fills one pooled row for the zero-based index the scroller computed; rows outside 0 to count
    /// - 1 are hidden by switching off their Info child.
    /// </summary>
    private void UpdateItemInfo(int index, RectTransform item)
    {
      if (index < 0)
      {
        item.Find("Info").gameObject.SetActive(false);
        return;
      }

      if (index > this.m_rankDic.Count - 1)
      {
        item.Find("Info").gameObject.SetActive(false);
        return;
      }

      // Row index maps to rank index + 1, e.g. the first row (index 0) shows rank 1; if that rank
      // is absent from the dictionary, the row shows "00".
      Elvizo.RankInfo itemInfo = GetRankInfoByRank(index + 1);
      if (itemInfo == null)
      {
        item.Find("Info").gameObject.SetActive(true);
        item.Find("Info/LabelRankPos").gameObject.SetActive(true);
        item.Find("Info/LabelRankPos").GetComponent<Text>().text = "00";
        Debuger.Log(LOGID.Old, "Cannot find data by rank " + (index + 1));
        return;
      }
      item.Find("Info").gameObject.SetActive(true);

      // Ranks 1 to 3 use a sprite named from the rank instead of the number label, e.g. rank 2
      // loads ItemIcons/Numbers/league_number_2.
      if (itemInfo.Rank <= 3)
      {
        item.Find("Info/LabelRankPos").gameObject.SetActive(false);
        item.Find("Info/PosIcon").gameObject.SetActive(true);
        item.Find("Info/PosIcon").GetComponent<UICommon.IXUISprite>().SetSprite(GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_" + itemInfo.Rank));
      }
      else
      {
        item.Find("Info/PosIcon").gameObject.SetActive(false);
        item.Find("Info/LabelRankPos").gameObject.SetActive(true);
        item.Find("Info/LabelRankPos").GetComponent<Text>().text = itemInfo.Rank.ToString();
      }

      // The line sprite is shown on odd ranks only, e.g. shown for rank 3 and hidden for rank 4.
      item.Find("Info/SpriteLine").gameObject.SetActive(!(itemInfo.Rank % 2 == 0));

      UICommon.IXUISprite playerHeadIcon = item.Find("Info/SpriteHead/HeadMask/HeadIcon").GetComponent<UICommon.IXUISprite>();
      if (playerHeadIcon != null)
      {
        // An avatar id with no item data falls back to item 20000 before its icon is loaded.
        Game.DataItem itemData = Game.DataItemManager.Instance.GetDataByItemId((int)itemInfo.Avatar);
        if (itemData == null)
        {
          itemData = Game.DataItemManager.Instance.GetDataByItemId(20000);
        }

        Sprite p_sprite = GameManager.singleton.LoadSprite(itemData.Icon);
        playerHeadIcon.SetSprite(p_sprite);
      }

      UICommon.IXUISprite playerFlagIcon = item.Find("Info/SpriteHead/NationalFlagIcon").GetComponent<UICommon.IXUISprite>();
      if (playerFlagIcon != null)
      {
        // A flag id with no item data falls back to item 21029; a sprite is applied only when one
        // loads.
        Game.DataItem flagData = Game.DataItemManager.Instance.GetDataByItemId((int)itemInfo.Flag);
        if (flagData != null)
        {
          Sprite flag_sprite = GameManager.singleton.LoadSprite(flagData.Icon);
          if (null != flag_sprite)
          {
            playerFlagIcon.SetSprite(flag_sprite);
          }
        }
        else
        {
          flagData = Game.DataItemManager.Instance.GetDataByItemId(21029);
          if (flagData != null)
          {
            Sprite default_flag_sprite = GameManager.singleton.LoadSprite(flagData.Icon);
            if (null != default_flag_sprite)
            {
              playerFlagIcon.SetSprite(default_flag_sprite);
            }
          }
        }
      }
      playerFlagIcon.SetVisible(false);

      UICommon.IXUISprite playerLeagueIcon = item.Find("Info/SpriteLeague/LeagueIcon").GetComponent<UICommon.IXUISprite>();
      if (playerLeagueIcon != null)
      {
        // The league row for the entry's RankId supplies both the icon and the star list.
        Game.DataPvp_rank currentLeague = Game.DataPvp_rankManager.Instance.GetDataByRankId((int)itemInfo.RankId);
        Sprite leagueIcon = GameManager.singleton.LoadSprite(currentLeague.Icon);
        playerLeagueIcon.SetSprite(leagueIcon);
        UICommon.IXUIList starList = item.Find("Info/SpriteLeague/ListStars").GetComponent<UICommon.IXUIList>();
        if (starList != null)
        {
          InitStars(currentLeague, starList);
        }

      }

      UICommon.IXUILabel playerName = item.Find("Info/LabelName").GetComponent<UICommon.IXUILabel>();
      if (playerName != null)
      {
        playerName.SetText(itemInfo.ActorName);
        // The row matching the local player's rank shows the account's own name rather than the
        // entry's ActorName.
        if (this.m_playerRank == itemInfo.Rank)
        {
          playerName.SetText(AccountDataManager.singleton.playerName);
        }
      }

      UICommon.IXUILabel playerScore = item.Find("Info/ScoreIcon/LabelScore").GetComponent<UICommon.IXUILabel>();
      if (playerScore != null)
      {
        playerScore.SetText(itemInfo.RankScore.ToString());
      }

    }

    /// <summary>
    /// Returns null when no entry has that rank.
    /// </summary>
    private Elvizo.RankInfo GetRankInfoByRank(int rank)
    {
      Elvizo.RankInfo ret = null;
      if (this.m_rankDic.TryGetValue(rank, out ret))
      {
        return ret;
      }
      else
      {
        return null;
      }
    }
    /// <summary>
    /// Shows a star slot for each index below StarCount - 1 and, within those, the SpriteStar0
    /// child for each index below StarIndex. For example, StarCount 4 and StarIndex 2 show slots 0
    /// to 2 with stars in slots 0 and 1, and hide slot 3 onward. A null league leaves the list
    /// unchanged.
    /// </summary>
    private void InitStars(Game.DataPvp_rank currentLeague, UICommon.IXUIList starList)
    {
      if (currentLeague != null)
      {
        for (int i = 0; i < starList.Count; i++)
        {
          UICommon.IXUIListItem listItem = starList.GetItemByIndex(i);
          if (i < currentLeague.StarCount - 1)
          {
            listItem.SetVisible(true);

            UICommon.IXUISprite spritStar0 = listItem.GetUIObject("SpriteStar0") as UICommon.IXUISprite;
            if (spritStar0 != null)
            {
              if (i < currentLeague.StarIndex)
              {
                spritStar0.SetVisible(true);
              }
              else
              {
                spritStar0.SetVisible(false);
              }

            }

          }
          else
          {
            listItem.SetVisible(false);
          }


        }
      }
    }
  }
}
