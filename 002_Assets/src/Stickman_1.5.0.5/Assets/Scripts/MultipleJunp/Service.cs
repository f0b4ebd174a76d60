/*
 * Holds the shared state of a multiplayer jump match and moves it between the network layer and
 * GameController. ServerField keeps ready and death flags for the local player and for up to three
 * others, plus per-slot farthest distances and the member lists. Each other player's slot number
 * comes from their position in userInfo. handleOtherUserEvent turns incoming events into start,
 * death, jump and step calls on GameController. The Send methods package local data for
 * GameNetManager, and resetType clears most match state between games. Data pairs hand, hat and
 * character ids, and getSpellEffect looks these pairs up by character id.
 */
using Elvizo;
using System.Collections.Generic;
using UnityEngine;
using System;
using Common;
using Client.UI;
using Game;
using Client.GameMain;


/// <summary>
/// Read-only triple of hand, hat and character ids; the constructor is the only place the values
/// are set.
/// </summary>
public class Data
{
    private HandId handid;
    private HatId hatid;
    private CharacterId charcaterid;

    public Data(HandId handid, HatId hatid, CharacterId charcaterid)
    {
        this.handid = handid;
        this.hatid = hatid;
        this.charcaterid = charcaterid;
    }

    public HandId hadId
    {
        get { return handid; }
    }

    public HatId hatId
    {
        get { return hatid; }
    }

    public CharacterId charId
    {
        get { return charcaterid; }
    }
}

public class ServerField : AbsBehaviour<ServerField>
{
    static public bool jumpType;
	/// <summary>
	/// Static, so the value survives across instances; resetType puts it back to 2.
	/// </summary>
	public static int roomNumber = 2;

	/// <summary>
	/// Set by isDeath and cleared by isUser for the local player; while true, handleOtherUserEvent
	/// drops every incoming event.
	/// </summary>
	public bool currentUserDeathNotice;
	/// <summary>
	/// Suffix 1 to 3 is the 1-based position of the player in userInfo, as counted by isUser and
	/// isDeath.
	/// </summary>
	public bool otherUserDeathNotice1;
	public bool otherUserDeathNotice2;
	public bool otherUserDeathNotice3;

	public HandId currentHandId;
	public HatId currentHatId;


	/// <summary>
	/// resetType leaves this and currentUserDeathNotice unchanged and clears only the other
	/// players' ready and death flags.
	/// </summary>
	public bool  readyState;
	public bool otherreadyState1;
	public bool otherreadyState2;
	public bool otherreadyState3;

	/// <summary>
	/// Slot n holds the range of the player at userInfo index n-1. These are static and resetType
	/// does not reset them.
	/// </summary>
	public static uint farthestDistance1 = 0;
	public static uint farthestDistance2 = 0;
	public static uint farthestDistance3 = 0;



	public List<Elvizo.CombatMember> userInfo = new List<Elvizo.CombatMember>();   //用户    //当前房间的玩家信息
	/// <summary>
	/// Filled by onReenterSuccess and read by otherPosition and by setStart(100000).
	/// </summary>
	public List<Elvizo.CombatMember> allUserInfo = new List<Elvizo.CombatMember>();  //掉线重新进入后获取到的房间用户中剔除本地用户后的信息

	/// <summary>
	/// handleOtherUserEvent removes a player id from stopEvent on start, jump or step, and from
	/// startEvent on death; setStart(100000) skips ids still in stopEvent.
	/// </summary>
	public List<ulong> startEvent = new  List<ulong>();  
	public List<ulong> stopEvent = new List<ulong>();
    public List<Data> data = new List<Data>();
    public bool IsGameOver = false;
    /// <summary>
    /// Overwritten by each incoming event that carries a position.
    /// </summary>
    private Position pos;

    /// <summary>
    /// Duplicates are not checked, and call order decides each player's slot number.
    /// </summary>
    public void addUserInfo(Elvizo.CombatMember userInfo)      //添加用户     //只是添加当前房间的玩家数据
    {
    
        this.userInfo.Add(userInfo);
    }

// 数据同步
    public void gameDataBack(Elvizo.PvpCombatDataReal gameDataBack)
    {
        pos = new Position();
        // PostionX is passed as the range, so the player's x position is what ends up stored in
        // their farthestDistance slot.
        otherGameFarthestDistance(gameDataBack.Id, gameDataBack.PostionX, pos);
    }

// 剩余时间

	public void setLeftTime(Elvizo.PvpCombatReturnLeftTime pvpLeftTime)
	{
		Debuger.Log(LOGID.Old, "获取到的当前剩余游戏时长" + pvpLeftTime.LeftTime);
		// Stores the unscaled receive time so the remaining duration counts from the moment the
		// reply arrived.
		ArenaGameData.singleton.LastArenaStartTime = Time.unscaledTime;   //上次本地保存的时间为游戏记录
		ArenaGameData.singleton.ArenaGameDuration = pvpLeftTime.LeftTime; //接收到的当前剩余的游戏时长
	}


	public void resetType()
	{
        // Step 10 is registered complete only when CheckTutorialStep(10, 0) returns true.
        bool canplay = XTutorialManager.singleton.CheckTutorialStep(10, 0);
        if (canplay)
        {
            SaveManager.Instance.RegisterTutorialCompleted(10, true);

        }
        IsGameOver = true;

		otherreadyState1 = false;
		otherreadyState2 = false;
		otherreadyState3 = false;

		otherUserDeathNotice1 = false;
		otherUserDeathNotice2 = false;
		otherUserDeathNotice3 = false;


        stopEvent.Clear();
		startEvent.Clear();
		userInfo.Clear();
		allUserInfo.Clear();
        data.Clear();
		roomNumber = 2;
		ArenaGameData.singleton.ArenaMapIds.Clear();
	}

    private void setSpellEffect(ulong playerID, GameCondition gameCondition)
    {
        foreach (Elvizo.CombatMember cm in  ServerField.Instance.userInfo)
        {
            if (playerID == cm.Id)
            {
                // Maps the member's RoleId to a character through DataCharacterManager, then
                // applies that character's spell to this player's ball before firing effects for
                // the condition.
                Game.DataCharacter dataBase = DataCharacterManager.Instance.GetDataByRoleId((int)cm.RoleId);
                SpellsAndEffectsManager.instance.setSpell((CharacterId)dataBase.CharacterId, GameController.Instance.getBallcontroller(playerID).ball); 
                SpellsAndEffectsManager.instance.SpellsTakeEffectInConditions(gameCondition);

                // Stops at the first matching member; if no member matches, nothing is applied.
                return;
            }
        }
    }

    /// <summary>
    /// Returns the first Data whose character id matches, or null when none does.
    /// </summary>
    public Data getSpellEffect(CharacterId characterid)
    {
        Data spellData=null;
        foreach (Data dt in data)
        {
            if (characterid == dt.charId)
            {
                spellData = dt;
                return spellData;
            }
        }
        return spellData;
    }


	/// <summary>
	/// 处理其他用户事件信息
	/// </summary>
	/// <param name="gameoperationData"></param>
   public void handleOtherUserEvent(Elvizo.PvpCombatDataRevive gameoperationData)
    {
        // Any exception is caught and discarded, so a failing event leaves no trace and later
        // events are still handled.
        try
        {
            // Events are applied only while the network state is Connected.
            if (pelvivel.NetworkMgr.Instance.NetState != pelvivel.netState.Connected)
                return;
            if (currentUserDeathNotice)
            {
                return;
            }
            // PostionOrder carries the event code: 0 is start, 1 is death, 53 is jump up and 52 is
            // jump forward. Any other code except 5, 6, 7 and 13 is treated as a step.
            switch (gameoperationData.Data.PostionOrder)
            {
                case 0:
                    {
                        pos = new Position((int)gameoperationData.Data.PostionX, (int)gameoperationData.Data.PostionY, (int)gameoperationData.Data.PostionZ);
                        GameController.Instance.otherUserStart(gameoperationData.Id);
                        if (stopEvent.Contains(gameoperationData.Id))
                        {
                            stopEvent.Remove(gameoperationData.Id);
                        }
                        Debuger.Log(LOGID.Old, "开局" + gameoperationData.Id + "分数" + gameoperationData.Data.Score + "最远距离" + gameoperationData.Data.Range);
                        GameController.Instance.setHideBall(gameoperationData.Id, false);
                    }
                    break;
                case 1:
                    {
                        pos = new Position((int)gameoperationData.Data.PostionX, (int)gameoperationData.Data.PostionY, (int)gameoperationData.Data.PostionZ);
                        // Death hides the player's ball, and start, jump and step show it again.
                        GameController.Instance.otherUserDeath(gameoperationData.Id);
                        if (startEvent.Contains(gameoperationData.Id))
                        {
                            startEvent.Remove(gameoperationData.Id);
                        }
                        Debuger.Log(LOGID.Old, "死亡");

                        GameController.Instance.setHideBall(gameoperationData.Id, true);
                    }
                    break;
                case 53:
                    {
                        Debuger.Log(LOGID.Old, "收到服务端的通知" + gameoperationData.Data.PostionX + "时间" + Time.time.ToString());
                        pos = new Position((int)gameoperationData.Data.PostionX, (int)gameoperationData.Data.PostionY, (int)gameoperationData.Data.PostionZ);

                        if (stopEvent.Contains(gameoperationData.Id))
                        {
                            stopEvent.Remove(gameoperationData.Id);
                        }

                        // Any argument other than 100000 makes setStart call otherUserStart for
                        // every member of userInfo, not only this player.
                        setStart(53);
                        GameController.Instance.otherPlayJump(gameoperationData.Id, BallActionType.JumpUp, pos);
                        Debuger.Log(LOGID.Old, "向上跳");


                        GameController.Instance.setHideBall(gameoperationData.Id, false);
                    }
                    break;
                case 52:
                    {
                        Debuger.Log(LOGID.Old, "收到服务端的通知" + gameoperationData.Data.PostionX + "时间" + Time.time.ToString());
                        pos = new Position((int)gameoperationData.Data.PostionX, (int)gameoperationData.Data.PostionY, (int)gameoperationData.Data.PostionZ);

                        GameController.Instance.otherPlayJump(gameoperationData.Id, BallActionType.JumpForward, pos);
                        if (stopEvent.Contains(gameoperationData.Id))
                        {
                            stopEvent.Remove(gameoperationData.Id);
                        }
                        Debuger.Log(LOGID.Old, "向前跳");
                        setStart(52);
                        GameController.Instance.setHideBall(gameoperationData.Id, false);
                    }
                    break;
                default:
                    {
                        // These four codes return before any position, list or visibility change.
                        if (gameoperationData.Data.PostionOrder == 7 || gameoperationData.Data.PostionOrder == 13 || gameoperationData.Data.PostionOrder == 5 || gameoperationData.Data.PostionOrder == 6)
                        {
                            return;
                        }

                        Debuger.Log(LOGID.Old, "收到服务端的通知" + gameoperationData.Data.PostionX + "时间" + Time.time.ToString() + "事件" + gameoperationData.Data.PostionOrder);
                        pos = new Position((int)gameoperationData.Data.PostionX, (int)gameoperationData.Data.PostionY, (int)gameoperationData.Data.PostionZ);

                        if (stopEvent.Contains(gameoperationData.Id))
                        {
                            stopEvent.Remove(gameoperationData.Id);
                        }

                        // The code itself goes to setStart, so a code of 100000 takes the re-entry
                        // path over allUserInfo instead of restarting userInfo.
                        setStart((int)gameoperationData.Data.PostionOrder);
                        GameController.Instance.UpdatePosition(gameoperationData.Id, BallActionType.Step, pos);
                        GameController.Instance.setHideBall(gameoperationData.Id, false);
                    }
                    break;
            }
        }
        catch (Exception)
        {

        }

    }
// 重连成功
     public void onReenterSuccess(Elvizo.ClientReloginResponse rsp)
     {
         // Rebuilt from scratch on each reconnect and keeps every member except the local one. A
         // LocalPlayerId that is not a decimal ulong makes UInt64.Parse throw FormatException.
         allUserInfo.Clear();
		foreach (Elvizo.CombatMember m in rsp.Members)
		{
			if( m.Id != UInt64.Parse(SaveManager.Instance.LocalPlayerId))
			{
				Debuger.Log(LOGID.Old,"DBG================ 重新登录获取到的长度："+m.PostionX);
				allUserInfo.Add(m);
			}

        }
        Debuger.Log(LOGID.Old,"DBG================ 重新登录获取到的长度：" + allUserInfo.Count);

     }


	/// <summary>
	/// 是否是当前玩家
	/// </summary>
	/// <returns><c>true</c>, if user was currented, <c>false</c> otherwise.</returns>
	/// <param name="playerID">Player I.</param>
	public bool currentUser(ulong playerID)
	{
		// Compares numerically, while isUser and isDeath compare strings. With LocalPlayerId
		// "007", id 7 matches here but not there, because "7" differs from "007".
		if (playerID == UInt64.Parse(SaveManager.Instance.LocalPlayerId))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 重新登录请求信息
	/// </summary>
	/// <param name="playerid">Playerid.</param>
	public void sendGetInfo(ulong playerid)
	{
		Elvizo.PvpCombatReload data = new Elvizo.PvpCombatReload();
		data.Id = playerid;
		GameNetManager.singleton.PvpSendCombatReload(data);
	}

	
		

	/// <summary>
	/// 数据同步
	/// </summary>
	/// <param name="playerId">玩家的id</param>
	/// <param name="positionOrder">使用道具类型</param>
	/// <param name="x">x轴位置</param>
	/// <param name="y">y轴位置+</param>
	/// <param name="z">z轴位置</param>
	/// <param name="range">对战分值</param>
	/// <param name="score">分数</param>
	public void SendDataSyns(ulong playerId, uint positionOrder, uint x, uint y, uint z, uint range,uint score)
	{
		// Wraps the event code, position, range and score in a nested PvpCombatData. The
		// four-argument overload below sends position only, as a PvpCombatDataReal.
		Elvizo.PvpCombatDataSync data = new Elvizo.PvpCombatDataSync();
		data.Id = playerId;
		data.Data = new Elvizo.PvpCombatData();
		data.Data.PostionOrder = positionOrder; //使用道具类型
		data.Data.PostionX = x;   
		data.Data.PostionY = y;
		data.Data.PostionZ = z;
		data.Data.Range = range;
		data.Data.Score = score;
		GameNetManager.singleton.PvpSendDataSyns(data);
	}
	
	/// <summary>
	/// 数据同步
	/// </summary>
	/// <param name="playerId">玩家的id</param>
	/// <param name="x">x轴位置</param>
	/// <param name="y">y轴位置+</param>
	/// <param name="z">z轴位置</param>
    public void SendDataSyns(ulong playerId, uint x, uint y, uint z)
	{
		
		Elvizo.PvpCombatDataReal data = new Elvizo.PvpCombatDataReal();
		data.Id = playerId;
		data.PostionX = x;   //经度
		data.PostionY = y;   //纬度
		data.PostionZ = z;     
		GameNetManager.singleton.PvpSendDataSyns(data);
		
	}

	/// <summary>
	/// 剩余游戏时长
	/// </summary>
	public void SendLeftTime()
	{
		Elvizo.PvpCombatGetLeftTime data = new Elvizo.PvpCombatGetLeftTime();
		// Always asks for the local player's remaining time.
		data.Id = UInt64.Parse(SaveManager.Instance.LocalPlayerId);

		GameNetManager.singleton.PvpSendDataSetLeft(data);
	}
	






	/// <summary>
	/// 重新进入后根据开始和死亡状态确定是否是当前用户然后返回给当前用户或者其他用户进行状态赋值
	/// </summary>
	/// <param name="playerID">Player I.</param>
	public void isUser(ulong playerID)
	{
		// The local player never occupies a numbered slot, even when they also appear in userInfo.
		if(playerID.ToString() == SaveManager.Instance.LocalPlayerId)
		{
			readyState = true;
			currentUserDeathNotice = false;
			return ;
		}
		// i is the 1-based position in userInfo. For example, a match at userInfo[1] gives i = 2
		// and sets otherreadyState2. A match at position 4 or later sets nothing.
		int i = 0;    //记录次数

		//返回的数据包括本地玩家信息
		foreach(Elvizo.CombatMember m in userInfo)
		{
			i +=1;
			if(m.Id == playerID)
			{
				if(i==1)
				{
					otherreadyState1 = true;
					otherUserDeathNotice1 = false;
					return;
				}
				if(i==2)
				{
					otherreadyState2 = true;
					otherUserDeathNotice2 = false;
					return;
				}
				if(i==3)
				{
					otherreadyState3 = true;
					otherUserDeathNotice3 = false;
					return;
				}
			}
		}
		// Reached only when the player is neither local nor in the first three positions of
		// userInfo.
		Debuger.Log(LOGID.Old,"开始状态1"+readyState + "开始状态2" + otherreadyState1 + "开始状态3"+otherreadyState2  + "开始状态4"+ otherreadyState3);
	}


	/// <summary>
	///  当前用户死亡状态或其他用户死亡状态赋值
	/// </summary>
	/// <param name="playerID">Player I.</param>
	public void isDeath(ulong playerID)
	{
		// Mirror of isUser: the same slot numbering applies, but it sets the death flag and clears
		// the ready flag.
		if(playerID.ToString() == SaveManager.Instance.LocalPlayerId)
		{
			currentUserDeathNotice = true;
			readyState = false;
			return ;
		}
		
		
		int i = 0;   //记录次数
		
		foreach (Elvizo.CombatMember m in userInfo)
		{
			i += 1;
			if(m.Id == playerID)
			{
				if(i==1)
				{
					otherUserDeathNotice1 = true;
					otherreadyState1 = false;
					return;
				}
				if(i==2)
				{
					otherUserDeathNotice2 = true;
					otherreadyState2 = false;
					return;
				}
				if(i==3)
				{
					otherUserDeathNotice3 = true;
					otherreadyState3 = false;
					return;
				}
			}
		}
		Debuger.Log(LOGID.Old,"死亡状态1"+currentUserDeathNotice + "死亡状态2" + otherUserDeathNotice1 + "死亡状态3"+otherUserDeathNotice2  + "死亡状态4"+ otherUserDeathNotice3);
	}

	/// <summary>
	/// 其他用户位置
	/// </summary>
	/// <returns>找到的其他用户位置，找不到时为(0,1,0)</returns>
	/// <param name="playerID">Player I.</param>
	public Position otherPosition(ulong playerID)
	{
		// (0,1,0) is returned when the id is not found in allUserInfo.
		Position otherPos = new Position(0,1,0);
		Debuger.LogError(LOGID.Old,"获取到的其他用户位置" + playerID);
        foreach (Elvizo.CombatMember m in allUserInfo)
        {
            Debuger.LogError(LOGID.Old, "获取到的其他用户位置"+ playerID+"fdsfdsfa"+m.Id);
            if (playerID == m.Id)
			{
				otherPos = new Position( (int)m.PostionX,(int)m.PostionY,(int)m.PostionZ);
				Debuger.LogError(LOGID.Old,"获取到的其他用户位置"+otherPos);
				// The range is stored under the player's index in userInfo, not allUserInfo, so a
				// player missing from userInfo updates no slot.
				otherGameFarthestDistance(playerID,m.CurRange);
				
                return otherPos;
			}
		}

		return otherPos;
	}
	/// <summary>
	/// 开局
	/// </summary>
	public void setStart(int x = 0)
	{
		// 100000 selects the re-entry path. It starts only reconnected members with a nonzero
		// PostionX that are not in stopEvent. Any other value, including the default 0, starts
		// every member of userInfo.
		if(x == 100000)
        {
            if (allUserInfo.Count == 0) return;
		    foreach (Elvizo.CombatMember m in allUserInfo)
		    {
			    if(m.PostionX != 0&&!stopEvent.Contains(m.Id))
			    {
				    GameController.Instance.otherUserStart(m.Id);
			    }
		    }
        }
        else
        {
            foreach (Elvizo.CombatMember m in userInfo)
            {
                GameController.Instance.otherUserStart(m.Id);
            }
        }
    }


    	/// <summary>
    	/// The pos argument is not read. Index 0 writes farthestDistance1, and indices 3 and up are
    	/// ignored. For example, an id at index 1 with range 250 sets farthestDistance2 to 250.
    	/// </summary>
    	public void otherGameFarthestDistance(ulong playerID,uint range, Position pos)
	{
		for(int i = 0; i < userInfo.Count; i++)
		{
			if(playerID == userInfo[i].Id)
			{
				if(i == 0)
				{
					farthestDistance1 = range;
				}
				else if(i == 1)
				{
					farthestDistance2 = range;
				}
				else if(i == 2)
				{
					farthestDistance3 = range;
				}
			}
		}
	}

	

		/// <summary>
		/// Same slot mapping as the three-argument overload, and it also logs.
		/// </summary>
		public void otherGameFarthestDistance(ulong playerID,uint range)
	{
        for (int i=0;i<userInfo.Count;i++)
		{
			if(playerID == userInfo[i].Id)
			{
				if(i == 0)
				{
					farthestDistance1 = range;
				}
				else if(i == 1)
				{
					farthestDistance2 = range;
				}
				else if(i == 2)
				{
					farthestDistance3 = range;
				}
			}
		}
        Debuger.Log(LOGID.Old, "DBG===============  获取到的最远位置");

    }



}
