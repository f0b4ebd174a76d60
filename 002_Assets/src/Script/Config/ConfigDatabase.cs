using UnityEngine;
using System;
using FullSerializer;

/// <summary>
/// Game-wide tuning values: tile sizes of the level grid, the jump timing threshold and the daily challenge thresholds.
/// The values come from the data file "ConfigDatabase" in the game's Resources.
/// </summary>
public class ConfigDatabase : MonoBehaviour
{
	[Serializable]
	public class LevelConfig
	{
		public float tileWidth;
		public float tileHeight;
		public float smallHeight;
	}

	[Serializable]
	public class DailyUnlockThreshold
	{
		public int noOfEasy;
		public int noOfMedium;
	}

	private static ConfigDatabase instance;

	public static ConfigDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("ConfigDatabase");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ConfigDatabase>();
			}
			return instance;
		}
	}

	public LevelConfig levelConfig;
	public float jumpTreshold;
	public DailyUnlockThreshold dailyNumberOfCompletionNeededToUnlockNextDifficulty;

	void Awake()
	{
		instance = this;
		TextAsset file = Resources.Load<TextAsset>("ConfigDatabase");
		fsData data;
		if (file != null && fsJsonParser.Parse(file.text, out data).Succeeded)
		{
			object self = this;
			new fsSerializer().TryDeserialize(data, GetType(), ref self).AssertSuccess();
		}
	}
}
