/*
 * Runs the in-game arena HUD. OnShow reads the remaining time from ArenaGameData, starts a
 * repeating setTime timer that asks the server for the time left, chooses how many opponent bars
 * to show, and fills the labels once. Update redraws scores every frame and syncs dirty arena data
 * at most once per second. FixedUpdate, also throttled to one second, drives the clock, the
 * last-30-second countdown, the forced syncs of the last 5 seconds and the one-time finish at
 * zero. The returnMain delay timer and the play-stat subscription are armed while visible and torn
 * down in SetVisible(false).
 */
#region using

using Common;
using Game;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using pelvivel;
using Client.GameMain;
using Elvizo;
using UILib.Export;

#endregion using

namespace Client.UI
{
    public class DlgArenaIngame : UICommon.DlgBase <DlgArenaIngame, DlgArenaIngameBehaviour>
    {
        /// <summary>
        /// Latch set when remaining time first reaches zero, so FinishGame and the network-failure
        /// dialog run once per showing; OnShow clears it for the next round.
        /// </summary>
        private bool outOfTime = false;

        //是否已打开界面
        private bool isOpenning = true;

        /// <summary>
        /// Unscaled time of the last FixedUpdate pass that got past the one-second throttle;
        /// starting at 0, the first pass runs once Time.unscaledTime reaches 1.
        /// </summary>
        private float m_lastFixedUpdateTime;

        /// <summary>
        /// The 300-second default is overwritten in OnShow by ArenaGameData.RemainTime(); the value
        /// is only used there to draw the clock and to decide whether to hide the countdown label.
        /// </summary>
        private float m_gameTime = 300f;//本局游戏的设定时间

        /// <summary>
        /// Latch so GameController.updateCurRange runs once when remaining time drops to 1 second
        /// or less; cleared in OnShow.
        /// </summary>
        private bool isupdate = false;
        /// <summary>
        /// True while the opponent's current score is above the player's best progress, as tracked
        /// by RefreshProgress.
        /// </summary>
        private bool opponentFirst = false;//对方第一名

        /// <summary>
        /// Cached in OnShow and read by RefreshProgress outside real-fight mode; the lead checks
        /// call GetOpponentMember() afresh instead of using this field.
        /// </summary>
        private Elvizo.CombatMember opponentMember;

        public DlgArenaIngame()
        {
        }

        public override string fileName
        {
            get
            {
                return "DlgArenaIngame";
            }
        }

        public override uint Type
        {
            get
            {
                return 16u;
            }
        }

        /// <summary>
        /// Requests the remaining time once at setup; OnShow repeats the request on every showing,
        /// and the setTime timer repeats it after that.
        /// </summary>
        public override void Init()
        {
            AbsBehaviour<ServerField>.Instance.SendLeftTime();
        }

        /// <summary>
        /// Unscaled time of the last sync check in Update, which limits SynsDataToServer to one
        /// call per second.
        /// </summary>
        private float m_lastSendTime = 0f;
        /// <summary>
        /// Holds the result of the tutorial step check made in OnShow.
        /// </summary>
        private bool isInTutorial;

        protected override void OnShow()
        {
            base.OnShow();
            // Resets the per-round latches so the finish logic and updateCurRange can fire again
            // in a new round.
            outOfTime = false;
            isupdate = false;

            this.isOpenning = true;

            AbsBehaviour<ServerField>.Instance.SendLeftTime();

            // The timer is named so that SetVisible(false) can destroy it; its callback does
            // nothing while the dialog is hidden.
            TimerManager.Instance.AddRepeatTimer("setTime",5,()=>{ SetLeftTime();});

            // Seeds the clock from the live remaining time instead of the 300-second default.
            m_gameTime = Common.Singleton<ArenaGameData>.singleton.RemainTime();
            Common.Singleton<GameManager>.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, m_gameTime);
            // Above 30 seconds the center countdown is hidden; FixedUpdate shows it again once
            // time is at 30 or below.
            if (m_gameTime > 30)
            {
                if (uiBehaviour.m_Label_countDownTime.IsVisible())
                    uiBehaviour.m_Label_countDownTime.SetVisible(false);
            }
            // Cached once per showing for the non-real-fight opponent bar.
            opponentMember = Common.Singleton<ArenaGameData>.singleton.GetOpponentMember();



            // 刷新一次
            Update();
            // The preceding direct Update call fills labels and bars before the first frame. The
            // assignment inside this condition stores the tutorial check in isInTutorial and
            // branches on it: when the ShowPreScore step is due, it flags the in-game tutorial,
            // records the step as completed and fires a one-time UMeng event.
            if (isInTutorial = Common.Singleton<XTutorialManager>.singleton.CheckTutorialStep(EXTutorialStep.eTutorialStep_ShowPreScore))
            {
                Common.Singleton<GameManager>.singleton.IsIngameTutorial = isInTutorial;
                // 记录完成
                SaveManager.Instance.RegisterTutorialCompleted((uint)EXTutorialStep.eTutorialStep_ShowPreScore);

                Common.Singleton<GameManager>.singleton.ToggleUMengOnceEvent("tutorial_arena_stepIngame_show", true);
            }
            // The regular arena start event is counted only when the player is not re-entering a
            // PvP match.
            if (!GameController.Instance.IsPvpReEnter)
            {
                Common.Singleton<GameManager>.singleton.ToggleUMengEvent("regular_arena_startGame");
            }

            //相对模式进度
            if (Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                // In real-fight mode there is one opponent bar per other user, up to three. With 0
                // or 1 other users only the first bar shows, with 2 users the first two show, and
                // with 3 all three show. Any other count matches no branch and leaves the bars as
                // they were.
                if(GameController.Instance.otherUser.Count == 0)
                {
                    uiBehaviour.m_ProgressOpponent.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent1.SetVisible(false);
                    uiBehaviour.m_ProgressOpponent2.SetVisible(false);
                }

                if (GameController.Instance.otherUser.Count == 1)
                {
                    uiBehaviour.m_ProgressOpponent.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent1.SetVisible(false);
                    uiBehaviour.m_ProgressOpponent2.SetVisible(false);
                }

                if(GameController.Instance.otherUser.Count == 2)
                {
                    uiBehaviour.m_ProgressOpponent.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent1.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent2.SetVisible(false);
                }

                if (GameController.Instance.otherUser.Count == 3)
                {
                    uiBehaviour.m_ProgressOpponent.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent1.SetVisible(true);
                    uiBehaviour.m_ProgressOpponent2.SetVisible(true);
                }
            }
            else
            {
                // Outside real-fight mode there is a single opponent, whose bar RefreshProgress
                // fills from opponentMember.
                uiBehaviour.m_ProgressOpponent.SetVisible(true);
                uiBehaviour.m_ProgressOpponent1.SetVisible(false);
                uiBehaviour.m_ProgressOpponent2.SetVisible(false);
            }

            // Checked right away so that a dialog shown after time has already run out still arms
            // the return-to-main timer.
            ScheduleReturnToMainWhenTimeUp();
        }

        //刷新倒计时
        public void SetLeftTime()
        {
            // The setTime timer may fire while the dialog is hidden; this check skips the server
            // request in that case.
            if(IsVisible())
                AbsBehaviour<ServerField>.Instance.SendLeftTime();
        }


        /// <summary>
        /// On show, RefreshProgress is subscribed to play-stat changes. On hide, the setTime and
        /// returnMain timers are destroyed and the handler is removed. The early return skips all
        /// of this cleanup when GameController.Instance is already null.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                GameController.Instance.playStatsController.onPlayStatsChanged += RefreshProgress;
            }
            else
            {
                if (GameController.Instance == null)
                {
                    return;
                }
                TimerManager.Instance.DestroyTimer("setTime");
                TimerManager.Instance.DestroyTimer("returnMain");

                GameController.Instance.playStatsController.onPlayStatsChanged -= RefreshProgress;
            }
        }

        /// <summary>
        /// RefreshProgress runs every frame, while the server sync is throttled by unscaled time.
        /// For example, calls at 10.2 and 10.9 after a sync at 10.0 return early; a call at 11.2
        /// syncs and moves m_lastSendTime to 11.2.
        /// </summary>
        public override void Update()
        {
            base.Update();
            this.RefreshProgress();
            if (Time.unscaledTime - m_lastSendTime < 1.0f)
            {
                return;
            }
            m_lastSendTime = Time.unscaledTime;
            SynsDataToServer();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Runs before the throttle on every call, so the returnMain timer is armed or
            // cancelled with no one-second lag.
            ScheduleReturnToMainWhenTimeUp();

            if (Time.unscaledTime - m_lastFixedUpdateTime < 1.0f)//1秒
            {
                return;
            }
            m_lastFixedUpdateTime = Time.unscaledTime;

            // Everything below runs at most once per second and only while the dialog is visible.
            if (!IsVisible())
            {
                return;
            }

            Common.Singleton<GameManager>.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, Common.Singleton<ArenaGameData>.singleton.RemainTime());
            // In the last 30 seconds the center label shows the remaining time rounded up, so 4.2
            // s shows 5 and keeps the label visible. Values above -1 and up to 0 round to 0, which
            // hides the label; the text is set in either case.
            if (Common.Singleton<ArenaGameData>.singleton.RemainTime() <= 30)
            {
                if(Mathf.CeilToInt(Common.Singleton<ArenaGameData>.singleton.RemainTime()) > 0)
                {
                    if (!uiBehaviour.m_Label_countDownTime.IsVisible())
                        uiBehaviour.m_Label_countDownTime.SetVisible(true);
                }
                else if(Mathf.CeilToInt(Common.Singleton<ArenaGameData>.singleton.RemainTime()) == 0)
                {
                    if(uiBehaviour.m_Label_countDownTime.IsVisible())
                        uiBehaviour.m_Label_countDownTime.SetVisible(false);
                }
                uiBehaviour.m_Label_countDownTime.SetText(Mathf.CeilToInt(Common.Singleton<ArenaGameData>.singleton.RemainTime()).ToString());
            }

            //倒计时最后5语句，开始每间隔1秒同步
            if (Common.Singleton<ArenaGameData>.singleton.RemainTime() < 5)
            {
                //同步
                Common.Singleton<GameManager>.singleton.SendDataSyns();

                // Below 5 seconds every throttled pass also sends a data sync, and it asks
                // GameNetManager to reconnect whenever the state is not Connected.
                if ( NetworkMgr.Instance.NetState != netState.Connected)
                {
                    Common.Singleton<GameNetManager>.singleton.ConnectToServer(false);
                }

                //倒计时等于0之后直接结束
                if (Common.Singleton<ArenaGameData>.singleton.RemainTime() <= 0)
                {
                    // This block is reached every second after time runs out, so the outOfTime
                    // latch keeps FinishGame and the failure dialog to a single run.
                    if (outOfTime == false)
                    {
                        outOfTime = true;
                        if (GameController.Instance != null)
                        {
                            GameController.Instance.FinishGame();
                        }

                        // If the link is down when the round ends, an OK dialog appears whose
                        // callback calls TryReconnect.
                        if (NetworkMgr.Instance.NetState != netState.Connected)
                        {
                            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () =>
                            {
                                Common.Singleton<GameManager>.singleton.TryReconnect();
                            }, "WeakNetwork");
                        }
                    }
                }


                // Guarded by isupdate so updateCurRange runs once per round. If the first pass
                // here already has time at or below 0, FinishGame has run before it in that same
                // pass.
                if (Common.Singleton<ArenaGameData>.singleton.RemainTime() <= 1.0f)
                {
                     if (isupdate == false)
                    {
                        isupdate = true;
                        GameController.Instance.updateCurRange();
                        
                    }


                }

            }


            //检查网络连接
            if (NetworkMgr.Instance.NetState != netState.Connected)
            {
                // The network error icon follows the connection state, refreshed once per second.
                uiBehaviour.m_NetworkErr.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_NetworkErr.SetVisible(false);

            }
        }

        /// <summary>
        /// While visible, arms the named returnMain delay timer (8) when time is at or below zero
        /// and destroys it otherwise. A remaining time that rises above zero again therefore
        /// cancels a pending return. Hidden dialogs leave the timer untouched.
        /// </summary>
        private void ScheduleReturnToMainWhenTimeUp()
        {
            if (IsVisible())
            {
                if (Common.Singleton<ArenaGameData>.singleton.RemainTime() <= 0)
                {
                    TimerManager.Instance.AddDelayTimer("returnMain", 8, () => { ReturnToMainMenu(); });
                }
                else
                {
                    TimerManager.Instance.DestroyTimer("returnMain");
                }
            }
        }

        /// <summary>
        /// Reached through the returnMain timer; plays the neutral sound and hands the return to
        /// GameController.
        /// </summary>
        public void ReturnToMainMenu()
        {
            Debuger.Log(LOGID.GoToMain, "回到主界面");
            AudioManager.singleton.PlayNetural();
            GameController.Instance.DelayedReturnToMainMenu();

        }

        public override void Reset()
        {
            
        }

        public override void RegisterEvent()
        {
            
        }

        /// <summary>
        /// Progress values are shown as whole numbers and scaled by 1/100 for bar fill, so a best
        /// progress of 45 fills ProgressSelf to 0.45. CurrentProgress shows the current run, and
        /// the record label and ProgressSelf show the best.
        /// </summary>
        private void RefreshProgress()
        {
            uiBehaviour.m_LabelScore.SetText( Common.Singleton<ArenaGameData>.singleton.CurrentProgress.ToString());
            uiBehaviour.m_LabelRecord.SetText( Common.Singleton<ArenaGameData>.singleton.BestProgress.ToString());
            uiBehaviour.m_CurrentProgress.Value = (float )Common.Singleton<ArenaGameData>.singleton.CurrentProgress / 100.0f;
            uiBehaviour.m_ProgressSelf.Value = (float)Common.Singleton<ArenaGameData>.singleton.BestProgress / 100.0f;
            uiBehaviour.m_LabelSelfProgress.SetText( Common.Singleton<ArenaGameData>.singleton.BestProgress.ToString());
          

            //修改进度条
            if (Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                // Real-fight opponents come from ServerField.farthestDistance1 to 3, one per bar,
                // with the same 1/100 scaling.
                uiBehaviour.m_ProgressOpponent.Value = (float)ServerField.farthestDistance1 / 100.0f;
                uiBehaviour.m_LabelOpponentProgress.SetText(ServerField.farthestDistance1.ToString());
                uiBehaviour.m_ProgressOpponent1.Value = (float)ServerField.farthestDistance2 / 100.0f;
                uiBehaviour.m_LabelOpponentProgress1.SetText(ServerField.farthestDistance2.ToString());
                uiBehaviour.m_ProgressOpponent2.Value = (float)ServerField.farthestDistance3 / 100.0f;
                uiBehaviour.m_LabelOpponentProgress2.SetText(ServerField.farthestDistance3.ToString());
            }
            else
            {
                // The single opponent bar uses the cached member's CurScore.
                uiBehaviour.m_ProgressOpponent.Value = (float)opponentMember.CurScore / 100.0f;
                uiBehaviour.m_LabelOpponentProgress.SetText(opponentMember.CurScore.ToString());
            }
            // opponentFirst becomes true when the opponent's score exceeds the player's best. It
            // becomes false again once the best exceeds the opponent's score. Equal scores change
            // neither state.
            if (Common.Singleton<ArenaGameData>.singleton.GetOpponentMember().CurScore > Common.Singleton<ArenaGameData>.singleton.BestProgress
                && opponentFirst == false)
            {
                //对面第一位
                opponentFirst = true;
                this.isOpenning = false;

            }

            if (Common.Singleton<ArenaGameData>.singleton.BestProgress > Common.Singleton<ArenaGameData>.singleton.GetOpponentMember().CurScore && opponentFirst && opponentFirst == true)
            {
                opponentFirst = false;
                this.isOpenning = false;
            }
            this.isOpenning = false;
        }

      
       

        private void OnAnimFinished()
        {
            if (Common.Singleton<ArenaGameData>.singleton.GetOpponentMember().CurScore > Common.Singleton<ArenaGameData>.singleton.BestProgress && opponentFirst == false)
            {
                opponentFirst = true;
            }

        }

        /// <summary>
        /// Looks up the item by id and loads its Icon sprite into the widget; an unknown id leaves
        /// the widget unchanged.
        /// </summary>
        private void InitHeadIcon(UICommon.IXUISprite xuiSprite, int id)
        {


            DataItem item = DataItemManager.Instance.GetDataByItemId(id);
            if (item != null)
            {
                Sprite sprite = Common.Singleton<GameManager>.singleton.LoadSprite(item.Icon);
                xuiSprite.SetSprite(sprite);
            }
        }

        private void InitTeamColor()
        {
        }

        /// <summary>
        /// Syncs only when ArenaGameData is marked Dirty. The flag is cleared before sending, so
        /// any change made afterwards marks it again for the next one-second pass.
        /// </summary>
        private void SynsDataToServer()
        {
            if (Common.Singleton<ArenaGameData>.singleton.Dirty)
            {
                Common.Singleton<ArenaGameData>.singleton.Dirty = false;

                // 同步
                Common.Singleton<GameManager>.singleton.SendDataSyns();
                return;
            }
        }


    }
}
