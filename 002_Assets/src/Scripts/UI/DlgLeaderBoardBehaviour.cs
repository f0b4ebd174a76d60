/*
 * Binds the leaderboard dialog's widgets: Init looks up each one by its path under the dialog root
 * through GetUIObject and casts it to the expected widget interface. A lookup that fails or
 * returns the wrong type logs the path and stores a widget from WidgetFactory.CreateWidget
 * instead, so the field does not keep the failed lookup's null. The paths group the widgets into
 * the centre rank list, the top title, the top-right close button, and the bottom strip holding
 * the local player's own entry and the countdown.
 */
using UnityEngine;
using UILib.Export;

public class DlgLeaderBoardBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
  /// <summary>
  /// Scroll list of ranked rows; DlgLeaderBoard reads the LoopScrollRect on its transform and hands
  /// it the row count.
  /// </summary>
  public Client.UI.UICommon.IXUIList m_ListRank;
  public Client.UI.UICommon.IXUILabel m_LabelTitle;
  /// <summary>
  /// Close button; DlgLeaderBoard registers its click handler in RegisterEvent.
  /// </summary>
  public Client.UI.UICommon.IXUIButton m_BtnClose;
  public Client.UI.UICommon.IXUIButton m_BtnReturn;
  public Client.UI.UICommon.IXUIButton m_BtnNext;
  public Client.UI.UICommon.IXUIButton m_BtnReplay;
  public Client.UI.UICommon.IXUISprite m_PosIcon;
  /// <summary>
  /// The fields from here to m_LabelPlayerScore make up the bottom summary of the local player,
  /// filled by ShowPlayerRank.
  /// </summary>
  public Client.UI.UICommon.IXUILabel m_LabelPlayerRankPos;
  public Client.UI.UICommon.IXUISprite m_PlayerHeadIcon;
  public Client.UI.UICommon.IXUISprite m_PlayerNationalFlagIcon;
  public Client.UI.UICommon.IXUISprite m_PlayerLeagueIcon;
  public Client.UI.UICommon.IXUIList m_ListPlayerStars;
  public Client.UI.UICommon.IXUILabel m_LabelPlayerName;
  public Client.UI.UICommon.IXUILabel m_LabelPlayerScore;
  /// <summary>
  /// Countdown label whose transform carries the Text component that the countdown coroutine writes
  /// to every frame.
  /// </summary>
  public Client.UI.UICommon.IXUILabel m_LabelCountDown;
  /// <summary>
  /// Must run before DlgLeaderBoard uses any field; each block pairs a lookup with its fallback.
  /// </summary>
  public override void Init()
  {
    base.Init();
    // The as cast yields null both when the path is missing and when the object is not an
    // IXUIList, and both cases take the fallback.
    this.m_ListRank = (GetUIObject("Center/ListRank") as Client.UI.UICommon.IXUIList);
    if (this.m_ListRank == null)
    {
      Debuger.Log(LOGID.Old, "Center/ListRank is null!");
      this.m_ListRank = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIList>();
    }
    this.m_LabelTitle = (GetUIObject("Top/RankTitle/LabelTitle") as Client.UI.UICommon.IXUILabel);
    if (this.m_LabelTitle == null)
    {
      Debuger.Log(LOGID.Old, "Top/RankTitle/LabelTitle is null!");
      this.m_LabelTitle = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
    }
    // Top-right close button, the one that DlgLeaderBoard wires to CloseWin.
    this.m_BtnClose = (GetUIObject("TopRight/BtnClose") as Client.UI.UICommon.IXUIButton);
    if (this.m_BtnClose == null)
    {
      Debuger.Log(LOGID.Old, "TopRight/BtnClose is null!");
      this.m_BtnClose = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
    }
    // The three bottom buttons are bound like the rest, with the same log-and-create fallback.
    this.m_BtnReturn = (GetUIObject("Bottom/BtnReturn") as Client.UI.UICommon.IXUIButton);
    if (this.m_BtnReturn == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/BtnReturn is null!");
      this.m_BtnReturn = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
    }
    this.m_BtnNext = (GetUIObject("Bottom/BtnNext") as Client.UI.UICommon.IXUIButton);
    if (this.m_BtnNext == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/BtnNext is null!");
      this.m_BtnNext = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
    }
    this.m_BtnReplay = (GetUIObject("Bottom/BtnReplay") as Client.UI.UICommon.IXUIButton);
    if (this.m_BtnReplay == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/BtnReplay is null!");
      this.m_BtnReplay = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
    }
    // The player strip paths all start at Bottom/SpritePlayerRank, so a renamed parent would send
    // every one of these lookups to the fallback.
    this.m_PosIcon = (GetUIObject("Bottom/SpritePlayerRank/PosIcon") as Client.UI.UICommon.IXUISprite);
    if (this.m_PosIcon == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/PosIcon is null!");
      this.m_PosIcon = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
    }
    this.m_LabelPlayerRankPos = (GetUIObject("Bottom/SpritePlayerRank/LabelPlayerRankPos") as Client.UI.UICommon.IXUILabel);
    if (this.m_LabelPlayerRankPos == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/LabelPlayerRankPos is null!");
      this.m_LabelPlayerRankPos = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
    }
    // The head icon sits under a mask node, so its path includes PlayerHeadMask.
    this.m_PlayerHeadIcon = (GetUIObject("Bottom/SpritePlayerRank/SpritePlayerHead/PlayerHeadMask/PlayerHeadIcon") as Client.UI.UICommon.IXUISprite);
    if (this.m_PlayerHeadIcon == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/SpritePlayerHead/PlayerHeadMask/PlayerHeadIcon is null!");
      this.m_PlayerHeadIcon = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
    }
    this.m_PlayerNationalFlagIcon = (GetUIObject("Bottom/SpritePlayerRank/SpritePlayerHead/PlayerNationalFlagIcon") as Client.UI.UICommon.IXUISprite);
    if (this.m_PlayerNationalFlagIcon == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/SpritePlayerHead/PlayerNationalFlagIcon is null!");
      this.m_PlayerNationalFlagIcon = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
    }
    this.m_PlayerLeagueIcon = (GetUIObject("Bottom/SpritePlayerRank/SpritePlayerLeague/PlayerLeagueIcon") as Client.UI.UICommon.IXUISprite);
    if (this.m_PlayerLeagueIcon == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/SpritePlayerLeague/PlayerLeagueIcon is null!");
      this.m_PlayerLeagueIcon = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
    }
    // Star list for the local player's league, filled slot by slot by InitStars.
    this.m_ListPlayerStars = (GetUIObject("Bottom/SpritePlayerRank/SpritePlayerLeague/ListPlayerStars") as Client.UI.UICommon.IXUIList);
    if (this.m_ListPlayerStars == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/SpritePlayerLeague/ListPlayerStars is null!");
      this.m_ListPlayerStars = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIList>();
    }
    this.m_LabelPlayerName = (GetUIObject("Bottom/SpritePlayerRank/LabelPlayerName") as Client.UI.UICommon.IXUILabel);
    if (this.m_LabelPlayerName == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/LabelPlayerName is null!");
      this.m_LabelPlayerName = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
    }
    this.m_LabelPlayerScore = (GetUIObject("Bottom/SpritePlayerRank/PlayerScoreIcon/LabelPlayerScore") as Client.UI.UICommon.IXUILabel);
    if (this.m_LabelPlayerScore == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpritePlayerRank/PlayerScoreIcon/LabelPlayerScore is null!");
      this.m_LabelPlayerScore = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
    }
    // The countdown sits under its own Bottom/SpriteCountDown parent, separate from the player
    // strip.
    this.m_LabelCountDown = (GetUIObject("Bottom/SpriteCountDown/LabelCountDown") as Client.UI.UICommon.IXUILabel);
    if (this.m_LabelCountDown == null)
    {
      Debuger.Log(LOGID.Old, "Bottom/SpriteCountDown/LabelCountDown is null!");
      this.m_LabelCountDown = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
    }
  }
}
