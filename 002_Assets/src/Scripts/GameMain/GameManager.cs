/*
 * Keeps the current game mode and sends ball, revive, segment and network events to the relay or
 * arena data for that mode. It also bundles shared helpers: a progress-bar tween driven from
 * Update, timers that ignore time scale, sprite loading, localized text lookup, analytics events
 * that can be counted or sent once, time and layout maths, and Game Center login. GameStateManager
 * builds one object per game state up front and swaps between them: it calls OnLeave on the old
 * state, then OnEnter on the new one, and passes Update to whichever is current. The update state
 * hands control to the init state, either at once or when the update check calls back.
 */
using Client.Common;
using Client.UI;
using Client.UI.UICommon;
using Config;
using DG.Tweening;
using Game;
using Elvizo;
using System;
using UnityEngine;
using pelvivel;
using XPlugin;
namespace Client.GameMain
{
    /// <summary>
    /// Singleton reached through GameManager.Instance. Most mode-dependent methods branch on
    /// m_gameMode, with Arena and RealFight sharing the arena data path.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        /// <summary>
        /// Counts results shown since the last ad slot. The ShowResultTimes setter keeps it in the
        /// range 0 to 2.
        /// </summary>
        private int showResultTimes;
        private const int MaxShowResultTimes = 3;

        public int ShowResultTimes
        {
            get { return showResultTimes; }
            set
            {
                // Any multiple of MaxShowResultTimes wraps to zero, so setting 3 stores 0 and
                // setting 2 stores 2.
                if (value % MaxShowResultTimes == 0)
                {
                    showResultTimes = 0;
                }
                else
                {
                    showResultTimes = value;
                }
            }
        }

        /// <summary>
        /// Returns true on every third counted call: the counter goes 0→1 (false), 1→2 (false),
        /// then 2→3, which wraps to 0 (true). While no-ads is bought it returns false early and the
        /// counter does not move.
        /// </summary>
        public bool NeedShowAdNow()
        {
            if (SaveManager.Instance.HasBroughtNoAds())
            {
                return false;
            }
            ShowResultTimes += 1;
            return showResultTimes == 0;
        }
        /// <summary>
        /// Starts as Arena. Every mode check in this class reads this field, so set it before
        /// calling the mode-routed methods.
        /// </summary>
        private EGameMode m_gameMode = EGameMode.eGameMode_Arena;

        public EGameMode CurrentGameMode
        {
            get
            {
                return m_gameMode;
            }
            set
            {
                m_gameMode = value;
            }
        }
        /// <summary>
        /// OnPvpGameEnd reads this together with the current mode, so a finished PvP mode still
        /// matches after CurrentGameMode has changed.
        /// </summary>
        public EGameMode LastPvpMode { get; set; }

        public bool IsIngameTutorial { get; set; }

        /// <summary>
        /// RefreshGameTime and RefreshCount both overwrite this with their last rounded-up value.
        /// </summary>
        int m_gameTime;

        /// <summary>
        /// The animation fields are written together by AnimProgressUI and read each frame by
        /// AnimRefreshProgress while m_isPlayingAnim is true. Only one progress bar is driven at a
        /// time, and a new call replaces the target and callback of the one in flight.
        /// </summary>
        float m_animDuration = 2.0f;
        float m_animEndValue = 1.0f;

        IXUIProgress m_curAnimProgress;

        bool m_isPlayingAnim;
        float m_animStartTime;
        float m_animStartValue;
        Action m_onAnimFinished;

        bool isGameCenterLogined = false;

        bool m_bIsGameCenterCallBacked = false;
        /// <summary>
        /// Sends the app-open analytics event.
        /// </summary>
        public void Init()
        {
            ToggleUMengEvent("regular_openApp");
        }

        /// <summary>
        /// The progress animation only moves if the owner calls this every frame.
        /// </summary>
        public void Update()
        {
            if (m_isPlayingAnim)
            {
                AnimRefreshProgress();
            }
        }

        /// <summary>
        /// Takes the start value from the progress bar at the moment of the call and stamps the
        /// start with unscaled time, so the animation keeps running when Time.timeScale is 0.
        /// Example: Value 0.2, destValue 1, duration 2 gives 0.6 after one second.
        /// </summary>
        public void AnimProgressUI(IXUIProgress progress, float duration, float destValue, Action onFinished = null)
        {
            // related data
            m_curAnimProgress = progress;
            m_animDuration = duration;
            m_animStartTime = Time.unscaledTime;
            m_animStartValue = progress.Value;
            m_animEndValue = destValue;
            m_onAnimFinished = onFinished;
            m_isPlayingAnim = true;
        }

        /// <summary>
        /// Makes a throwaway GameObject whose scale tween serves only as a timer. SetUpdate(true)
        /// makes it ignore time scale, and DontDestroyOnLoad keeps it alive across scene loads.
        /// When the tween completes it destroys the object and then runs onFinished. The returned
        /// object and tweener let the caller manage the timer before it ends.
        /// </summary>
        public UnityEngine.GameObject AnimDelayCall(out Tweener tweener, System.Action onFinished = null, float delay = 0.5f)
        {
            GameObject go = new GameObject("temp");
            GameObject.DontDestroyOnLoad(go);
            tweener = go.transform.DOScale(Vector3.zero, delay);
            tweener.SetUpdate(true);
            tweener.SetEase(Ease.Linear);
            tweener.onComplete = () =>
            {
                GameObject.Destroy(go);
                if (onFinished != null)
                    onFinished();
            };
            return go;
        }

        /// <summary>
        /// InverseLerp turns elapsed unscaled time into a fraction clamped to 0..1. Example: start
        /// 10.0 s, duration 2, now 11.0 s gives 0.5, so Value sits halfway between start and end.
        /// </summary>
        void AnimRefreshProgress()
        {
            float keyVal = Time.unscaledTime;

            float time = Mathf.InverseLerp(m_animStartTime, m_animStartTime + m_animDuration, keyVal);

            m_curAnimProgress.Value = Mathf.Lerp(m_animStartValue, m_animEndValue, time);

            // Once the clamped fraction reaches 1, the exact end value is written so no Lerp
            // rounding is left. The callback then runs before the flag clears.
            if (Mathf.Abs(time - 1.0f) < Mathf.Epsilon)
            {
                m_curAnimProgress.Value = m_animEndValue;

                if (m_onAnimFinished != null)
                {
                    m_onAnimFinished.Invoke();
                }
                m_isPlayingAnim = false;
            }
        }

        /// <summary>
        /// Relay, Arena and RealFight count as PvP. Every other mode returns false.
        /// </summary>
        public bool IsPVPMode()
        {
            return m_gameMode == EGameMode.eGameMode_Relay || m_gameMode == EGameMode.eGameMode_Arena || m_gameMode == EGameMode.eGameMode_RealFight;
        }

        public bool IsCurrentGameMode(EGameMode modeToCheck)
        {
            return modeToCheck == m_gameMode;
        }

        /// <summary>
        /// Shows seconds as MM:SS, rounding up, so 59.2 becomes 60 and shows "01:00". Minutes are
        /// not wrapped at 60: 3700 s shows "61:40". A negative time returns early and leaves the
        /// label as it was.
        /// </summary>
        public void RefreshGameTime(IXUILabel label, float gameTime)
        {
            if (gameTime < 0.0f)
                return;

            m_gameTime = Mathf.CeilToInt(gameTime);
            {
                string content = (m_gameTime / 60).ToString("D2") + ":" + (m_gameTime % 60).ToString("D2");
                label.SetText(content);
            }
        }

        /// <summary>
        /// Shows the rounded-up whole seconds, so 2.1 becomes "3". A negative time leaves the label
        /// as it was.
        /// </summary>
        public void RefreshCount(IXUILabel label, float gameTime)
        {
            if (gameTime < 0.0f)
                return;

            m_gameTime = Mathf.CeilToInt(gameTime);
            {
                label.SetText(m_gameTime.ToString());
            }
        }

        /// <summary>
        /// Loads the sprite from Resources and returns a copy made by Instantiate. Any exception
        /// from the load or the copy is logged, and a null result is logged again with the path
        /// before null is returned.
        /// </summary>
        public Sprite LoadSprite(string spritePath)
        {
            Sprite sprite = null;
            try
            {
                sprite = GameObject.Instantiate<Sprite>(Resources.Load<Sprite>(spritePath));
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            if (sprite == null)
            {
                Debuger.LogError(LOGID.Old, "Sprite is null !!!!!!!!!!" + spritePath);
            }
            return sprite;
        }
        /// <summary>
        /// Loads every sprite in the packed asset and copies the one whose name matches. If several
        /// match, the last one wins. If none match it returns null without logging.
        /// </summary>
        public Sprite LoadSprite(string packedSpritePath, string spriteName)
        {
            Sprite sprite = null;
            Sprite[] sprits = Resources.LoadAll<Sprite>(packedSpritePath);
            for (int k = 0; k < sprits.Length; ++k)
            {
                if (sprits[k].name.Equals(spriteName))
                {
                    sprite = GameObject.Instantiate<Sprite>(sprits[k]);
                }
            }
            return sprite;
        }
        /// <summary>
        /// Follows spell id → effect id → icon name. Returns an empty string if either table lookup
        /// misses.
        /// </summary>
        public string GetSkillIconString(int skillId)
        {
            DataSpell spell = DataSpellManager.Instance.GetDataBySpellId(skillId);
            if (spell != null)
            {
                DataSpell_effect effect = DataSpell_effectManager.Instance.GetDataByEffectId(spell.EffectId);
                if (effect != null)
                    return effect.IconName;
            }
            return string.Empty;
        }
        /// <param name="src">设计分辨率1136X640 屏幕分辨率为横屏width(设计宽度)XX</param>
        public int GetUniformSize(int src)
        {
            return (int)(src / 1136f * Screen.width);
        }

        /// <summary>
        /// Looks up the string row and picks the column for the saved language code. English is
        /// used when the code is null or not listed. A missing key logs an error and returns the
        /// key itself, so the raw key shows up in the UI.
        /// </summary>
        public string GetLocalizedString(string key)
        {
            string s = string.Empty;

            DataString item = DataStringManager.Instance.GetDataByStringId(key);

            if (item != null)
            {
                string value = item.En;
                string languageCode = SaveManager.Instance.GetLanguageCode("en");
                if (languageCode != null)
                {
                    switch (languageCode)
                    {
                        case "zh-CHS":
                            {
                                value = item.Zh_CHS;
                                break;
                            }
                        case "zh-CHT":
                            {
                                value = item.Zh_TW;
                                break;
                            }
                        case "ja":
                            {
                                value = item.Ja;
                                break;
                            }
                        case "ko":
                            {
                                value = item.Ko;
                                break;
                            }
                        case "pt":
                            {
                                value = item.Pt;
                                break;
                            }
                        case "it":
                            {
                                value = item.It;
                                break;
                            }
                        case "hu":
                            {
                                value = item.Hu;
                                break;
                            }
                        case "fr":
                            {
                                value = item.Fr;
                                break;
                            }
                        case "es":
                            {
                                value = item.Es;
                                break;
                            }
                        case "de":
                            {
                                value = item.De;
                                break;
                            }
                        case "ru":
                            {
                                value = item.Ru;
                                break;
                            }
                        default:
                            {
                                value = item.En;
                                break;
                            }
                    }
                }
                // Turns each literal backslash-n pair in the stored text into a real line break.
                s = value.Replace("\\n", "\n");

                return s;
            }
            else
            {
                Logger.LogError("Please add string to string.csv with key " + key);
                s = key;
                return s;
            }
        }

        /// <summary>
        /// Same result as GetLocalizedString. Kept as the no-argument form of the formatting
        /// overload below.
        /// </summary>
        public string GetUniformString(string key)
        {
            string s = string.Empty;

            s = GetLocalizedString(key);
            return s;
        }

        /// <summary>
        /// True for both Simplified and Traditional Chinese codes only.
        /// </summary>
        public bool IsShowChineseLogo()
        {
            string languageCode = SaveManager.Instance.GetLanguageCode("en");
            if (languageCode == "zh-CHS" || languageCode == "zh-CHT")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills {0}, {1}, … in the localized text. Example: text "Win {0} gems" with "5" gives
        /// "Win 5 gems". If the format throws, the error is logged and the unformatted localized
        /// text is returned.
        /// </summary>
        public string GetUniformString(string key, params string[] replaceValues)
        {
            string s = string.Empty;

            s = GetLocalizedString(key);

            {
                try
                {
                    s = string.Format(s, replaceValues);
                }
                catch (Exception e)
                {
                    Logger.LogError("GetUniformString exception " + e.ToString());
                }
            }

            return s;
        }

        /// <summary>
        /// Sends an event at most once, using one of two separate markers. With checkSave, the
        /// SaveManager stats entry is written before sending. Without it, a PlayerPrefs string is
        /// checked and set to "True" after sending. Each marker is checked only on its own path, so
        /// the same key can still fire once per path.
        /// </summary>
        public void ToggleUMengOnceEvent(string key, bool checkSave = true)
        {
            if (checkSave)
            {
                if (SaveManager.Instance.IsStatsSaved(key))
                {
                    return;
                }
                else
                {
                    SaveManager.Instance.StatsSave(key, 1);
                    XPluginAPI.instance.UmengEvent(key);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(PlayerPrefs.GetString(key)))
                {
                    XPluginAPI.instance.UmengEvent(key);
                    PlayerPrefs.SetString(key, "True");
                }
            }
        }

        /// <summary>
        /// With checkSave the stats marker lets the event through only once. With checkSave false
        /// there is no check at all, and every call sends.
        /// </summary>
        public void ToggleUMengOnceEvent(string key, System.Collections.Generic.Dictionary<string, string> dic, bool checkSave = true)
        {
            if (checkSave)
            {
                if (SaveManager.Instance.IsStatsSaved(key))
                {
                    return;
                }
                else
                {
                    SaveManager.Instance.StatsSave(key, 1);
                }
            }

            XPluginAPI.instance.UmengEvent(key, dic);
        }

        /// <summary>
        /// Can be skipped once the tutorial is completed. Otherwise it raises the saved count for
        /// the key and sends it as "Times". Example: stored 4 → saves 5 and sends Times="5".
        /// </summary>
        public void ToggleUMengCountEvent(string key, bool needTutorialFightNotFinished = false)
        {
            if (needTutorialFightNotFinished &&
                SaveManager.Instance.IsTutorialCompleted()
                )
            {
                return;
            }

            int count = SaveManager.Instance.GetStatsCount(key);
            ++count;
            SaveManager.Instance.StatsSave(key, count);
            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic["Times"] = count.ToString();
            XPluginAPI.instance.UmengEvent(key, dic);
        }

        /// <summary>
        /// Same counting as ToggleUMengCountEvent, but "Times" is written into the caller's
        /// dictionary. That overwrites any existing Times entry and changes the caller's object,
        /// and a null dictionary throws at the indexer.
        /// </summary>
        public void ToggleUMengEventAppendCount(string key, System.Collections.Generic.Dictionary<string, string> dic, bool needTutorialFightNotFinished = false)
        {
            if (needTutorialFightNotFinished &&
                SaveManager.Instance.IsTutorialCompleted()
                )
            {
                return;
            }

            int count = SaveManager.Instance.GetStatsCount(key);
            ++count;
            SaveManager.Instance.StatsSave(key, count);
            dic["Times"] = count.ToString();
            XPluginAPI.instance.UmengEvent(key, dic);
        }

        /// <summary>
        /// Sends the event with no extra data and no de-duplication.
        /// </summary>
        public void ToggleUMengEvent(string key)
        {
            XPluginAPI.instance.UmengEvent(key);
        }

        /// <summary>
        /// Sends the event with its data on every call, unless it is gated to pre-tutorial and the
        /// tutorial is already completed.
        /// </summary>
        public void ToggleUMengEvent(string key, System.Collections.Generic.Dictionary<string, string> dic, bool needTutorialFightNotFinished = false)
        {
            if (needTutorialFightNotFinished &&
                SaveManager.Instance.IsTutorialCompleted()
                )
            {
                return;
            }

            XPluginAPI.instance.UmengEvent(key, dic);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC. The fraction is truncated by the int cast.
        /// </summary>
        public int GetTimestamp()
        {
            return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Integer division by the 86400 seconds in a day rounds toward zero. Example: 200000
        /// seconds gives 2, and a reversed pair gives zero or a negative count.
        /// </summary>
        public int GetDays(int startTimestamp,int endTimestamp)
        {
            int difference = endTimestamp - startTimestamp;
            return difference / 86400;
        }

        /// <summary>
        /// Flattens a (pack, level) pair into one running index across all packs, in order.
        /// Example: packs of 3 and 4 levels with pack 1, level 2 give 3 + 2 = 5. A pair that does
        /// not exist returns the total number of levels.
        /// </summary>
        public int GetLevelIndex(int levelPack,int levelNumber)
        {
            int index = 0;
            for (int curLevelPack = 0; curLevelPack < PrefabDatabase.Instance.levelPacks.Length; curLevelPack++)
            {
                for (int curLevelNumber = 0; curLevelNumber < PrefabDatabase.Instance.levelPacks[curLevelPack].levelResources.Length; curLevelNumber++)
                {
                    if(curLevelPack == levelPack && curLevelNumber == levelNumber)
                    {
                        return index;
                    }
                    ++index;
                }
            }
            return index;
        }

        /// <param name="src">设计分辨率1136X640 屏幕分辨率为横屏width(设计宽度)XX</param>
        public int GetAdapted(int src)
        {
            return src;
        }

        /// <summary>
        /// Scales src by screen height against the 640 design height, then by the 1136/width ratio.
        /// Example: src 64 on a 2272x1080 screen gives 64/640·1080·1136/2272 = 54. On a 1136x640
        /// screen it stays 64.
        /// </summary>
        public int GetAdaptedHeight(int src)
        {
            int target = src;
            target = (int)(src / 640f * Screen.height * 1136f / Screen.width);
            return target;
        }

        /// <summary>
        /// The login result arrives later through OnGameCenterLogin. Poll IsGameCenterCallBacked to
        /// know whether it has arrived.
        /// </summary>
        public void LoginGameCenter()
        {
            XPluginAPI.instance.GameCenter_Login(OnGameCenterLogin);
        }
        /// <summary>
        /// Turns true once the login callback has run, whether or not login succeeded.
        /// IsGameCenterLogined holds the outcome.
        /// </summary>
        public bool IsGameCenterCallBacked
        {
            get
            {
                return m_bIsGameCenterCallBacked;
            }
        }
        public bool IsGameCenterLogined
        {
            get
            {
                return isGameCenterLogined;
            }
        }

        /// <summary>
        /// On success it stores the Game Center id in SaveManager. The bind request is sent only if
        /// the id is non-empty and the game server is already logged in; nothing here retries it
        /// later.
        /// </summary>
        void OnGameCenterLogin(bool logined)
        {
            Debuger.Log(LOGID.Old, "OnGameCenterLogin:" + logined);
            m_bIsGameCenterCallBacked = true;
            isGameCenterLogined = logined;
            if (isGameCenterLogined)
            {
                SaveManager.Instance.GameCenterId = XPluginAPI.instance.GameCenter_ID();

                if (!string.IsNullOrEmpty(SaveManager.Instance.GameCenterId))
                {
                    if (GameNetManager.Instance.IsLogin)
                    {
                        GameNetManager.Instance.SendBindThirdAccount();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the largest ball index reached for the current mode, so a lower index never lowers
        /// the stored value.
        /// </summary>
        public void OnBallIncrement(int index)
        {
            if (CurrentGameMode == EGameMode.eGameMode_Relay)
            {
                if (RelayGameData.Instance.FarthestIndex < index)
                    RelayGameData.Instance.FarthestIndex = index;
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || this.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                if (ArenaGameData.Instance.FarthestIndex < index)
                    ArenaGameData.Instance.FarthestIndex = index;
            }
        }

        /// <summary>
        /// A kill pushes a combat data sync to the server.
        /// </summary>
        public void OnBallKilling()
        {
            SendDataSyns();
        }

        /// <summary>
        /// Shows or hides the in-game dialog for the current PvP mode. Other modes are ignored.
        /// </summary>
        public void OnBallIngame(bool ingame = true)
        {
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                DlgRelayIngame.Instance.SetVisible(ingame);
            }
            else if (this.IsCurrentGameMode(EGameMode.eGameMode_Arena) || this.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                DlgArenaIngame.Instance.SetVisible(ingame);
            }
        }

        /// <summary>
        /// Raises the mode's revive count and reports it. In arena modes it also resets
        /// FarthestIndex to the ball's current position, which can be lower than the stored
        /// maximum.
        /// </summary>
        public void OnBallRevive()
        {
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                ++RelayGameData.Instance.ReviveCount;

                System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                param["Revive_Times"] = RelayGameData.Instance.ReviveCount.ToString();
                ToggleUMengEvent("regular_lg_revive", param);
            }
            else if (this.IsCurrentGameMode(EGameMode.eGameMode_Arena) || this.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                ++ArenaGameData.Instance.ReviveCount;
                System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                param["Revive_Times"] = ArenaGameData.Instance.ReviveCount.ToString();
                ToggleUMengEvent("regular_arena_revive", param);
                Debuger.Log(LOGID.Old, " GameController.Instance.ballController.ball.GetPosition().index");
                ArenaGameData.Instance.FarthestIndex = GameController.Instance.ballController.ball.GetPosition().index;
            }
        }

        /// <summary>
        /// In arena modes, reaching the end sets progress to the full level length, then sends game
        /// over. If the connection is not up, it offers a dialog whose OK runs TryReconnect.
        /// </summary>
        public void OnBallAchieveEnd()
        {
            if (this.IsCurrentGameMode(EGameMode.eGameMode_Arena) || this.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                ArenaGameData.Instance.FarthestIndex = (int)ArenaGameData.Instance.LevelLength;
                SendGameOver();
                if (pelvivel.NetworkMgr.Instance.NetState != netState.Connected)
                {
                    NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", TryReconnect, "WeakNetwork");
                }
            }
        }

        /// <summary>
        /// Starts a reconnect, ends the PvP game so the onPvpGameEnd subscribers run, then
        /// schedules the return to the main menu.
        /// </summary>
        public void TryReconnect()
        {
            GameNetManager.Instance.ConnectToServer(false);
            GameManager.Instance.OnPvpGameEnd();
            GameController.Instance.DelayedReturnToMainMenu();
        }

        /// <summary>
        /// Builds a sync message with this player's id. It is sent only in Relay mode, carrying
        /// score and farthest index; in other modes nothing is sent.
        /// </summary>
        public void SendDataSyns()
        {
            Elvizo.CombatDataSync s = new Elvizo.CombatDataSync();
            s.Id = PvpSyncManager.Instance.MyID;
            s.Data = new Elvizo.CombatData();

            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                s.Data.Score = RelayGameData.Instance.RelayScore;
                s.Data.Range = (uint)RelayGameData.Instance.FarthestIndex;
                GameNetManager.Instance.SendDataSyns(s);
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena))
            {

            }
        }

        /// <summary>
        /// Always sends game over. Score and range come from the relay or arena data; in non-PvP
        /// modes the CombatData is sent as newly constructed. In Relay mode it also reports the
        /// first score once, de-duplicated through the saved stats.
        /// </summary>
        public void SendGameOver()
        {
            Elvizo.CombatMemberGameOver s = new Elvizo.CombatMemberGameOver();
            s.Id = PvpSyncManager.Instance.MyID;

            s.Data = new Elvizo.CombatData();
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                s.Data.Score = RelayGameData.Instance.RelayScore;
                s.Data.Range = (uint)RelayGameData.Instance.FarthestIndex;
                System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                param["Current_Score"] = RelayGameData.Instance.RelayScore.ToString();
                ToggleUMengOnceEvent("tutorial_lg_firstScore", param);
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                s.Data.Score = ArenaGameData.Instance.CurrentProgress;
                s.Data.Range = (uint)ArenaGameData.Instance.FarthestIndex;
            }
            GameNetManager.Instance.SendGameOver(s);
        }

        /// <summary>
        /// After a relogin, refreshes the main dialog of the current mode, but only if that dialog
        /// is visible.
        /// </summary>
        public void OnRelogin()
        {
            Logger.Log("OnRelogin");
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay) && DlgRelayMain.Instance.IsVisible())
            {
                DlgRelayMain.Instance.InitInfo();
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) && DlgArenaMain.Instance.IsVisible())
            {
                Logger.Log("OnRelogin InitInfo");
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_RealFight) && DlgFightMain.Instance.IsVisible())
            {
                Logger.Log("OnRelogin InitInfo");
                DlgFightMain.Instance.InitInfo();
            }
        }

        /// <summary>
        /// Starts as an empty delegate, so OnPvpGameEnd can invoke it without a null check. Add
        /// handlers with += to keep that true.
        /// </summary>
        public Action onPvpGameEnd = () => { };
        /// <summary>
        /// The mode branches only test dialog visibility and act on nothing. The callback is
        /// invoked on every call.
        /// </summary>
        public void OnPvpGameEnd()
        {
            if ((IsCurrentGameMode(EGameMode.eGameMode_Relay) || LastPvpMode == EGameMode.eGameMode_Relay) && DlgRelayMain.Instance.IsVisible())
            {
            }
            else if ((IsCurrentGameMode(EGameMode.eGameMode_Arena) || LastPvpMode == EGameMode.eGameMode_Arena) && DlgArenaMain.Instance.IsVisible())
            {
            }
            else if ((IsCurrentGameMode(EGameMode.eGameMode_RealFight) || LastPvpMode == EGameMode.eGameMode_RealFight))
            {
                DlgArenaMain.Instance.IsVisible();
            }

            //call back
            onPvpGameEnd();
        }

        /// <summary>
        /// Returns 0 for modes that are not PvP.
        /// </summary>
        public int GetRemainReviveTime()
        {
            if (CurrentGameMode == EGameMode.eGameMode_Relay)
                return RelayGameData.Instance.GetRemainReviveTime();
            else if (CurrentGameMode == EGameMode.eGameMode_Arena || CurrentGameMode == EGameMode.eGameMode_RealFight)
                return ArenaGameData.Instance.GetRemainReviveTime();

            return 0;
        }

        public int GetMaxReviveTime()
        {
            return ConfigManager.Instance.GetMaxReviveTime();
        }

        /// <summary>
        /// Passes the current revive count so the cost can grow with each revive. For modes that
        /// are not PvP it returns 10 with costType 0.
        /// </summary>
        public int GetReviveCost(out int costType)
        {
            costType = 0;
            if (CurrentGameMode == EGameMode.eGameMode_Relay)
                return RelayGameData.Instance.GetReviveCost(RelayGameData.Instance.ReviveCount, out costType);
            else if (CurrentGameMode == EGameMode.eGameMode_Arena || CurrentGameMode == EGameMode.eGameMode_RealFight)
                return ArenaGameData.Instance.GetReviveCost(ArenaGameData.Instance.ReviveCount, out costType);

            return 10;
        }

        /// <summary>
        /// Asks the mode's data for the next segment. If that returns null, or the mode is not PvP,
        /// it falls back to SegmentDatabase.Instance.RandomSegment(5).
        /// </summary>
        public Segment GetNextSegment()
        {
            Segment seg = null;
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                seg = RelayGameData.Instance.GetNextSegment();
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                seg = ArenaGameData.Instance.GetNextSegment();
            }
            if (seg == null)
            {
                seg = SegmentDatabase.Instance.RandomSegment(5);
            }
            return seg;
        }

        /// <summary>
        /// Only Relay loads segment data ahead of time.
        /// </summary>
        public void LoadSegmentsData()
        {
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                RelayGameData.Instance.LoadRelaySegmentsData();
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
            }
        }
        /// <summary>
        /// Returns null in every mode except Relay.
        /// </summary>
        public LevelData GetNextSegmentData()
        {
            LevelData rdSeg = null;
            if (IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                rdSeg = RelayGameData.Instance.GetNextSegmentData();
            }
            else if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
            }
            return rdSeg;
        }

        /// <summary>
        /// Returns false only in arena modes once the last segment is reached, so the track stops
        /// growing there.
        /// </summary>
        public bool NeedBuildNextSegment()
        {
            if (IsCurrentGameMode(EGameMode.eGameMode_Arena) || IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                if (ArenaGameData.Instance.IsLastSegment())
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Holds one object per game state, created once in the constructor and reused on every switch.
    /// The current state starts as a plain GameStateBase, so the first OnLeave does nothing.
    /// </summary>
    class GameStateManager : Singleton<GameStateManager>
    {
        private EnumGameState m_eGameState = EnumGameState.eGameSate_NULL;
        private EnumGameState m_eGameStateOld = EnumGameState.eGameSate_NULL;
        private GameStateBase m_gameStateCurrent = new GameStateBase();
        private System.Collections.Generic.Dictionary<EnumGameState, GameStateBase> m_dicAllState = new System.Collections.Generic.Dictionary<EnumGameState, GameStateBase>();

        public GameStateManager()
        {
            m_dicAllState[EnumGameState.eGameState_Update] = new GameStateUpdate();
            m_dicAllState[EnumGameState.eGameState_Init] = new GameStateInit();
            m_dicAllState[EnumGameState.eGameState_Loading] = new GameStateLoading();
            m_dicAllState[EnumGameState.eGameState_GameMain] = new GameStateGameMain();
            m_dicAllState[EnumGameState.eGameState_GameFight] = new GameStateGameFight();
            m_dicAllState[EnumGameState.eGameState_GameOver] = new GameStateGameOver();
        }

        public EnumGameState EGameState
        {
            get
            {
                return m_eGameState;
            }
        }

        /// <summary>
        /// Asking for the current state logs an error and does nothing. A state with no entry in
        /// the dictionary is ignored without a log. Exceptions from OnLeave and OnEnter are logged,
        /// and the switch still finishes.
        /// </summary>
        public void ChangeGameState(EnumGameState eGameState)
        {
            if (eGameState == m_eGameState)
            {
                Logger.LogError(string.Format("eGameState == m_eGameState:{0}", eGameState.ToString()));
                return;
            }

            GameStateBase gameStateNew = null;
            if (m_dicAllState.TryGetValue(eGameState, out gameStateNew))
            {
                try
                {
                    m_gameStateCurrent.OnLeave();
                }
                catch (Exception e)
                {
                    Logger.LogError(e.ToString());
                }

                // The fields are updated before OnEnter runs, so an OnEnter that calls
                // ChangeGameState, as GameStateUpdate does, starts from the right current state.
                m_eGameStateOld = m_eGameState;
                m_eGameState = eGameState;
                m_gameStateCurrent = gameStateNew;
                try
                {
                    m_gameStateCurrent.OnEnter();
                }
                catch (Exception e)
                {
                    Logger.LogError(e.ToString());
                }
            }
        }

        /// <summary>
        /// Called each frame by the owner to drive the active state.
        /// </summary>
        public void Update()
        {
            if (m_gameStateCurrent != null)
            {
                m_gameStateCurrent.Update();
            }
        }

        public void OnChangeStateLoadFinish()
        {

        }

        public bool IsCurrentGameState(EnumGameState toCheck)
        {
            return m_eGameState == toCheck;
        }
    }

    /// <summary>
    /// Every hook is empty, so a subclass overrides only what it needs.
    /// </summary>
    class GameStateBase
    {
        public GameStateBase()
        {

        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnLeave()
        {
        }

        public virtual void OnLaterLeave()
        {

        }

        public virtual void Update()
        {
        }
    }

    /// <summary>
    /// Initializes the update manager. If updates are enabled it initializes data and runs the
    /// update check, then moves to Init from the callback. Otherwise it moves to Init at once, from
    /// inside OnEnter.
    /// </summary>
    class GameStateUpdate : GameStateBase
    {
        public GameStateUpdate()
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();

            UnityPlugin.UpdateManager.Instance.Init();

            if (UnityGameEntry.Instance.IsEnableUpdate)
            {
                Debuger.Log(LOGID.Old, "进入游戏");

                Data.DataManager.Instance.Init();
                UnityPlugin.UpdateManager.Instance.CheckUpdate(OnUpdateFinish);
            }
            else
            {
                GameStateManager.Instance.ChangeGameState(EnumGameState.eGameState_Init);
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
        }

        /// <summary>
        /// Pumps the update manager every frame while this state is active, which lets the update
        /// check reach its callback.
        /// </summary>
        public override void Update()
        {
            base.Update();

            UnityPlugin.UpdateManager.Instance.Update();
        }

        /// <summary>
        /// Moves on to Init whether or not the update succeeded. bSuccess is only logged.
        /// </summary>
        void OnUpdateFinish(bool bSuccess)
        {
            Debuger.Log(LOGID.Old, "OnUpdateFinish:" + bSuccess);
            GameStateManager.Instance.ChangeGameState(EnumGameState.eGameState_Init);
        }
    }

    /// <summary>
    /// Entering starts client initialization. Leaving closes dialogs through CloseAllDlg(2u).
    /// </summary>
    class GameStateInit : GameStateBase
    {
        public GameStateInit()
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();

            ClientMain.Instance.Init();
        }

        public override void OnLeave()
        {
            base.OnLeave();

            UIManager.singleton.CloseAllDlg(2u);
        }
    }

    /// <summary>
    /// Entering adds nothing to the base. Leaving closes dialogs through CloseAllDlg(4u).
    /// </summary>
    class GameStateLoading : GameStateBase
    {
        public GameStateLoading()
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();

        }

        public override void OnLeave()
        {
            base.OnLeave();
            UIManager.singleton.CloseAllDlg(4u);
        }
    }

    /// <summary>
    /// Opens the main dialog for the current mode. RealFight is tested after the Relay/Arena chain,
    /// but a single mode value opens at most one dialog.
    /// </summary>
    class GameStateGameMain : GameStateBase
    {
        public GameStateGameMain()
        {

        }

        public override void OnEnter()
        {
            Logger.Log("GameStateGameMain:OnEnter_Start");

            base.OnEnter();

            if (GameManager.Instance.IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                DlgRelayMain.Instance.OpenFromCP = false;
                DlgRelayMain.Instance.SetVisible(true);
            }
            else if (GameManager.Instance.IsCurrentGameMode(EGameMode.eGameMode_Arena))
            {
                DlgArenaMain.Instance.SetVisible(true);
            }

            if (GameManager.Instance.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                DlgFightMain.Instance.OpenFromCP = false;
                DlgFightMain.Instance.SetVisible(true);
            }

            Logger.Log("GameStateGameMain:OnEnter_End");
        }

        /// <summary>
        /// Leaving closes dialogs through CloseAllDlg(8u) before logging the end of the exit.
        /// </summary>
        public override void OnLeave()
        {
            base.OnLeave();
            UIManager.singleton.CloseAllDlg(8u);

            Logger.Log("GameStateGameMain:OnLeave_End");
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
