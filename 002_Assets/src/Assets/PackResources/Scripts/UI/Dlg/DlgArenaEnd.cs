/*
 * Shows the arena result dialog. OnShow reads the self and opponent members from ArenaGameData,
 * picks the winner by clamped score and then by Position, and switches the win or lose visuals and
 * the animator flag. It puts the winner on the left panel and the loser on the right, and spawns a
 * ball prefab under each side's character sprite. The spawned objects are kept in two fields, so
 * they can be destroyed when a side is refilled or when Next is pressed. Share hides both buttons
 * until DlgShare calls back OnShareEnd.
 */
using UnityEngine;
using Client.UI.Behaviour;
using Client.GameMain;

namespace Client.UI
{
    public class DlgArenaEnd : UICommon.DlgBase<DlgArenaEnd, DlgArenaEndBehaviour>
    {
        /// <summary>
        /// Ball instance spawned under the winner sprite by ShowCurUsedCharacter; destroyed and
        /// cleared by OnButtonNextClick.
        /// </summary>
        private GameObject m_winnerCharacter;

        private GameObject m_loserCharacter;
        
        private Animator m_anim;
        
        /// <summary>
        /// Used as the Animator bool parameter and also as the key of the event dictionary built in
        /// OnShow.
        /// </summary>
        private const string IS_SELF_WIN = "IsSelfWin";

        public override string fileName
        {
            get { return "DlgArenaEnd"; }
        }

        public override void Init()
        {
        	// The Animator may be missing, so OnShow checks it for null before setting the win
        	// flag.
        	m_anim = uiBehaviour.m_Center.CachedTransform.GetComponent<Animator>();

            // With shareOpen 1 the share button is visible only for one channel ID. With 0 it is
            // always visible. Any other value leaves its visibility as the prefab set it.
            if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 1) 
            {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if (msyandroidCallback.channelID == "gamegsappch009") 
                {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 0) 
            {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            uiBehaviour.m_LabelTitle.SetText(GameManager.singleton.GetUniformString("title_arena_end"));
            uiBehaviour.m_LabelLeftCompleteTitle.SetText(GameManager.singleton.GetUniformString("text_arena_end_completed"));
            uiBehaviour.m_LabelRewardTitle.SetText(GameManager.singleton.GetUniformString("text_arena_end_reward"));
            uiBehaviour.m_LabelRightCompleteTitle.SetText(GameManager.singleton.GetUniformString("text_arena_end_completed"));
			uiBehaviour.m_LabelWin.SetText(Client.GameMain.GameManager.singleton.GetUniformString("text_arena_end_you_win"));
			uiBehaviour.m_LabelLose.SetText(Client.GameMain.GameManager.singleton.GetUniformString("text_arena_end_you_lose"));
            
            // If either member is null, only the title labels above are set and no win or lose
            // state, panel or event is updated.
            Elvizo.CombatMember selfMember = GameMain.ArenaGameData.singleton.GetSelfMember();
            Elvizo.CombatMember opponentMember = GameMain.ArenaGameData.singleton.GetOpponentMember();

            if (null != selfMember && null != opponentMember)
            {
                int battleType = 0;
                // Scores are clamped before comparing. For example, 130 becomes 100 and -5 becomes
                // 0, so 130 against 100 counts as a tie.
                int selfScore = Mathf.Clamp((int)selfMember.CurScore, 0, 100);
                int opponentScore = Mathf.Clamp((int)opponentMember.CurScore, 0, 100);

                bool isSelfWin = false;
                // 分数
                if (selfScore > opponentScore)
                {
                    isSelfWin = true;
                }
                else if (selfScore == opponentScore)
                {
                    // 排名
                    if (selfMember.Position < opponentMember.Position)
                    {
                        isSelfWin = true;
                    }
                }

                if (isSelfWin)
                {
                	AudioManager.singleton.PlayArenaGameWin();
                	if (null != m_anim) { m_anim.SetBool(IS_SELF_WIN, true); } 

                    uiBehaviour.m_SpriteWinEff.SetVisible(true);
                    uiBehaviour.m_SpriteLoseEff.SetVisible(false);
                    uiBehaviour.m_SpriteArenaBG.SetVisible(true);
                    uiBehaviour.m_SpriteArenaGrayBG.SetVisible(false);
                    uiBehaviour.m_SpriteArenaCenterBG.SetVisible(true);
                    uiBehaviour.m_SpriteArenaCenterGrayBG.SetVisible(false);
                    uiBehaviour.m_Title_win.SetVisible(true);
                    uiBehaviour.m_Title_lose.SetVisible(false);
                    uiBehaviour.m_DecorationWin.SetVisible(true);
                    uiBehaviour.m_DecorationLose.SetVisible(false);

                    RefreshWinnerInfo(selfMember);
                    RefreshLoserInfo(opponentMember);

                    // battleType is 0 for a win and 1 for a loss. It is reported as a string under
                    // the IS_SELF_WIN key.
                    battleType = 0;
                }
                else
                {
                	AudioManager.singleton.PlayArenaGameLose();
                	if (null != m_anim) { m_anim.SetBool(IS_SELF_WIN, false); } 

                    uiBehaviour.m_SpriteWinEff.SetVisible(false);
                    uiBehaviour.m_SpriteLoseEff.SetVisible(true);
                    uiBehaviour.m_SpriteArenaBG.SetVisible(false);
                    uiBehaviour.m_SpriteArenaGrayBG.SetVisible(true);
                    uiBehaviour.m_SpriteArenaCenterBG.SetVisible(false);
                    uiBehaviour.m_SpriteArenaCenterGrayBG.SetVisible(true);
                    uiBehaviour.m_Title_win.SetVisible(false);
                    uiBehaviour.m_Title_lose.SetVisible(true);
                    uiBehaviour.m_DecorationWin.SetVisible(false);
                    uiBehaviour.m_DecorationLose.SetVisible(true);

                    RefreshWinnerInfo(opponentMember);
                    RefreshLoserInfo(selfMember);

                    battleType = 1;
                }

                var dict = new System.Collections.Generic.Dictionary<string, string>();

                dict[IS_SELF_WIN] = battleType.ToString();
                // The one-time event is sent only while this stat is not saved, but the regular
                // game-end event below is sent on every result.
                if (!SaveManager.Instance.IsStatsSaved("tutorial_arena_firstEnd")) {
                    global::Common.Singleton<GameManager>.singleton.ToggleUMengOnceEvent("tutorial_arena_firstEnd", dict, true);
                }
                global::Common.Singleton<GameManager>.singleton.ToggleUMengEvent("regular_arena_gameEnd", dict, false);
            }
        }


        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_BtnShare.RegisterClickEventHandler(OnButtonShareClick);
        }

        private bool OnButtonNextClick(UICommon.IXUIObject uiObject)
        {
            // The spawned balls are children of the dialog's sprites. Destroying them here stops a
            // later show from finding stale instances in the fields.
            if (null != m_winnerCharacter)
            {
                Object.Destroy(m_winnerCharacter);
                m_winnerCharacter = null;
            }

            if (null != m_loserCharacter)
            {
                Object.Destroy(m_loserCharacter);
                m_loserCharacter = null;
            }

            AudioManager.singleton.PlayNetural();
            SetVisible(false);
            // Order: instances are destroyed and the dialog hidden before the main-menu return is
            // scheduled.
            GameController.Instance.DelayedReturnToMainMenu();

            return true;
        }

        private bool OnButtonShareClick(UICommon.IXUIObject uiObject)
        {
            // Both buttons stay hidden while the share dialog is open. OnShareEnd is passed to
            // DlgShare and makes them visible again.
            uiBehaviour.m_BtnNext.SetVisible(false);
            uiBehaviour.m_BtnShare.SetVisible(false);

            AudioManager.singleton.PlayNetural();
            DlgShare.singleton.Show(SharedGameFunction.arenaGame, OnShareEnd, null);

            return true;
        }

        /// <summary>
        /// Fills the left panel. Only this method sets the reward label and icon, so the reward
        /// area always reflects the winner's side.
        /// </summary>
        private void RefreshWinnerInfo(Elvizo.CombatMember member)
        {
            int score = Mathf.Clamp((int)member.CurScore, 0, 100);
            uiBehaviour.m_LabelLeftComplete.SetText(score.ToString() + "%");



            // The reward row is chosen by the current ArenaMode, not by the member. Its CostType
            // is looked up as an item type to find the icon.
            Game.DataPvp_arena dataReward = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)GameMain.ArenaGameData.singleton.ArenaMode);
            if (null != dataReward)
            {
                uiBehaviour.m_LabelReward.SetText(dataReward.Rewards.ToString());

                Game.DataItem dataRewardItem = Game.DataItemManager.Instance.GetDataByItemType(dataReward.CostType);
                if (null != dataRewardItem)
                {
                    Sprite sprite = GameManager.singleton.LoadSprite(dataRewardItem.Icon);
                    uiBehaviour.m_SpriteRewardIcon.SetSprite(sprite);
                }
            }

            Game.DataItem dataHeadIcon = Game.DataItemManager.Instance.GetDataByItemId((int)member.Avatar);
            if (null != dataHeadIcon)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataHeadIcon.Icon);
                uiBehaviour.m_SpriteLeftHeadIcon.SetSprite(sprite);
            }


            // If the member's flag item is missing, item 21029 is used instead. A missing sprite
            // is logged only on the first path; the fallback just skips it.
            Game.DataItem dataFlagIcon = Game.DataItemManager.Instance.GetDataByItemId((int)member.Flag);
            if (null != dataFlagIcon)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataFlagIcon.Icon);
                if (null != sprite)
                {
                    uiBehaviour.m_SpriteLeftFlagIcon.SetSprite(sprite);
                }
                else
                {
                	Logger.LogError("Can't load flag  " + dataFlagIcon.Icon);
                }
            }
            else
            {
            	dataFlagIcon = Game.DataItemManager.Instance.GetDataByItemId(21029);
            	if(dataFlagIcon != null)
            	{
            		Sprite sprite = GameManager.singleton.LoadSprite(dataFlagIcon.Icon);
	                if (null != sprite)
	                {
	                    uiBehaviour.m_SpriteLeftFlagIcon.SetSprite(sprite);
	                }
            	}
            }

            uiBehaviour.m_LabelLeftName.SetText(member.Name);



            Game.DataPvp_rank dataRank = Game.DataPvp_rankManager.Instance.GetDataByRankId((int)member.Rank);
            if (null != dataRank)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataRank.Icon);
                uiBehaviour.m_SpriteLeftBadgeIcon.SetSprite(sprite);
            }
            
            // Spawns the winner's ball under m_SpriteWinnerCharacter and stores it in
            // m_winnerCharacter.
            ShowCurUsedCharacter(true, member.RoleId, uiBehaviour.m_SpriteWinnerCharacter);
            // The flag sprite is assigned above but the icon is hidden here, so the left panel
            // never shows it.
            uiBehaviour.m_SpriteLeftFlagIcon.SetVisible(false);
        }

        /// <summary>
        /// Mirror of RefreshWinnerInfo for the right panel, without the reward fields. The ball
        /// goes to m_loserCharacter.
        /// </summary>
        private void RefreshLoserInfo(Elvizo.CombatMember member)
        {
            int score = Mathf.Clamp((int)member.CurScore, 0, 100);
            uiBehaviour.m_LabelRightComplete.SetText(score.ToString() + "%");

            Game.DataItem dataHeadIcon = Game.DataItemManager.Instance.GetDataByItemId((int)member.Avatar);
            if (null != dataHeadIcon)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataHeadIcon.Icon);
                uiBehaviour.m_SpriteRightHeadIcon.SetSprite(sprite);
            }


            Game.DataItem dataFlagIcon = Game.DataItemManager.Instance.GetDataByItemId((int)member.Flag);
            if (null != dataFlagIcon)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataFlagIcon.Icon);
                if (null != sprite)
                {
                    uiBehaviour.m_SpriteRightFlagIcon.SetSprite(sprite);
                }
                else
                {
                	Logger.LogError("Can't load flag  " + dataFlagIcon.Icon);
                }
            }
            else
            {
            	dataFlagIcon = Game.DataItemManager.Instance.GetDataByItemId(21029);
            	if(dataFlagIcon != null)
            	{
            		Sprite sprite = GameManager.singleton.LoadSprite(dataFlagIcon.Icon);
	                if (null != sprite)
	                {
	                    uiBehaviour.m_SpriteRightFlagIcon.SetSprite(sprite);
	                }
            	}
            }

            uiBehaviour.m_LabelRightName.SetText(member.Name);


            Game.DataPvp_rank dataRank = Game.DataPvp_rankManager.Instance.GetDataByRankId((int)member.Rank);
            if (null != dataRank)
            {
                Sprite sprite = GameManager.singleton.LoadSprite(dataRank.Icon);
                uiBehaviour.m_SpriteRightBadgeIcon.SetSprite(sprite);
            }
            
            Logger.Log("roleid " + member.RoleId);
            ShowCurUsedCharacter(false, member.RoleId, uiBehaviour.m_SpriteLoserCharacter);
            // As on the left panel, the right flag icon is hidden after its sprite is set.
            uiBehaviour.m_SpriteRightFlagIcon.SetVisible(false);
        }

        /// <summary>
        /// Finds the character by role ID and spawns its ball prefab under the given sprite's
        /// transform. If no character data is found, nothing changes and any previous instance for
        /// that side stays.
        /// </summary>
        private void ShowCurUsedCharacter(bool isWinner, uint RoleId, UICommon.IXUISprite curCharacter)
        {
            Game.DataCharacter dataCharacter = Game.DataCharacterManager.Instance.GetDataByRoleId((int)RoleId);
            if (dataCharacter != null)
            {
                // The isWinner flag selects which field's previous instance is destroyed and which
                // field receives the new one.
                GameObject character = isWinner ? m_winnerCharacter : m_loserCharacter;

                if (null != character)
                {
                    Object.Destroy(character);
                    character = null;
                }

                // load ball prefab
                var ballPrefab = PrefabDatabase.Instance.GetBallPrefab(dataCharacter.CharacterId);
                if (ballPrefab == null)
                {
                    Logger.LogError("Something wrong with the ball id " + dataCharacter.CharacterId);
                    // Returns without spawning, so this side shows no character. The old instance
                    // was already destroyed above.
                    return;
                }
                // create ball prefab
                character = Object.Instantiate(ballPrefab.gameObject, curCharacter.CachedTransform) as GameObject;
                character.transform.localScale = Vector3.one;
                // Vector3.back * 10 places the ball at local (0, 0, -10) relative to the sprite,
                // at unit scale.
                character.transform.localPosition = Vector3.back * 10;

                DG.Tweening.Tweener t = null;
                // The lambda moves the new ball and its children to the XUI layer after a 0.2
                // second delay.
                global::Common.Singleton<GameManager>.singleton.AnimDelayCall(out t, () => 
                {UILib.XUITool.SetLayer(character, LayerMask.NameToLayer("XUI"));}, 0.2f);
                if (isWinner)
                {
                    m_winnerCharacter = character;
                }
                else
                {
                    m_loserCharacter = character;
                }
            }
        }

        /// <summary>
        /// Callback passed to DlgShare.Show; restores the two buttons hidden by OnButtonShareClick.
        /// </summary>
        private void OnShareEnd()
        {
            uiBehaviour.m_BtnNext.SetVisible(true);
            uiBehaviour.m_BtnShare.SetVisible(true);
        }
    }
}
