/*
 * Arena entry screen. Init collects the four difficulty widgets into parallel arrays, and InitInfo
 * fills locks, checked state, costs and rewards from the Pvp_arena table. Picking a difficulty
 * selects it only if unlocked, then redraws. Play checks the connection and the entry fee, then
 * sets arena mode, clears arena and sync state, requests a match and shows the match dialog. Back
 * hides the screen and opens the main menu panel.
 */
#region using

using DG.Tweening;
using Client.DataModel;
using Elvizo;
using Common;
using pelvivel.sound;
using Service;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Client.GameMain;

#endregion using

namespace Client.UI
{
    /// <summary>
    /// 竞技模式开始UI
    /// </summary>
    public class DlgArenaMain :  UICommon.DlgBase<DlgArenaMain, DlgArenaMainBehaviour>
    {
        /// <summary>
        /// Parallel arrays ordered easy, normal, hard, elite; index i belongs to EArenaMode value i
        /// + 1, so this order must match the enum.
        /// </summary>
        private UICommon.IXUICheckBox[] m_toggles;
        private UICommon.IXUILabel[] m_pays;
        private UICommon.IXUILabel[] m_rewards;
        private UICommon.IXUISprite[] m_locks;

        public override string fileName
        {
            get { return "DlgArenaMain"; }
        }

        public override void Init()
        {
            m_toggles = new[] { uiBehaviour.m_ToggleEasy, uiBehaviour.m_ToggleNormal, uiBehaviour.m_ToggleHard, uiBehaviour.m_ToggleElite };
            m_pays = new[] { uiBehaviour.m_LabelEasyPay, uiBehaviour.m_LabelNormalPay, uiBehaviour.m_LabelHardPay, uiBehaviour.m_LabelElitePay };
            m_rewards = new[] { uiBehaviour.m_LabelEasyReward, uiBehaviour.m_LabelNormalReward, uiBehaviour.m_LabelHardReward, uiBehaviour.m_LabelEliteReward };
            m_locks = new[] { uiBehaviour.m_EasyLock, uiBehaviour.m_NormalLock, uiBehaviour.m_HardLock, uiBehaviour.m_EliteLock };
        }

        /// <summary>
        /// Relies on Init having filled m_toggles before handlers are registered.
        /// </summary>
        public override void RegisterEvent()
        {
            base.RegisterEvent();
            foreach (UICommon.IXUICheckBox toggle in m_toggles)
            {
                toggle.RegisterOnCheckEventHandler(OnToggleCheck);
            }
            uiBehaviour.m_BtnPlay.RegisterClickEventHandler(OnButtonPlayClick);
            uiBehaviour.m_BtnBack.RegisterClickEventHandler(OnButtonBackClick);
        }

        protected override void OnShow()
        {
            base.OnShow();
            InitInfo();
        }

        // 各难度的入场费与奖励，选中难度的价格（首次免费）
        private void InitInfo()
        {
            for (int i = 0; i < m_toggles.Length; ++i)
            {
                // Index 0 maps to mode 1, and the table row is fetched by that mode's integer
                // value.
                ArenaGameData.EArenaMode mode = (ArenaGameData.EArenaMode)(i + 1);
                Game.DataPvp_arena data = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)mode);
                // The lock icon shows for each mode that is not yet unlocked.
                m_locks[i].SetVisible(!ArenaGameData.singleton.IsArenaModeUnlocked(mode));
                m_toggles[i].bChecked = mode == ArenaGameData.singleton.ArenaMode;
                // A mode with no table row keeps whatever its cost and reward labels showed
                // before.
                if (null != data)
                {
                    m_pays[i].SetText(data.CostValue.ToString());
                    m_rewards[i].SetText(data.Rewards.ToString());
                }
            }

            Game.DataPvp_arena selected = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)ArenaGameData.singleton.ArenaMode);
            if (null != selected)
            {
                // The very first arena entry shows a price of 0. The price icon is the item whose
                // type equals the selected mode's cost type.
                uiBehaviour.m_LabelPrice.SetText(SaveManager.Instance.FirstPVPArena ? "0" : selected.CostValue.ToString());
                Game.DataItem item = Game.DataItemManager.Instance.GetDataByItemType(selected.CostType);
                if (null != item)
                {
                    uiBehaviour.m_SpritePriceIcon.SetSprite(GameManager.singleton.LoadSprite(item.Icon));
                }
            }
        }

        private bool OnToggleCheck(UICommon.IXUICheckBox uiObject)
        {
            // A widget not in m_toggles gives index -1 and so mode 0. Choosing a locked mode does
            // not select it, but InitInfo still runs and re-checks the toggle of the current mode.
            ArenaGameData.EArenaMode mode = (ArenaGameData.EArenaMode)(System.Array.IndexOf(m_toggles, uiObject) + 1);
            if (uiObject.bChecked && mode != ArenaGameData.singleton.ArenaMode)
            {
                if (ArenaGameData.singleton.IsArenaModeUnlocked(mode))
                {
                    ArenaGameData.singleton.ArenaMode = mode;
                }
                InitInfo();
            }
            return true;
        }

        private bool OnButtonPlayClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayPositive();
            if (pelvivel.NetworkMgr.Instance.NetState != pelvivel.netState.Connected)
            {
                NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameManager.singleton.TryReconnect, "WeakNetwork");
                return true;
            }

            Game.DataPvp_arena data = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)ArenaGameData.singleton.ArenaMode);
            if (null != data && !SaveManager.Instance.FirstPVPArena)
            {
                // Compares coins when the cost type is COIN and diamonds for any other type. For
                // example, a cost of 200 with 150 coins opens DlgMoneyEmergency for the missing
                // 50. The check is skipped on the first entry or when the row is missing.
                int owned = data.CostType == (int)CURRENCYTYPE.COIN ? SaveManager.Instance.coins : SaveManager.Instance.diamonds;
                if (owned < data.CostValue)
                {
                    DlgMoneyEmergency.singleton.ShowUI(data.CostType, data.CostValue - owned);
                    return true;
                }
            }

            // The game mode is set and arena and sync state are cleared before SendMatch, which
            // reads CurrentGameMode.
            GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Arena;
            GameManager.singleton.LastPvpMode = EGameMode.eGameMode_Arena;
            ArenaGameData.singleton.Clear();
            PvpSyncManager.singleton.Clear();
            GameNetManager.singleton.SendMatch(GameManager.singleton.CurrentGameMode);
            DlgArenaMatch.singleton.SetVisible(true);
            return true;
        }

        private bool OnButtonBackClick(UICommon.IXUIObject uiObject)
        {
            // Hides this screen before opening the main menu panel.
            SetVisible(false);
            ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPanel("Main Menu Controller Panel", null);
            return true;
        }
    }
}
