using System;
using System.Collections.Generic;
using Elvizo;

/// <summary>The real-fight room as the server last reported it, and the answers to the room requests.</summary>
public class FightingDataManager
{
    private static FightingDataManager mInstance;

    public static FightingDataManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new FightingDataManager();
            }
            return mInstance;
        }
    }

    public int roomID;
    public int backGameTime;
    public int quickMatchTime = 30;
    public int readyTime = 15;
    public List<RoomMemberCreate> roomMembers = new List<RoomMemberCreate>();

    /// <summary>The answer to a room request: its MSGID and the error code (0 when done).</summary>
    public Action<int, int> onMatchRes;
    public Action onMembersListUpdated;
}
