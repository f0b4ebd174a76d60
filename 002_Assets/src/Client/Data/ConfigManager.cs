namespace Config
{
    /// <summary>Settings of play that no table holds.</summary>
    public class ConfigManager : Singleton<ConfigManager>
    {
        /// <summary>How often a player may revive in one PvP game (the arena's ReliveCost lists a price for each).</summary>
        private const int m_MaxReviveTime = 3;

        public int GetMaxReviveTime()
        {
            return m_MaxReviveTime;
        }
    }
}
