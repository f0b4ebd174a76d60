using System;
using System.Collections;
using System.Collections.Generic;
using Config;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// The scenery around a level: the theme's background with its ground, and the environment items of the level's
/// environment file (FileManager, EnvironmentSave; binary for "endless" files). Item prefabs are EnvironmentItems in
/// Resources ("EnvironmentItems/&lt;type&gt;"); a missing one is made as a plain object.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
	private static EnvironmentManager instance;

	public string environmentName;
	public Transform staticEnvironmentRoot;

	private bool isEditor;
	private ThemeId themeId;
	private int minHeight;
	private Background background;
	private List<EnvironmentItem> items = new List<EnvironmentItem>();
	private Dictionary<string, EnvironmentItem> prefabs = new Dictionary<string, EnvironmentItem>();

	public static EnvironmentManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<EnvironmentManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		if (staticEnvironmentRoot == null)
		{
			staticEnvironmentRoot = new GameObject("Static Environment").transform;
			staticEnvironmentRoot.SetParent(transform, false);
		}
	}

	public void Initialize(bool isEditor, ThemeId themeId, int minHeight = 0, CurvySpline spline = null)
	{
		this.isEditor = isEditor;
		this.minHeight = minHeight;
		if (background != null && this.themeId == themeId)
		{
			CreateGround(spline);
			return;
		}
		this.themeId = themeId;
		if (background != null)
		{
			Destroy(background.gameObject);
			background = null;
		}
		ThemeData theme = PrefabDatabase.Instance.GetThemeForId(themeId);
		if (theme != null && theme.background != null)
		{
			background = Instantiate(theme.background, transform);
			background.Initialize(isEditor);
		}
		if (spline != null)
		{
			CreateGround(spline);
		}
	}

	/// <summary>Lays the theme's ground under the start of the spline, at the level's lowest height.</summary>
	public void CreateGround(CurvySpline spline)
	{
		if (background == null || background.Ground == null || spline == null)
		{
			return;
		}
		Vector3 start = spline.Interpolate(0f);
		float y = (minHeight - 1) * ConfigDatabase.Instance.levelConfig.tileHeight;
		background.Ground.transform.position = new Vector3(start.x, y, start.z);
	}

	public void LoadEnvironment(string name, ThemeId themeId, int minHeight)
	{
		LevelEnvironmentData data;
		LoadEnvironment(name, themeId, minHeight, null, out data);
	}

	public void LoadEnvironment(string name, ThemeId themeId, int minHeight, CurvySpline spline, out LevelEnvironmentData data)
	{
		Initialize(isEditor, themeId, minHeight, spline);
		environmentName = name;
		data = ReadEnvironment(name);
		foreach (EnvironmentItemData itemData in data.environmentItemDataList)
		{
			CreateEnvironmentItem(itemData);
		}
	}

	/// <summary>Loads an environment made for a segment whose spline starts at the origin onto the given spline.</summary>
	public IEnumerator LoadEnvironment(string name, CurvySpline spline, Action<List<EnvironmentItem>> onSuccess, Action onFail, int itemsPerFrame)
	{
		LevelEnvironmentData data;
		try
		{
			data = ReadEnvironment(name);
		}
		catch (Exception e)
		{
			Logger.LogException(e);
			onFail();
			yield break;
		}

		Vector3 offset = spline != null ? spline.Interpolate(0f) : Vector3.zero;
		List<EnvironmentItem> created = new List<EnvironmentItem>();
		foreach (EnvironmentItemData itemData in data.environmentItemDataList)
		{
			EnvironmentItem item = CreateEnvironmentItem(itemData);
			item.SetPosition(itemData.position + offset);
			created.Add(item);
			if (itemsPerFrame > 0 && created.Count % itemsPerFrame == 0)
			{
				yield return null;
			}
		}
		onSuccess(created);
	}

	LevelEnvironmentData ReadEnvironment(string name)
	{
		if (name.Contains("endless"))
		{
			byte[] bytes = FileManager.LoadBytes(name, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.EnvironmentSave);
			return new LevelEnvironmentData(XLevelEnvironmentData.Deserialize(bytes));
		}
		string content = FileManager.Load(name, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.EnvironmentSave);
		return LevelEnvironmentData.Deserialize(content);
	}

	public EnvironmentItem.PrefabData GetEnvironmentPrefabData(string name)
	{
		EnvironmentItem prefab = GetPrefab(name);
		if (prefab != null && prefab.data != null && prefab.data.resourcePath == name)
		{
			return prefab.data;
		}
		EnvironmentItem.PrefabData data = new EnvironmentItem.PrefabData();
		data.resourcePath = name;
		data.defaultScale = prefab != null ? prefab.transform.localScale : Vector3.one;
		data.defaultRotation = prefab != null ? prefab.transform.rotation : Quaternion.identity;
		return data;
	}

	public EnvironmentItem CreateEnvironmentItem(EnvironmentItemData itemData)
	{
		EnvironmentItem prefab = GetPrefab(itemData.environmentType);
		EnvironmentItem item = prefab != null
			? Instantiate(prefab)
			: new GameObject(itemData.environmentType).AddComponent<EnvironmentItem>();
		item.Initialize(itemData.environmentType, "Environment", isEditor);
		item.SetParent(staticEnvironmentRoot);
		item.SetPosition(itemData.position);
		item.SetRotation(itemData.rotation);
		item.SetLoacalScale(itemData.localScale);
		items.Add(item);
		return item;
	}

	EnvironmentItem GetPrefab(string name)
	{
		EnvironmentItem prefab;
		if (!prefabs.TryGetValue(name, out prefab))
		{
			prefab = Resources.Load<EnvironmentItem>("EnvironmentItems/" + name);
			prefabs[name] = prefab;
		}
		return prefab;
	}

	public void RemoveAllEnvironmentItem()
	{
		foreach (EnvironmentItem item in items)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		items.Clear();
		environmentName = null;
	}

	public LevelEnvironmentData UpdateEnvironmentData()
	{
		LevelEnvironmentData data = new LevelEnvironmentData(themeId);
		foreach (EnvironmentItem item in items)
		{
			if (item != null)
			{
				Vector3 scale = item.transform.localScale;
				float multiplier = item.data.defaultScale.x != 0f ? scale.x / item.data.defaultScale.x : 1f;
				data.environmentItemDataList.AddLast(new EnvironmentItemData(item.data.resourcePath, item.transform.position, scale, multiplier, item.transform.rotation));
			}
		}
		return data;
	}
}
