/*
 * Binds the account dialog's widgets by path under this behaviour's object. Init looks up each of
 * the seventeen public fields with GetUIObject and an as-cast. When the lookup fails, it logs the
 * path and assigns a widget from WidgetFactory instead of leaving the field null. DlgAccount reads
 * these fields, including the two connect buttons in its own Init, so this Init has to have run
 * before they are used.
 */
using Game;
using LuaInterface;
using SA.Foundation.Threading;
using SmartLocalization;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;

/// <summary>
/// All paths share the Body root that DlgAccount.Init also uses for its Animator and for
/// Body/PlayerInfo.
/// </summary>
public class DlgAccountBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// DlgAccount disables or enables this button depending on openFormCP.
    /// </summary>
    public IXUIButton m_CloseButton;
    public IXUILabel m_PlayerID;
    /// <summary>
    /// Two avatar buttons, one under Avatar/Mask and one directly under Avatar; DlgAccount gives
    /// them identical click handlers.
    /// </summary>
    public IXUIButton m_ModifyAvatarButton;
    public IXUIButton m_AvatarModifyButton;
    public IXUISprite m_AvatarRemindMark;
    /// <summary>
    /// DlgAccount takes the Image component from this button's CachedGameObject, and does the same
    /// for m_GCConnectButton.
    /// </summary>
    public IXUIButton m_FBConnectButton;
    public IXUILabel m_FBConnectLabel;
    public IXUIButton m_GCConnectButton;
    public IXUILabel m_GCConnectLabel;
    /// <summary>
    /// DlgAccount hides this button on every show.
    /// </summary>
    public IXUIButton m_GameCenterButton;
    /// <summary>
    /// The stats labels from here on receive plain text, except League and Arena, which get
    /// rich-text color tags.
    /// </summary>
    public IXUILabel m_MapRecordLabel;
    public IXUILabel m_CharactersCollectedLabel;
    public IXUILabel m_AchievementsLabel;
    public IXUILabel m_AccessoriesCollectedLabel;
    public IXUILabel m_SignInLabel;
    public IXUILabel m_LeagueGamesLabel;
    public IXUILabel m_ArenaGamesLabel;


    /// <summary>
    /// Every lookup follows the same pattern. The as-cast yields null both for a missing path and
    /// for an object of another widget type, and either case is logged with the path before the
    /// fallback is assigned.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Paths are relative to this object. A renamed or moved node in the prefab does not fail
        // loudly; it only leads to the fallback widget and a log line.
        this.m_CloseButton = this.GetUIObject("Body/UIFrame/CloseButton") as IXUIButton;
        if (this.m_CloseButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/UIFrame/CloseButton is null!");
            this.m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        this.m_PlayerID = this.GetUIObject("Body/PlayerInfo/PlayerID") as IXUILabel;
        if (this.m_PlayerID == null)
        {
            Debuger.Log(LOGID.Old, "Body/PlayerInfo/PlayerID is null!");
            this.m_PlayerID = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // This button sits under Avatar/Mask, unlike its twin below, so the two paths must be kept
        // apart when the avatar node is restructured.
        this.m_ModifyAvatarButton = this.GetUIObject("Body/PlayerInfo/Avatar/Mask/ModifyAvatarButton") as IXUIButton;
        if (this.m_ModifyAvatarButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/PlayerInfo/Avatar/Mask/ModifyAvatarButton is null!");
            this.m_ModifyAvatarButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        this.m_AvatarModifyButton = this.GetUIObject("Body/PlayerInfo/Avatar/AvatarModifyButton") as IXUIButton;
        if (this.m_AvatarModifyButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/PlayerInfo/Avatar/AvatarModifyButton is null!");
            this.m_AvatarModifyButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        this.m_AvatarRemindMark = this.GetUIObject("Body/PlayerInfo/Avatar/AvatarRemindMark") as IXUISprite;
        if (this.m_AvatarRemindMark == null)
        {
            Debuger.Log(LOGID.Old, "Body/PlayerInfo/Avatar/AvatarRemindMark is null!");
            this.m_AvatarRemindMark = WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_FBConnectButton = this.GetUIObject("Body/FBConnectButton") as IXUIButton;
        if (this.m_FBConnectButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/FBConnectButton is null!");
            this.m_FBConnectButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Labels nested inside their buttons are looked up by full path, so moving a label out of
        // its button also needs this path changed.
        this.m_FBConnectLabel = this.GetUIObject("Body/FBConnectButton/FBConnectLabel") as IXUILabel;
        if (this.m_FBConnectLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/FBConnectButton/FBConnectLabel is null!");
            this.m_FBConnectLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_GCConnectButton = this.GetUIObject("Body/GCConnectButton") as IXUIButton;
        if (this.m_GCConnectButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/GCConnectButton is null!");
            this.m_GCConnectButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        this.m_GCConnectLabel = this.GetUIObject("Body/GCConnectButton/GCConnectLabel") as IXUILabel;
        if (this.m_GCConnectLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/GCConnectButton/GCConnectLabel is null!");
            this.m_GCConnectLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_GameCenterButton = this.GetUIObject("Body/GameCenterButton") as IXUIButton;
        if (this.m_GameCenterButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/GameCenterButton is null!");
            this.m_GameCenterButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        this.m_MapRecordLabel = this.GetUIObject("Body/MapRecord/MapRecordLabel") as IXUILabel;
        if (this.m_MapRecordLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/MapRecord/MapRecordLabel is null!");
            this.m_MapRecordLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_CharactersCollectedLabel = this.GetUIObject("Body/Characters/CharactersCollectedLabel") as IXUILabel;
        if (this.m_CharactersCollectedLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/Characters/CharactersCollectedLabel is null!");
            this.m_CharactersCollectedLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_AchievementsLabel = this.GetUIObject("Body/Achievements/AchievementsLabel") as IXUILabel;
        if (this.m_AchievementsLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/Achievements/AchievementsLabel is null!");
            this.m_AchievementsLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_AccessoriesCollectedLabel = this.GetUIObject("Body/Accessories/AccessoriesCollectedLabel") as IXUILabel;
        if (this.m_AccessoriesCollectedLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/Accessories/AccessoriesCollectedLabel is null!");
            this.m_AccessoriesCollectedLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_SignInLabel = this.GetUIObject("Body/SignIn/SignInLabel") as IXUILabel;
        if (this.m_SignInLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/SignIn/SignInLabel is null!");
            this.m_SignInLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // League and Arena are separate nodes even though DlgAccount fills both with the same
        // format string.
        this.m_LeagueGamesLabel = this.GetUIObject("Body/LeagueGames/LeagueGamesLabel") as IXUILabel;
        if (this.m_LeagueGamesLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/LeagueGames/LeagueGamesLabel is null!");
            this.m_LeagueGamesLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_ArenaGamesLabel = this.GetUIObject("Body/ArenaGames/ArenaGamesLabel") as IXUILabel;
        if (this.m_ArenaGamesLabel == null)
        {
            Debuger.Log(LOGID.Old, "Body/ArenaGames/ArenaGamesLabel is null!");
            this.m_ArenaGamesLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
