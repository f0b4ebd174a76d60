namespace Game
{
    public class DataCharacterManager : DataTableManager<DataCharacterManager, DataCharacter>
    {
        public DataCharacter GetDataByRoleId(int roleId)
        {
            return DataList.Find(data => data.RoleId == roleId);
        }

        public DataCharacter GetDataByCharacterId(int characterId)
        {
            return DataList.Find(data => data.CharacterId == characterId);
        }
    }
}
