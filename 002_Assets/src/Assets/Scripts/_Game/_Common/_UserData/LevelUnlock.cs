/// <summary>
/// Holds one per-level flag, serialized under the short key "uc" and false by default.
/// </summary>
[FullSerializer.fsObject]
public class LevelUnlock
{
  [FullSerializer.fsProperty("uc")]
  public bool isUnlockedExtraConditionMet;

  public LevelUnlock()
  {
    this.isUnlockedExtraConditionMet = false;
  }
}
