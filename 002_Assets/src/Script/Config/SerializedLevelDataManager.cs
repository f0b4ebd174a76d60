/*
 * Saves and loads LevelData as JSON through FullSerializer and FileManager. Saving cleans up the
 * tile matrix, serializes it to compact JSON, reformats that text and writes the file. Loading
 * reads the text, parses it and deserializes it into a new LevelData. Serializer errors and
 * warnings are asserted only in debug mode; otherwise the result is used as it is.
 */
using UnityEngine;
using System.Collections.Generic;
using FullSerializer;
using System;

public static class SerializedLevelDataManager
{
	static fsSerializer serializer = new fsSerializer();

	static Dictionary<string, SparseMatrixTileData> cache = new Dictionary<string, SparseMatrixTileData>();
	static Dictionary<string,Dictionary<int,SplineData>> cacheCurve = new Dictionary<string, Dictionary<int, SplineData>> ();

	public static bool SaveLevelData(string fileName, LevelData levelData, FileManager.DirectoryType directoryType, FileManager.FileType fileType, bool overrideOldSave = false)
	{
		// CleanUp runs first, so the saved JSON reflects the matrix after cleanup; a level without
		// tiles is serialized unchanged.
		if(levelData.tiles != null)	levelData.tiles.CleanUp ();

		string levelDataAsJson = ALLETOR.JsonHelper.FormatJson(Serialize(levelData));
		GC.Collect ();
		return FileManager.Save(fileName, levelDataAsJson, directoryType, fileType, overrideOldSave);
	}

    public static bool RemoveLevelData(string fileName, FileManager.DirectoryType directoryType, FileManager.FileType fileType)
    {
        return FileManager.Remove(fileName, directoryType, fileType);
    }

	public static LevelData LoadLevelData(string fileName, FileManager.DirectoryType directoryType, FileManager.FileType fileType)
	{
		string levelDataAsJson = FileManager.Load(fileName, directoryType, fileType);
		LevelData levelData = Deserialize(levelDataAsJson);
		System.GC.Collect();
		return levelData;
	}

	static string Serialize(LevelData serializedLevelData)
	{
		Logger.Log("Serialize: " + serializedLevelData);
		fsData data;
		fsResult result = serializer.TrySerialize(serializedLevelData, out data);
		if (ALLETOR.DebugMode.IsDebug)
		{
			result.AssertSuccessWithoutWarnings();
		}

		// Produces JSON without whitespace, which SaveLevelData then passes through
		// JsonHelper.FormatJson before writing.
		return fsJsonPrinter.CompressedJson(data);
	}

	private static LevelData Deserialize(string content)
	{
		fsData data;
		fsResult parseResult = fsJsonParser.Parse(content, out data);

		if (ALLETOR.DebugMode.IsDebug)
		{
			parseResult.AssertSuccessWithoutWarnings();
		}
			
		LevelData instance = null;
		// With instance set to null, the serializer constructs the LevelData itself; outside debug
		// mode the result is returned unchecked.
		fsResult deserializeResult = serializer.TryDeserialize( data, ref instance); 

		if (ALLETOR.DebugMode.IsDebug)
		{
			deserializeResult.AssertSuccessWithoutWarnings();
		}

		return instance;
	}
}
