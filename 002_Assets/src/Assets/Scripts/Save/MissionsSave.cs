// The daily missions part of the local save: the refresh the missions belong to and the progress of the current mission.
public class MissionsSave
{
    public uint missionsLastFreshTimeStamp;
    public int recordedMissionId;
    public int recordedMissionIndex;
    public int recordedMissionProcess;

    public void SetMissionDataSave(uint timeStamp, int missionId, int missionIndex, int process)
    {
        missionsLastFreshTimeStamp = timeStamp;
        recordedMissionId = missionId;
        recordedMissionIndex = missionIndex;
        recordedMissionProcess = process;
    }

    public int GetProcess(uint missionId)
    {
        if (recordedMissionId != (int)missionId)
        {
            return 0;
        }
        return recordedMissionProcess;
    }

    // The progress recorded belongs to the mission in hand.
    public void SaveMissionsData()
    {
        MissionsDataManager missionsData = MissionsDataManager.singleton;
        if (missionsData.currentMission == null)
        {
            return;
        }
        recordedMissionId = missionsData.currentMission.Id;
        recordedMissionIndex = missionsData.missionIndex;
    }
}
