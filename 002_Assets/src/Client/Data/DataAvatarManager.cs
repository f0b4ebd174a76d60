namespace Game
{
    public class DataAvatarManager : DataTableManager<DataAvatarManager, DataAvatar>
    {
        public DataAvatar GetDataByAvatarId(int avatarId)
        {
            return DataList.Find(data => data.AvatarId == avatarId);
        }

        public DataAvatar GetDataBySource(int source)
        {
            return DataList.Find(data => data.Source == source);
        }

        public DataAvatar GetDataByMissionId(int missionId)
        {
            return DataList.Find(data => data.MissionId == missionId);
        }
    }
}
