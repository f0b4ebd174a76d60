/*
 * Holds a level's environment, meaning its theme, placed items and two lists of spline strings,
 * and converts it to and from JSON with one static FullSerializer instance created in the static
 * constructor. It can also be built from XLevelEnvironmentData by copying every item and string
 * into new collections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using FullSerializer;
using ALLETOR;
using Config;

[fsObject]
public class LevelEnvironmentData{

	static fsSerializer serializer;	

	[fsProperty("theme")]
	public ThemeId themeId;
	[fsProperty("environmentItems")]
	public LinkedList<EnvironmentItemData> environmentItemDataList;
	[fsProperty]
	public List<string> mainSplineClones;
	[fsProperty]
	public List<string> assistantSplines;

	public LevelEnvironmentData(){

	}
	public LevelEnvironmentData(XLevelEnvironmentData xdata)
	{
		// The theme passes through an int cast, so it keeps its numeric value in the ThemeId enum.
		themeId = (ThemeId)(int)xdata.ThemeId;
		environmentItemDataList = new LinkedList<EnvironmentItemData>();
		foreach (XEnvironmentItemData xitem in xdata.EnvironmentItemDataList)
		{
			EnvironmentItemData environmentItemData = new EnvironmentItemData(xitem);
			environmentItemDataList.AddLast(environmentItemData);
		}
		mainSplineClones = new List<string>();
		foreach (string spline in xdata.MainSplineClones)
		{
			mainSplineClones.Add(spline);
		}
		assistantSplines = new List<string>();
		foreach (string spline in xdata.AssistantSplines)
		{
			assistantSplines.Add(spline);
		}
	}
	/// <summary>
	/// Leaves both spline lists null; only the item list is created.
	/// </summary>
	public LevelEnvironmentData(ThemeId themeId){
		environmentItemDataList = new LinkedList<EnvironmentItemData> ();
		this.themeId = themeId;
	}
		
	static LevelEnvironmentData(){
		serializer = new fsSerializer ();
	}

	/// <summary>
	/// Serialization problems are asserted only in debug mode; the compressed JSON is then
	/// reformatted by JsonHelper.FormatJson.
	/// </summary>
	public static string Serialize(LevelEnvironmentData serializedData){
		fsData data;
		
		var result = serializer.TrySerialize (serializedData, out data);
		
		if(DebugMode.IsDebug)
			result.AssertSuccessWithoutWarnings ();
		
		return JsonHelper.FormatJson (fsJsonPrinter.CompressedJson (data));
	}
	public static LevelEnvironmentData Deserialize(string content)
	{
		fsData data;
		// Every space character is removed before parsing.
		StringBuilder sb = new StringBuilder (content);
		sb.Replace (" ", string.Empty);
		content = sb.ToString ();
		
		var result = fsJsonParser.Parse (content, out data);
		
		if (DebugMode.IsDebug)
			result.AssertSuccessWithoutWarnings ();
		
		LevelEnvironmentData deserialized = null;
		
		result = serializer.TryDeserialize (data, ref deserialized);
		
		// Unlike the parse check, this assertion runs in every build.
		result.AssertSuccessWithoutWarnings ();
		
		return deserialized;
		
	}


}
