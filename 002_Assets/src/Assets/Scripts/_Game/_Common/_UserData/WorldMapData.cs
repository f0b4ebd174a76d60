/*
 * Stores one LevelUnlock record for each level, keyed by pack and level number, and creates both
 * the dictionary and its entries only when they are first asked for.
 */
using System.Collections.Generic;
using FullSerializer;

[fsObject("1")]
public class WorldMapSaveData : GameSaveData
{
  public Dictionary<GameSaveData.LevelId, LevelUnlock> levelUnlockExtraCondition;

  public WorldMapSaveData() { }

  /// <summary>
  /// The field is null after the constructor, so code should read through this property, which
  /// creates the dictionary on first access and never returns null.
  /// </summary>
  public Dictionary<GameSaveData.LevelId, LevelUnlock> LevelUnlockExtraCondition
  {
    get
    {
      if (levelUnlockExtraCondition == null)
      {
        levelUnlockExtraCondition = new Dictionary<GameSaveData.LevelId, LevelUnlock>();
      }
      return levelUnlockExtraCondition;
    }
  }

  /// <summary>
  /// Hides the base factory with `new` rather than overriding it, so calls made through
  /// GameSaveData.CreateEmpty still reach the base method.
  /// </summary>
  new public static WorldMapSaveData CreateEmpty()
  {
    WorldMapSaveData result = new WorldMapSaveData();
    return result;
  }

  /// <summary>
  /// This is a read that can write: a level with no record gets a fresh default LevelUnlock added
  /// and returned, so the same instance comes back on later calls.
  /// </summary>
  public LevelUnlock GetProgressForLevel(int levelPackNumber, int levelNumber)
  {
    LevelUnlock progress = null;
    if (!LevelUnlockExtraCondition.TryGetValue(new GameSaveData.LevelId(levelPackNumber, levelNumber), out progress))
    {
      progress = new LevelUnlock();
      LevelUnlockExtraCondition.Add(new GameSaveData.LevelId(levelPackNumber, levelNumber), progress);
    }
    return progress;
  }
}
