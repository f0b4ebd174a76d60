/*
 * Tracks the local player's PvP session on the client. It keeps the login identity and routes
 * server events for login, match, relogin, combat start, progress and finish into the relay or
 * arena data singletons, picking the target by the current game mode. It also loads the match
 * level. OnCombatStart and ReloadLevel index the first stored map id, so a match or relogin
 * handler must have filled that list first. The end-of-match effect created in OnCombatFinish is
 * shared with ShowGameEnd, which destroys it after a three-second coroutine delay. Saves,
 * currency, counters and achievements change as side effects of the match and finish events.
 */
using Client.Common;
using Client.UI;
using UICommon = Client.UI.UICommon;
using Common;
using Game;
using Elvizo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Client.GameMain
{
	/// <summary>
	/// Reached through Singleton&lt;PvpSyncManager&gt;.singleton, which is how its own methods read
	/// MyID.
	/// </summary>
	public class PvpSyncManager : Singleton<PvpSyncManager>
	{
		/// <summary>
		/// Seconds from Time.unscaledTime, so Time.timeScale does not affect it. It is set only by
		/// SyncStart.
		/// </summary>
		private float m_fStartTime;

		/// <summary>
		/// Server id taken from the login response. OnCombatFinish matches members against it,
		/// while the RealFight paths compare against the parsed SaveManager.Instance.LocalPlayerId
		/// instead.
		/// </summary>
		private ulong m_unMyId;

		/// <summary>
		/// Result effect created at match finish. It stays alive until ShowGameEnd destroys it, and
		/// each finish that plays an effect overwrites it.
		/// </summary>
		private GameObject m_endEffect;

		/// <summary>
		/// Starts as an empty delegate, so Invoke in OnLoginSuccess needs no null check. Because
		/// the field is public, assigning with = replaces every existing subscriber, while += adds
		/// one.
		/// </summary>
		public Action onLoginSuccess = delegate
		{
		};

		private string m_name = string.Empty;

		/// <summary>
		/// Position-to-member map for relay matches. A repeated position overwrites the earlier
		/// member. It is filled only in OnMatchSuccess and emptied by Clear and OnCombatFinish.
		/// </summary>
		private Dictionary<uint, CombatMember> m_dicPositionMember = new Dictionary<uint, CombatMember>();

		public float StartTime
		{
			get
			{
				return this.m_fStartTime;
			}
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so callers see the later clears.
		/// </summary>
		public Dictionary<uint, CombatMember> GetPvpPositionPlayers()
		{
			return this.m_dicPositionMember;
		}

		public ulong MyID
		{
			get
			{
				return this.m_unMyId;
			}
		}

		public string Name
		{
			get
			{
				return this.m_name;
			}
		}

		/// <summary>
		/// Set from the login response just before onLoginSuccess fires.
		/// </summary>
		public uint Avatar { get; set; }

		/// <summary>
		/// Set from the login response just before onLoginSuccess fires.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Stamps the same unscaled time into this manager and into the mode's data. Every mode
		/// other than Relay, RealFight included, writes the arena start time.
		/// </summary>
		public void SyncStart()
		{
			this.m_fStartTime = Time.unscaledTime;
			EGameMode currentGameMode = Singleton<GameManager>.singleton.CurrentGameMode;
			if (currentGameMode == EGameMode.eGameMode_Relay)
			{
				Singleton<RelayGameData>.singleton.LastRelayStartTime = Time.unscaledTime;
			}
			else
			{
				Singleton<ArenaGameData>.singleton.LastArenaStartTime = Time.unscaledTime;
			}
		}

		/// <summary>
		/// Empties only the position map. The id, name, avatar and token stay as they are.
		/// </summary>
		public void Clear()
		{
            this.m_dicPositionMember.Clear();
		}

		/// <summary>
		/// Stores the identity and the league rank and score from the response. It then copies them
		/// into the Last* fields, so a later OnCombatFinish compares against the values the player
		/// logged in with.
		/// </summary>
		public void OnLoginSuccess(ClientLoginResponse rsp)
		{
			this.m_unMyId = rsp.Id;
			this.m_name = rsp.Name;
            // Reads RelayGameData before the assignments below, so the log shows the values from
            // before login.
            Debuger.Log(LOGID.Old, "self id " + this.m_unMyId + "DD" + rsp.Rank + "AA" + rsp.Score + "BB" + Singleton<RelayGameData>.singleton.LeagueRankId + "CC" + Singleton<RelayGameData>.singleton.LeagueScore + "EE" + rsp.Rank);
			Singleton<RelayGameData>.singleton.LeagueRankId = rsp.Rank;
			Singleton<RelayGameData>.singleton.LeagueScore = rsp.Score;
			// Must run after the two assignments above. Otherwise the Last* fields would hold the
			// stale values.
			Singleton<RelayGameData>.singleton.LastLeagueRankId = Singleton<RelayGameData>.singleton.LeagueRankId;
			Singleton<RelayGameData>.singleton.LastLeagueScore = Singleton<RelayGameData>.singleton.LeagueScore;
			// PVPSave can be null at login. In that case the rank is not saved and only a log line
			// is written.
			if (SaveDataManager.singleton.PVPSave != null)
			{
				SaveDataManager.singleton.PVPSave.UpdateRankId((int)rsp.Rank);
			}
			else
			{
                Debuger.Log(LOGID.Old, "当前的对象是null");
			}
			this.Avatar = rsp.Avatar;
			this.Token = rsp.Token;
			// Fired after Avatar and Token are set, so subscribers can read them.
			this.onLoginSuccess.Invoke();
            Debuger.Log(LOGID.Old, rsp.Avatar + "rs");
		}

		public void OnLoginFail()
		{
		}

		/// <summary>
		/// Only logs the member count and passes the response to ServerField.onReenterSuccess.
		/// Unlike OnReloginSuccess, it leaves the game mode and mode data untouched.
		/// </summary>
		public void OnReloadSuccess(ClientReloginResponse rsp)
		{
            Debuger.Log(LOGID.Old, rsp.Members.Count + "KLP===============：  长度");
			AbsBehaviour<ServerField>.Instance.onReenterSuccess(rsp);
		}

		/// <summary>
		/// Rebuilds the match state after a reconnect. The start time is reset to now and the
		/// duration to LeftTime, so the remaining time counts from this moment.
		/// GameManager.OnRelogin runs afterwards for every mode, including ones matched by no
		/// branch.
		/// </summary>
		public void OnReloginSuccess(ClientReloginResponse rsp)
		{
			Logger.Log("here relogin " + rsp.LeftTime);
			// The mode must be restored from rsp.Type before the IsCurrentGameMode checks below
			// can pick a branch.
			Singleton<GameManager>.singleton.CurrentGameMode = (EGameMode)rsp.Type;
			if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
			{
				Singleton<RelayGameData>.singleton.RelayMapIds = rsp.MapIds;
				Singleton<RelayGameData>.singleton.LastRelayStartTime = Time.unscaledTime;
                Debuger.Log(LOGID.Old, "重新登录获得的接力赛时间" + rsp.LeftTime);
				Singleton<RelayGameData>.singleton.RelayGameDuration = (float)rsp.LeftTime;
				foreach (CombatMember current in rsp.Members)
				{
					Singleton<RelayGameData>.singleton.UpdateRelayMember(current);
				}
			}
			else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena))
			{
				// SubType carries the arena mode. OnMatchSuccess later uses it to look up cost and
				// reward.
				Singleton<ArenaGameData>.singleton.ArenaMode = (ArenaGameData.EArenaMode)rsp.SubType;
				Logger.Log("still in game " + Singleton<ArenaGameData>.singleton.ArenaMode);
				Singleton<ArenaGameData>.singleton.ArenaMapIds = rsp.MapIds;
				Singleton<ArenaGameData>.singleton.LastArenaStartTime = Time.unscaledTime;
				Singleton<ArenaGameData>.singleton.ArenaGameDuration = (float)rsp.LeftTime;
				foreach (CombatMember current2 in rsp.Members)
				{
					Singleton<ArenaGameData>.singleton.UpdateArenaMember(current2);
				}
			}
            else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
				Singleton<ArenaGameData>.singleton.ArenaMode = (ArenaGameData.EArenaMode)rsp.SubType;
				Logger.Log("still in game " + Singleton<ArenaGameData>.singleton.ArenaMode);
                Debuger.Log(LOGID.Old, "重新登录获得的接力赛时间" + rsp.LeftTime);
				Singleton<ArenaGameData>.singleton.ArenaMapIds = rsp.MapIds;
				Singleton<ArenaGameData>.singleton.LastArenaStartTime = Time.unscaledTime;
				Singleton<ArenaGameData>.singleton.ArenaGameDuration = (float)rsp.LeftTime;
                
                // Clearing first keeps repeated relogins from adding the same opponents twice.
                AbsBehaviour<ServerField>.Instance.userInfo.Clear();
                foreach (CombatMember current2 in rsp.Members)
                {
                    Singleton<ArenaGameData>.singleton.UpdateArenaMember(current2);
                    Logger.LogError("arena id : " + current2.Id + "arena pos : " + current2.Position + "    self id: " + Singleton<PvpSyncManager>.singleton.MyID);
                    // Only opponents go into userInfo. For example, three members including self
                    // give a roomNumber of 2. ulong.Parse throws if LocalPlayerId is null, not
                    // numeric or too large.
                    if (current2.Id != ulong.Parse(SaveManager.Instance.LocalPlayerId))
                    {
                        AbsBehaviour<ServerField>.Instance.addUserInfo(current2);

                    }
                }
                ServerField.roomNumber = AbsBehaviour<ServerField>.Instance.userInfo.Count;
                Singleton<ArenaGameData>.singleton.ArenaMapIds = rsp.MapIds;
            }
			Singleton<GameManager>.singleton.OnRelogin();
		}

	    /// <summary>
	    /// Handles the Relay and Arena modes. RealFight matches go through OnMatchSuccessTest
	    /// instead. Each handled mode bumps its own games counter in PVPSave.
	    /// </summary>
	    public void OnMatchSuccess(List<CombatMember> listMember, List<int> mapIds)
	    {
            Debuger.Log(LOGID.Old, "Map Length" + mapIds.Count);

	        foreach (var individual in mapIds)
	        {
	            Debuger.Log(LOGID.Old, "Map Info" + individual);
	        }
	        if(Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
			{
				SaveDataManager.singleton.PVPSave.leagueGamesCount++;
				foreach (CombatMember current in listMember)
				{
					Singleton<RelayGameData>.singleton.UpdateRelayMember(current);
					// The only place that fills the position map, keyed by each member's position.
					this.m_dicPositionMember[current.Position] = current;
				}
				// Copies the ids into the existing relay list. The arena branch below instead
				// stores the caller's list object itself.
				Singleton<RelayGameData>.singleton.RelayMapIds.Clear();
				Singleton<RelayGameData>.singleton.RelayMapIds.AddRange(mapIds);
			}
			else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena))
			{
				SaveDataManager.singleton.PVPSave.arenaGamesCount++;
				// Cost is looked up by the arena mode stored earlier. When no row exists, nothing
				// is charged and FirstPVPArena stays unchanged.
				DataPvp_arena dataByArenaId = DataPvp_arenaManager.Instance.GetDataByArenaId((int)Singleton<ArenaGameData>.singleton.ArenaMode);
				if (dataByArenaId != null)
				{
					// The first arena match is free: the flag is cleared instead of charging.
					// Later matches charge CostValue in coins or diamonds, and any other currency
					// type charges nothing.
					if (SaveManager.Instance.FirstPVPArena)
					{
						SaveManager.Instance.FirstPVPArena = false;
					}
					else
					{
						CURRENCYTYPE costType = (CURRENCYTYPE)dataByArenaId.CostType;
						if (costType != CURRENCYTYPE.COIN)
						{
							if (costType == CURRENCYTYPE.DIAMOND)
							{
								SaveManager.Instance.ReduceDiamonds(dataByArenaId.CostValue);
							}
						}
						else
						{
							SaveManager.Instance.ReduceCoins(dataByArenaId.CostValue);
						}
					}
				}
				// If self is the first member, SelfRedTeam becomes true. This method never sets it
				// back to false.
				if (listMember.Count > 0 && listMember[0].Id == Singleton<PvpSyncManager>.singleton.MyID)
				{
					Singleton<ArenaGameData>.singleton.SelfRedTeam = true;
				}
				foreach (CombatMember current2 in listMember)
				{
					Singleton<ArenaGameData>.singleton.UpdateArenaMember(current2);
					Logger.LogError("arena id : " + current2.Id + "arena pos : " + current2.Position + "    self id: " + Singleton<PvpSyncManager>.singleton.MyID);
				}
				Singleton<ArenaGameData>.singleton.ArenaMapIds = mapIds;

                Debuger.Log(LOGID.Old, "挑战赛地图ID" + Singleton<ArenaGameData>.singleton.ArenaMapIds);

            }
        }

	    /// <summary>
	    /// Handles RealFight matches. It rebuilds arena members and opponent info, sends the ready
	    /// signal, then saves. The saves run in every mode, even when no branch matched.
	    /// </summary>
	    public void OnMatchSuccessTest(List<CombatMember> listMember, List<int> mapIds)
        {
            // Empties the current arena id list before any mode check. In a mode other than
            // RealFight, the list stays empty afterwards.
            Singleton<ArenaGameData>.singleton.ArenaMapIds.Clear();
	        Debuger.Log(LOGID.Old, "Map Length"+mapIds.Count+ "listMember" + listMember.Count);

	        foreach (var individual in mapIds)
	        {
	            Debuger.Log(LOGID.Old, "Map Info"+individual);
	        }

	        // Only logs the equipment of the other players. Nothing is stored here.
	        foreach (var individual in listMember)
	        {
	            if (individual.Id != ulong.Parse(SaveManager.Instance.LocalPlayerId))
	            {
	                Debuger.Log(LOGID.Old, "Equip  KLP ==================== ： " + individual.EquipHand + "   : " + individual.EquipHead+"   playerID : "+individual.Id);

                }
	        }
			if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
			{
				SaveDataManager.singleton.PVPSave.fightGamesCount++;
				if (listMember.Count > 0 && listMember[0].Id == Singleton<PvpSyncManager>.singleton.MyID)
				{
					Singleton<ArenaGameData>.singleton.SelfRedTeam = true;
				}

			    // Same rebuild as in OnReloginSuccess: clear, add every member except the local
			    // player, then set roomNumber to the opponent count.
			    AbsBehaviour<ServerField>.Instance.userInfo.Clear();
                foreach (var current in listMember)
				{
					Singleton<ArenaGameData>.singleton.UpdateArenaMember(current);
					Logger.LogError("arena id : " + current.Id + "arena pos : " + current.Position + "    self id: " + Singleton<PvpSyncManager>.singleton.MyID);
                    if (current.Id != ulong.Parse(SaveManager.Instance.LocalPlayerId))
			        {
                        AbsBehaviour<ServerField>.Instance.addUserInfo(current);

                    }
                }
			    ServerField.roomNumber = AbsBehaviour<ServerField>.Instance.userInfo.Count;

                Singleton<ArenaGameData>.singleton.ArenaMapIds = mapIds;
			}

            if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                // Sent only after the members and map ids have been stored above.
                Singleton<GameNetManager>.singleton.SendReadyFight();
            }
            // Saves locally first and then pushes to the server, so the incremented fight counter
            // is persisted.
            SaveManager.Instance.Save(SaveDataType.InGameSaveData, false);
            SaveManager.Instance.SaveToServer();
        }

		public void OnMatchFail()
		{
		}

		/// <summary>
		/// SyncStart runs first, then each mode stores leftTime as its duration and loads the first
		/// map id. An empty map list makes the index throw ArgumentOutOfRangeException. Arena and
		/// RealFight also count one more try.
		/// </summary>
		public void OnCombatStart(uint leftTime)
		{
			this.SyncStart();
			if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
			{
				Singleton<RelayGameData>.singleton.RelayGameDuration = leftTime;
				this.LoadLevel(Singleton<RelayGameData>.singleton.RelayMapIds[0], false);
			    
			}
			else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena))
			{
				Singleton<ArenaGameData>.singleton.ArenaGameDuration = leftTime;
				Singleton<ArenaGameData>.singleton.TriesCount += 1;
				this.LoadLevel(Singleton<ArenaGameData>.singleton.ArenaMapIds[0], false);
			}
            else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                Singleton<ArenaGameData>.singleton.ArenaGameDuration = leftTime;
                Singleton<ArenaGameData>.singleton.TriesCount += 1;
                Debuger.LogError(LOGID.Old, "ArenaGameData.singleton.ArenaMapIds[0]);//加载地图ID  count :" + Singleton<ArenaGameData>.singleton.ArenaMapIds.Count);
                this.LoadLevel(Singleton<ArenaGameData>.singleton.ArenaMapIds[0], false);
            }
        }

		/// <summary>
		/// Relay progress uses only the score. Arena and RealFight pass both score and range. Any
		/// other mode ignores the update.
		/// </summary>
		public void OnCombatDataSync(ulong id, CombatData data)
		{
			if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
			{
				Singleton<RelayGameData>.singleton.UpdateScore(id, data.Score);
			}
            else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) ||
                     Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
				Singleton<ArenaGameData>.singleton.UpdateMemberProgress(id, data.Score, data.Range);
			}
		}

		/// <summary>
		/// Ends a match in several steps: clear the position map, hide the money-emergency and
		/// revive dialogs, and update the mode data. If still in game, it plays a result effect and
		/// schedules ShowGameEnd. If already on the relay main screen, it shows the end dialog at
		/// once. It then calls OnPvpGameEnd and records win and placement stats.
		/// </summary>
		public void OnCombatFinish(List<CombatMember> listMember)
		{
			Logger.Log("OnCombatFinish");
			this.m_dicPositionMember.Clear();
			if (UICommon.DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.IsVisible())
			{
				UICommon.DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.SetVisible(false);
			}
			if (UICommon.DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.IsVisible())
			{
				UICommon.DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.SetVisible(false);
			}
			// LastPvpMode is checked as well, so results still apply when the current mode has
			// already changed.
			if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_Relay)
			{
				using (List<CombatMember>.Enumerator enumerator = listMember.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						CombatMember current = enumerator.Current;
						Singleton<RelayGameData>.singleton.UpdateRelayMember(current);
						// For the player's own entry, current values move into Last* before being
						// overwritten. For example, rank 5 and score 120 followed by a result of 4
						// and 150 leave Last at 5/120 and current at 4/150.
						if (current.Id == this.m_unMyId)
						{
							Singleton<RelayGameData>.singleton.LastLeagueRankId = Singleton<RelayGameData>.singleton.LeagueRankId;
							Singleton<RelayGameData>.singleton.LastLeagueScore = Singleton<RelayGameData>.singleton.LeagueScore;
							Singleton<RelayGameData>.singleton.LeagueRankId = current.Rank;
							Singleton<RelayGameData>.singleton.LeagueScore = current.Score;
						}
					}
				}
				// Replaces the start time stamped by SyncStart with -10000 and raises
				// NotifyGameEnd. The flag is cleared again below once the end dialog is shown from
				// the relay main screen.
				Singleton<RelayGameData>.singleton.LastRelayStartTime = -10000f;
				Singleton<RelayGameData>.singleton.NotifyGameEnd = true;
			}
			else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_Arena)
			{
				using (List<CombatMember>.Enumerator enumerator2 = listMember.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						CombatMember current2 = enumerator2.Current;
						Singleton<ArenaGameData>.singleton.UpdateArenaMember(current2);
						Logger.LogError("arena id : " + current2.Id + "arena pos : " + current2.Position + "    self id: " + Singleton<PvpSyncManager>.singleton.MyID);
					}
				}
				Singleton<ArenaGameData>.singleton.LastArenaStartTime = -10000f;
				Singleton<ArenaGameData>.singleton.NotifyGameEnd = true;
				// Rewards are paid only on a win, in coins or diamonds by the row's currency type.
				// A missing row or any other currency type pays nothing.
				if (Singleton<ArenaGameData>.singleton.IsSelfWin())
				{
					DataPvp_arena dataByArenaId = DataPvp_arenaManager.Instance.GetDataByArenaId((int)Singleton<ArenaGameData>.singleton.ArenaMode);
					if (dataByArenaId != null)
					{
						CURRENCYTYPE costType = (CURRENCYTYPE)dataByArenaId.CostType;
						if (costType != CURRENCYTYPE.COIN)
						{
							if (costType == CURRENCYTYPE.DIAMOND)
							{
								SaveManager.Instance.AddDiamonds(dataByArenaId.Rewards);
							}
						}
						else
						{
						    Debuger.Log(LOGID.Old, "金币");
							SaveManager.Instance.AddCoins(dataByArenaId.Rewards);
						}
					}
				}
			}
            else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_RealFight)
            {
                // The player list is rebuilt from the finish list, and ServerField is reset before
                // members are applied.
                AbsBehaviour<msyandroidCallback>.Instance.listPlayers.Clear();
                AbsBehaviour<ServerField>.Instance.resetType();
                for (int i = 0; i < listMember.Count; i++)
                {
                    AbsBehaviour<msyandroidCallback>.Instance.listPlayers.Add(listMember[i]);
                    Debuger.Log(LOGID.Old, "KLP   ============= :    RankId" + listMember[i].Rank);
                }
                foreach (var current2 in listMember)
                {
                    Debuger.Log(LOGID.Old, "当前最远距离" + current2.CurRange);
                    Singleton<ArenaGameData>.singleton.UpdateArenaMember(current2);
                    Logger.LogError("arena id : " + current2.Id + "arena pos : " + current2.Position + "    self id: " + Singleton<PvpSyncManager>.singleton.MyID+ "装备手" + current2.EquipHand + "装备头" + current2.EquipHead);
                    // Counts a fight victory only when the local player finished in position 1.
                    // The result is saved at once, both locally and to the server.
                    if (current2.Id == ulong.Parse(SaveManager.Instance.LocalPlayerId)&& current2.Position==1)
                    {
                        SaveDataManager.singleton.PVPSave.victoriousFightGamesCount++;
                        SaveManager.Instance.Save(SaveDataType.InGameSaveData, false);
                        SaveManager.Instance.SaveToServer();
                    }
                }
                Singleton<ArenaGameData>.singleton.LastArenaStartTime = -10000f;
                Singleton<ArenaGameData>.singleton.NotifyGameEnd = true;
                
            }
            // The effect and the delayed result screen happen only while still in game and in a
            // PvP mode. The relay-main path below covers a player who has already left.
            if (Singleton<GameStateManager>.singleton.IsCurrentGameState(EnumGameState.GS_InGame) && Singleton<GameManager>.singleton.IsPVPMode())
			{
				// GameController may be absent. FinishGame is skipped in that case.
				if (GameController.Instance != null)
				{
					GameController.Instance.FinishGame();
				}
				if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
				{
					if (Singleton<GameStateManager>.singleton.IsCurrentGameState(EnumGameState.GS_InGame))
					{
						if (GameController.Instance != null)
						{
							// The time-up effect is parented to the relay in-game dialog's
							// transform. Its AudioSource plays only when TapIndicator is set and
							// the component exists.
							this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("League_TimeUp", UICommon.DlgBase<DlgRelayIngame, DlgRelayIngameBehaviour>.singleton.uiBehaviour.CachedTransform, 2f);
							if (SaveManager.Instance.TapIndicator)
							{
								AudioSource component = this.m_endEffect.GetComponent<AudioSource>();
								if (component != null)
								{
									component.Play();
								}
							}
						}
					}
					UnityGameEntry.Instance.StartCoroutine(this.DelayShowGameEnd());
				}
				else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
				{
					// Checks run in order. An opponent score of at least 100 selects the
					// opponent-arrived effect. Otherwise, the local player passing IsRank selects
					// victory, and anything else selects defeat. IsShowChineseLogo picks the
					// variant.
					if (Singleton<ArenaGameData>.singleton.GetOpponentMember().CurScore >= 100u)
					{
						this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("Arena_Opponent_Arrived", UnityGameEntry.Instance.m_effects, 0f);
					}
					else if (Singleton<ArenaGameData>.singleton.IsRank(ulong.Parse(SaveManager.Instance.LocalPlayerId)))
					{
						if (AbsBehaviour<msyandroidCallback>.Instance.listPlayers != null)
						{
							if (Singleton<GameManager>.singleton.IsShowChineseLogo())
							{
								this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("Arena_Victory_CN", UnityGameEntry.Instance.m_effects, 0f);
							}
							else
							{
								this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("Arena_Victory", UnityGameEntry.Instance.m_effects, 0f);
							}
						}
					}
					else if (AbsBehaviour<msyandroidCallback>.Instance.listPlayers != null)
					{
						if (Singleton<GameManager>.singleton.IsShowChineseLogo())
						{
							this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("Arena_Opponent_Arrived_CN", UnityGameEntry.Instance.m_effects, 0f);
						}
						else
						{
							this.m_endEffect = Singleton<EffectManager>.singleton.PlayEffect("Arena_Defeated", UnityGameEntry.Instance.m_effects, 0f);
						}
					}
					// The coroutine runs on UnityGameEntry.Instance, so the delayed result depends
					// on that object staying active for the three seconds.
					UnityGameEntry.Instance.StartCoroutine(this.DelayShowGameEnd());
				}
			}
			Logger.Log(string.Concat(new object[]
			{
				Singleton<GameStateManager>.singleton.EGameState,
				"  ",
				UIManager.singleton.IsDlgToppest(UICommon.DlgBase<DlgRelayMain, DlgRelayMainBehaviour>.singleton)
			}));
			// Covers a match that ends while the player is on the relay main screen. The matching
			// end dialog opens only if its mode's main dialog is topmost, and NotifyGameEnd is
			// cleared because the result is shown now. The arena case does nothing here.
			if (Singleton<GameStateManager>.singleton.IsCurrentGameState(EnumGameState.GS_InRelayMain))
			{
			    Debuger.Log(LOGID.Old, "KLP ++++++++  :  " + UIManager.singleton.IsDlgToppest(UICommon.DlgBase<DlgArenaMain, DlgArenaMainBehaviour>.singleton)+"KLP======== : ");

                if (UIManager.singleton.IsDlgToppest(UICommon.DlgBase<DlgRelayMain, DlgRelayMainBehaviour>.singleton) &&
                    (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_Relay))
				{
					if (UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.IsVisible())
					{
						UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetVisible(false);
					}
					UICommon.DlgBase<DlgRelayEnd, DlgRelayEndBehaviour>.singleton.SetVisible(true);
					Singleton<RelayGameData>.singleton.NotifyGameEnd = false;
				}
				else if (UIManager.singleton.IsDlgToppest(UICommon.DlgBase<DlgArenaMain, DlgArenaMainBehaviour>.singleton) && (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_Arena))
				{
				}
                else if (UIManager.singleton.IsDlgToppest(UICommon.DlgBase<DlgFightMain, DlgFightMainBehaviour>.singleton) &&
                            (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight) || Singleton<GameManager>.singleton.LastPvpMode == EGameMode.eGameMode_RealFight))
                {
                    if (UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.IsVisible())
                    {
                        UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetVisible(false);
                    }
                    Debuger.Log(LOGID.Old, "KLP ===================  比赛结束展示结算界面");
                    UICommon.DlgBase<DlgRelayEnds, DlgRelayEndBehaviours>.singleton.SetVisible(true);

                    Singleton<ArenaGameData>.singleton.NotifyGameEnd = false;
                }
			}
			// Runs after the mode and LastPvpMode checks above have made their choices.
			Singleton<GameManager>.singleton.OnPvpGameEnd();
			// With exactly two members, the lower position wins. For example, self at 1 and the
			// other at 2 is a win, which increments the victory count and checks achievement 19
			// with the new count. When listMember[0] is not self, listMember[1] is treated as
			// self.
			if (listMember.Count == 2)
			{
				uint num = 0u;
				uint num2 = 0u;
				if (listMember[0].Id == this.m_unMyId)
				{
					num = listMember[0].Position;
					num2 = listMember[1].Position;
				}
				else
				{
					num = listMember[1].Position;
					num2 = listMember[0].Position;
				}
				if (num < num2)
				{
					SaveDataManager.singleton.PVPSave.victoriousArenaGamesCount++;
					AchievementsDataManager.singleton.CheckAchievements(19, SaveDataManager.singleton.PVPSave.victoriousArenaGamesCount, true);
					GameConditionController.singleton.OnArenaGameFinished(true);
				}
				else
				{
					GameConditionController.singleton.OnArenaGameFinished(false);
				}
			}
			else
			{
				// Otherwise the player's own entry is found, and its rank and position are saved.
				// Positions 1 to 3 count as a league victory, and only position 1 adds a
				// championship and reports true. For example, position 2 raises the victory count
				// but reports false. If self is absent, nothing is recorded.
				for (int j = 0; j < listMember.Count; j++)
				{
					if (listMember[j].Id == this.m_unMyId)
					{
						SaveDataManager.singleton.PVPSave.UpdateRankId((int)listMember[j].Rank);
						SaveDataManager.singleton.PVPSave.lastLeagueGamePosition = (int)listMember[j].Position;
						if (listMember[j].Position <= 3u)
						{
							if (listMember[j].Position == 1u)
							{
								SaveDataManager.singleton.PVPSave.championCount++;
								GameConditionController.singleton.OnLeagueGameFinished(true);
							}
							else
							{
								GameConditionController.singleton.OnLeagueGameFinished(false);
							}
							SaveDataManager.singleton.PVPSave.victoriousLeagueGamesCount++;
						}
						else
						{
							GameConditionController.singleton.OnLeagueGameFinished(false);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Resolves a map id to a DataMap row, then to a level pack and index, then to a resource
		/// path in PrefabDatabase. It builds the parameter table and loads the Ingame scene. A
		/// missing row logs and returns without loading, and an out-of-range pack or index throws
		/// from the indexers.
		/// </summary>
		public void LoadLevel(int mapId, bool reEnter = false)
		{
			Logger.Log("here LoadLevel " + mapId);
			DataMap dataByMapId = DataMapManager.Instance.GetDataByMapId(mapId);
			if (dataByMapId == null)
			{
				Logger.LogError("Can't Load level, Please check map.excel first");
				return;
			}
			int levelPack = dataByMapId.LevelPack;
			int levelIndex = dataByMapId.LevelIndex;
			string path = PrefabDatabase.Instance.levelPacks[levelPack].levelResources[levelIndex];
			StageData stageData = new StageData(path, levelPack, levelIndex);
			Hashtable hashtable = new Hashtable();
			hashtable.Add("stageData", stageData);
			// The key is present only for reentry, so its absence means a fresh start.
			if (reEnter)
			{
				hashtable.Add("ReEnterPvpData", true);
			}
			EndlessData endlessData = new EndlessData();
			hashtable.Add("endlessData", endlessData);
			SceneLoader.LoadLevel((int)Scenes.Ingame, hashtable);
		}

		/// <summary>
		/// Reloads the first map as a reentry. Arena and RealFight count it as another try, and
		/// RealFight requests info for the local player before loading. Any other mode does
		/// nothing.
		/// </summary>
		public void ReloadLevel()
		{
			switch (Singleton<GameManager>.singleton.CurrentGameMode)
			{
			case EGameMode.eGameMode_Relay:
				this.LoadLevel(Singleton<RelayGameData>.singleton.RelayMapIds[0], true);
				break;
			case EGameMode.eGameMode_Arena:
				Singleton<ArenaGameData>.singleton.TriesCount += 1;
				this.LoadLevel(Singleton<ArenaGameData>.singleton.ArenaMapIds[0], true);
				break;
            case EGameMode.eGameMode_RealFight:
                Singleton<ArenaGameData>.singleton.TriesCount += 1;
                AbsBehaviour<ServerField>.Instance.sendGetInfo(ulong.Parse(SaveManager.Instance.LocalPlayerId));
                this.LoadLevel(Singleton<ArenaGameData>.singleton.ArenaMapIds[0], true);
                break;
            }
		}

		private IEnumerator DelayShowGameEnd()
		{
			// WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the result screen
			// back.
			yield return new WaitForSeconds(3f);
			this.ShowGameEnd();
        }

		/// <summary>
		/// Removes the end effect. If the game is still in progress, it hides the mode's in-game
		/// dialog and shows the result dialog unless the relay rank dialog is already visible. If
		/// the state changed during the delay, only the effect is removed.
		/// </summary>
		private void ShowGameEnd()
		{
			// Unity's overloaded null comparison also treats an already destroyed object as null,
			// so Destroy is not called twice.
			if (null != this.m_endEffect)
			{
				UnityEngine.Object.Destroy(this.m_endEffect);
				this.m_endEffect = null;
			}
			if (Singleton<GameStateManager>.singleton.IsCurrentGameState(EnumGameState.GS_InGame))
			{
				if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
				{
					UICommon.DlgBase<DlgRelayIngame, DlgRelayIngameBehaviour>.singleton.SetVisible(false);
				}
				else if (Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
				{
					UICommon.DlgBase<DlgArenaIngame, DlgArenaIngameBehaviour>.singleton.SetVisible(false);
				}
				if (!UICommon.DlgBase<DlgRelayRank, DlgRelayRankBehaviour>.singleton.IsVisible())
				{
					// The tutorial mask is hidden before the result dialog opens.
					if (UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.IsVisible())
					{
						UICommon.DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetVisible(false);
					}
					UICommon.DlgBase<DlgResult, DlgResultBehaviour>.singleton.SetVisible(true);
				}
			}
		}
	}
}
