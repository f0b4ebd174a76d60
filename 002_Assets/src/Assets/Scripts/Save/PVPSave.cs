// The PvP part of the local save: best rank and score, and the counters of league, arena and fight games.
public class PVPSave
{
    public int recordedRankId;
    public int bestScoreInOneGame;
    public int scoreInOneGame;
    public int relayCount;
    public int loginDays;

    public int leagueGamesCount;
    public int victoriousLeagueGamesCount;
    public int arenaGamesCount;
    public int victoriousArenaGamesCount;
    public int fightGamesCount;
    public int victoriousFightGamesCount;

    public int lastLeagueGamePosition;
    public int championCount;
    public int leagueChestsCount;
    public int reviveInPVPCount;

    public void UpdateRankId(int rankId)
    {
        if (rankId <= recordedRankId)
        {
            return;
        }
        recordedRankId = rankId;

        Game.DataPvp_rank rank = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
        if (rank != null)
        {
            AchievementsDataManager.singleton.CheckAchievements((int)GameCondition.reachRank, rank.RankLevel);
        }
    }

    // Score gained in the game being played; the best game is kept.
    public void UpdateBestScore(int score)
    {
        scoreInOneGame += score;
        if (scoreInOneGame <= bestScoreInOneGame)
        {
            return;
        }
        bestScoreInOneGame = scoreInOneGame;
        AchievementsDataManager.singleton.CheckAchievements((int)GameCondition.gainPoints, bestScoreInOneGame);
    }
}
