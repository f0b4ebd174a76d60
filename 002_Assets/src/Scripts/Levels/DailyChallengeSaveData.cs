using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// A daily challenge level kept as a file: the segments it is built from, in order.
/// </summary>
[fsObject]
public class DailyChallengeSaveData
{
	static fsSerializer serializer = new fsSerializer();

	[fsProperty] public List<LevelData> segments = new List<LevelData>();

	public static DailyChallengeSaveData Deserialize(string content)
	{
		fsData data;
		fsJsonParser.Parse(content, out data).AssertSuccess();
		DailyChallengeSaveData deserialized = null;
		serializer.TryDeserialize(data, ref deserialized).AssertSuccess();
		return deserialized;
	}
}
