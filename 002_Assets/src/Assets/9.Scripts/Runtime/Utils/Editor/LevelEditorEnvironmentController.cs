/*
 * Runs the level editor's environment workflow: in response to editor actions and level loads it
 * builds main assistant splines, derives assistant splines from them, scatters environment prefabs
 * along those splines, and saves or reloads the result. The generation actions feed each other in
 * order. GenerateEnvironmentAlternativeMainSpline fills data.mainAssistantSplines,
 * GenerateEnvironmentAssistantSpline turns each of those into one layer of assistant splines, and
 * GenerateEnvironment walks those layers. Placement state is shared through the fields
 * createdSelected and lastGeneratedPrefabDataType, which GenerateEnvironment, ValidPosition,
 * CreateEvironmentItem and GetRandomPrefabData read and reset. Saving takes the
 * EnvironmentManager's current items plus spline data and writes them through FileManager, in a
 * second byte format when the name contains "endless".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class LevelEditorEnvironmentController : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, assigned in Awake or found lazily by Instance.
	/// </summary>
	private static LevelEditorEnvironmentController instance;
	public EnvironmentControllerData data;
	/// <summary>
	/// environmentPrefab of the last random pick; GetRandomPrefabData avoids repeating it, and
	/// ValidPosition clears it while a spline has no placed item yet.
	/// </summary>
	private string lastGeneratedPrefabDataType;
	/// <summary>
	/// When true, the next sample step draws a fresh prefab and spacing. It is set back to true
	/// after every placed item, so a rejected pick is retried unchanged at later steps.
	/// </summary>
	private bool createdSelected = true;

	public static LevelEditorEnvironmentController Instance
	{
		get
		{
			// Unity's == also treats a destroyed controller as null, so the scene is searched
			// again in that case.
			if (instance == null)
			{
				instance = FindObjectOfType<LevelEditorEnvironmentController>();
			}

			return instance;
		}
	}

	/// <summary>
	/// Always clears the current items and assistant splines first. With a null name it only clears
	/// and refreshes. Otherwise EnvironmentManager fills data.levelEnvironmentData through the out
	/// parameter, and the saved assistant spline prefabs are reloaded.
	/// </summary>
	public IEnumerator LoadEnvironment(string name)
	{
		// RemoveAllEnvironmentItem also nulls EnvironmentName, which is restored just below when a
		// name is given.
		yield return StartCoroutine(RemoveAllEnvironmentItem());
		LevelEditorCurvyController.Instance.DeleteAllAssistantGameSpline();
		if (name != null)
		{
			data.levelEnvironmentName = name;
			LevelEditorController.Instance.EnvironmentName = data.levelEnvironmentName;
			EnvironmentManager.Instance.LoadEnvironment(name, LevelEditorController.Instance.ThemeID,
				LevelEditorController.Instance.GetLevelMinHeight(), LevelEditorCurvyController.Instance.ActualSpline().CurvySpline, out data.levelEnvironmentData);
			data.mainAssistantSplines = new List<GameSpline>();
			List<GameSpline> tmp = new List<GameSpline>();
			data.assistantSplinesLayers = new List<Splines>();
			if (data.levelEnvironmentData.assistantSplines != null)
			{
				foreach (string s in data.levelEnvironmentData.assistantSplines)
				{
					tmp.Add(LevelEditorCurvyController.Instance.LoadGameSplinePrefab(
						s, LevelEditorCurvyController.SplineType.Assitanat));
				}
			}
			// All loaded splines go into a single layer at index 0, which is empty when the save
			// lists no assistant splines.
			data.assistantSplinesLayers.Add(new Splines(tmp));
		}

		LevelEditorController.Instance.RefreshData();
	}

	public void RemoveEnvironmentSaveFile(string fileName)
	{
		FileManager.Remove(fileName, FileManager.DirectoryType.ResourcesDirectory,
			FileManager.FileType.EnvironmentSave);
	}

	/// <summary>
	/// Produces one main assistant spline per layer; GenerateAssistantGameSplines and
	/// GenerateEnvironment iterate this list.
	/// </summary>
	private IEnumerator GenerateMainAssistantSplines()
	{
		data.mainAssistantSplines = LevelEditorCurvyController.Instance.CreateMainAssistantSplines();
		yield return null;
	}

	/// <summary>
	/// Per layer, creates one assistant spline for each theme EnvironmentSplineData entry. This
	/// keeps assistantSplinesLayers[layer].assistantSplines[i] aligned with splineDataList[i],
	/// which GenerateEnvironment indexes in parallel.
	/// </summary>
	private IEnumerator GenerateAssistantGameSplines()
	{
		LevelEditorCurvyController.Instance.DeleteAllAssistantGameSpline();
		data.assistantSplinesLayers = new List<Splines>();
		for (int layer = 0; layer < data.mainAssistantSplines.Count; layer++)
		{
			var themeData = LevelEditorEnvironmentConfig.Instance.GetThemeData(LevelEditorController.Instance.ThemeID);
			List<GameSpline> tmp = new List<GameSpline>();
			List<LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData> splineData = themeData.splineDataList;
			for (int i = 0; i < splineData.Count; i++)
			{
				tmp.Add(LevelEditorCurvyController.Instance.CreateAssistantGameSpline(
					LevelEditorEnvironmentConfig.Instance.inverseSplineOffset, splineData[i].mainSplineAndThisDistance, splineData[i].firstControlPointOffset,
					splineData[i].lastControlPointOffset, Vector3.right, data.mainAssistantSplines[layer]));
			}
			data.assistantSplinesLayers.Add(new Splines(tmp));
		}
		yield return null;
	}

	/// <summary>
	/// Walks each assistant spline in parameter steps of 0.01. At each step it tries to place the
	/// current random pick, and accepted picks are created immediately, so later checks see them.
	/// </summary>
	private IEnumerator GenerateEnvironment()
	{
		float splineStep = 0.01f;
		yield return StartCoroutine(RemoveAllEnvironmentItem());
		// Starts from empty data; each CreateEvironmentItem call replaces it with
		// EnvironmentManager's current items.
		data.levelEnvironmentData = new LevelEnvironmentData(LevelEditorController.Instance.ThemeID);
		for (int layer = 0; layer < data.mainAssistantSplines.Count; layer++)
		{
			LevelEditorEnvironmentConfig.ThemeData themeData = LevelEditorEnvironmentConfig.Instance.GetThemeData(LevelEditorController.Instance.ThemeID);
			List<LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData> splineDataList = themeData.splineDataList;
			// Interpolation waits until the layer's first assistant spline reports initialized,
			// and then another half second.
			while(!data.assistantSplinesLayers[layer].assistantSplines[0].CurvySpline.IsInitialized)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i < splineDataList.Count; i++)
			{
				// True until the first item on this spline is placed; ValidPosition then skips the
				// spacing check against the previous item.
				bool newSpline = true;
				LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData randomPrefabData = null;
				float distance = 0;
				
				// Null splines are skipped, but i still advances, keeping spline and config
				// indices aligned.
				if(data.assistantSplinesLayers[layer].assistantSplines[i] == null)
				{
					continue;
				}

				float step = 0;
				while (step <= 1)
				{
					// The step is advanced before sampling, so t = 0 is never sampled.
					step += splineStep;
					Vector3 wordPosition = data.assistantSplinesLayers[layer].assistantSplines[i].CurvySpline.Interpolate(step);
					// A pick is kept across steps until it is placed, so the same prefab and
					// spacing are tried further along the spline.
					if (createdSelected || randomPrefabData == null)
					{
						randomPrefabData = GetRandomPrefabData(splineDataList[i].environmentPrefabDataList);
						// The spline's own spacing range applies only when
						// overrideEnvironmentDistance is set; otherwise the theme default range is
						// used.
						distance = splineDataList[i].overrideEnvironmentDistance ? GetRandNumber(splineDataList[i].environmentDistanceMinMax) : GetRandNumber(themeData.defaultEnvironmentDistanceMinMax);
						createdSelected = false;
					}

					if (ValidPosition(newSpline, splineDataList[i], randomPrefabData, wordPosition, distance, layer))
					{
						newSpline = false;
						CreateEvironmentItem(splineDataList[i], randomPrefabData, wordPosition,
							data.assistantSplinesLayers[layer].assistantSplines[i].CurvySpline.GetTangent(step));
					}
				}
			}
		}

		// Static batching runs once, after every layer has been filled.
		StaticBatchingUtility.Combine(EnvironmentManager.Instance.staticEnvironmentRoot.gameObject);
	}

	/// <summary>
	/// Applies up to three rejections. The first is spacing from the last item, the second is
	/// overlap with any item, and the third is overlap with any tile of the layer. The candidate
	/// radius is the prefab radius times a fresh random scale, drawn separately from the scale that
	/// CreateEvironmentItem later uses.
	/// </summary>
	private bool ValidPosition(bool newSpline, LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData splineData,
		LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData prefabData, Vector3 wordPosition, float distance, int layer)
	{
		// Example: radius 0.5 with a drawn scale of 2 gives 1.0.
		float selectedPrefabRadius = EnvironmentManager.Instance.GetEnvironmentPrefabData(prefabData.environmentPrefab).radius * GetRandNumber(prefabData.environmentPrefabMinMaxScaleMultiplier);

		if (!newSpline)
		{
			// The list's last entry is the most recently created item, which on a non-new spline
			// lies on this spline.
			EnvironmentItemData lastEnvironmentItemData =
				data.levelEnvironmentData.environmentItemDataList.Last.Value;
			float lastEnvironmentItemSelectedPrefabRadius =
				EnvironmentManager.Instance.GetEnvironmentPrefabData(lastEnvironmentItemData.environmentType).radius *
				lastEnvironmentItemData.scaleMultiplier;
			// Example: a last radius of 1.2, a candidate of 1.0 and a distance of 3 require at
			// least 5.2 units between them.
			if (Vector3.Distance(lastEnvironmentItemData.position, wordPosition) <
			    lastEnvironmentItemSelectedPrefabRadius + selectedPrefabRadius + distance)
			{
				return false;
			}
		}
		else
		{
			// While no item is placed on this spline, the repeat-avoidance memory is cleared.
			lastGeneratedPrefabDataType = null;
		}

		// Env Elements to Env Elements
		if (prefabData.checkConflictWithExistsEnvironmentElements &&
		    splineData.checkConflictWithExistsEnvironmentElements)
		{
			foreach (EnvironmentItemData environmentItemData in data.levelEnvironmentData.environmentItemDataList)
			{
				float envItemSelectedPrefabRadius =
					EnvironmentManager.Instance.GetEnvironmentPrefabData(environmentItemData.environmentType).radius *
					environmentItemData.scaleMultiplier;
				if (Vector3.Distance(environmentItemData.position, wordPosition) <
				    envItemSelectedPrefabRadius + selectedPrefabRadius)
				{
					return false;
				}
			}
		}

		// Env Elements to Game Platforms
		if (prefabData.checkConflictWithGamePlatforms && splineData.checkConflictWithGamePlatforms)
		{
			int length = LevelEditorController.Instance.GetLevelLength(layer);
			// Each tile counts as a circle of radius 1.
			float minGamePrefabRadiusForXAxis = 1;

			// Scans columns 0 to length inclusive and, in each, rows 0 to that column's max height
			// inclusive.
			for (int x = 0; x <= length; x++)
			{
				int verticalLength = LevelEditorController.Instance.GetLevelMaxHeight(x);
				for (int y = 0; y <= verticalLength; y++)
				{
					Position position = new Position(x, y,layer);
					Tile tile = LevelEditorController.Instance.GetTileWithPosition(position);
					if (tile != null)
					{
						if (Vector3.Distance(wordPosition,
							    LevelEditorController.Instance.GetWorldCoordsForPosition(position).position)
						    < minGamePrefabRadiusForXAxis + selectedPrefabRadius)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Places the item at the spline point facing the tangent. It then shifts the item in its own
	/// local space and finally overwrites its rotation. Because the translation comes first, the
	/// offset follows the tangent frame rather than the final rotation.
	/// </summary>
	private void CreateEvironmentItem(LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData splineData, LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData prefabData,
		Vector3 wordPosition, Vector3 tangent)
	{
		bool overrideRotation = prefabData.overrideEnvironmentRotationOffsetMinMaxYaxisIncrease;
		Vector2 defualtRotateIncriment = splineData.defaultEnvironmentRotationOffsetMinMaxYaxisIncrease;
		Vector2 prefabRotateIncriment = prefabData.rotationOffsetMinMaxYaxisIncrease;
		bool overridePosition = prefabData.overrideEnvironmentPositionOffsetMinMaxXaxis;
		Vector2 defualtPositionOffsetX = splineData.defaultEnvironmentPositionOffsetMinMaxXaxis;
		Vector2 prefabPositionOffsetX = prefabData.positionOffsetMinMaxXaxis;
		bool overridePositionY = prefabData.overrideEnvironmentPositionOffsetMinMaxYaxis;
		Vector2 defualtPositionOffsetY = splineData.defaultEnvironmentPositionOffsetMinMaxYaxis;
		Vector2 prefabPositionOffsetY = prefabData.positionOffsetMinMaxYaxis;

		float offsetX = overridePosition ? GetRandNumber(prefabPositionOffsetX) : GetRandNumber(defualtPositionOffsetX);
		float offsetY = overridePositionY ? GetRandNumber(prefabPositionOffsetY) : GetRandNumber(defualtPositionOffsetY);

		// The X offset is mirrored when inverseSplineOffset is on and dropped entirely when
		// globalPrefabXOffset is off.
		Vector3 positionOffset = new Vector3(LevelEditorEnvironmentConfig.Instance.inverseSplineOffset ? -1 * offsetX : offsetX, offsetY, 0);
		if (!LevelEditorEnvironmentConfig.Instance.globalPrefabXOffset)
		{
			positionOffset.x = 0;
		}

		Quaternion rotation = Quaternion.LookRotation(tangent);
		
		Vector3 position = wordPosition;

		// This multiplier is stored in the item data, and ValidPosition uses it for the radius of
		// existing neighbours.
		float scaleMultiplier = GetRandNumber(prefabData.environmentPrefabMinMaxScaleMultiplier) * splineData.defaultEnvironmentScaleMultiplier;
		Vector3 scale = EnvironmentManager.Instance.GetEnvironmentPrefabData(prefabData.environmentPrefab).defaultScale *
		                scaleMultiplier;

		EnvironmentItemData environmentItemData = new EnvironmentItemData(
			prefabData.environmentPrefab, position, scale,
			scaleMultiplier, rotation);

		EnvironmentItem environmentItem = EnvironmentManager.Instance.CreateEnvironmentItem(environmentItemData);

		environmentItem.transform.Translate(positionOffset, Space.Self);

		// With rotateByAngle the tangent facing is discarded for a pure Y rotation. Otherwise the
		// rotation is tangent, then the prefab's default rotation, then a random Y increment from
		// the prefab or spline range.
		environmentItem.transform.rotation = splineData.rotateByAngle ? 
			Quaternion.identity * Quaternion.Euler(0, AngleRotation(splineData), 0) 
			: environmentItem.transform.rotation
		        * Quaternion.Euler(EnvironmentManager.Instance.GetEnvironmentPrefabData(prefabData.environmentPrefab).defaultRotation.eulerAngles)
		        * Quaternion.Euler(new Vector3(0, GetRandNumber(overrideRotation ? prefabRotateIncriment: defualtRotateIncriment) , 0));

		// Triggers a fresh prefab and spacing draw at the next step.
		createdSelected = true;

		// Refreshes levelEnvironmentData so the new item counts in later ValidPosition checks.
		UpdateEnvironmentData();
	}

	/// <summary>
	/// Picks a random multiple of angle with a random sign. Example: angle 90 gives a loopCount of
	/// 4, multiples 0 to 4 and results from -360 to 360. The int cast truncates, so angle 70 gives
	/// 5 and at most 350.
	/// </summary>
	private float AngleRotation(LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData splineData)
	{
		int loopCount = (int) (360 / (splineData.angle));
		// The integer Range(0, 2) returns 0 or 1, so 0 means a negative sign.
		return UnityEngine.Random.Range(0, loopCount + 1) * splineData.angle * (UnityEngine.Random.Range(0, 2) <= 0 ? -1 : 1);
	}
	
	/// <summary>
	/// Float Range is inclusive at both ends; x is the minimum and y the maximum.
	/// </summary>
	private float GetRandNumber(Vector2 minMax)
	{
		return UnityEngine.Random.Range(minMax.x, minMax.y);
	}
	
	/// <summary>
	/// Also nulls EnvironmentName, so the level no longer names an environment.
	/// </summary>
	private IEnumerator RemoveAllEnvironmentItem()
	{
		LevelEditorController.Instance.EnvironmentName = null;
		EnvironmentManager.Instance.RemoveAllEnvironmentItem();
		yield return null;
	}
	
	/// <summary>
	/// Weighted threshold pick. A draw r in [0, 1] is capped at the highest eligible weight, and
	/// random entries are then tried until one has weight &gt;= r and differs from the previous
	/// prefab. Example: with weights 0.2 and 0.8 and r = 0.5, only the 0.8 entry can be accepted.
	/// The previous prefab is allowed again only when every entry shares it.
	/// </summary>
	private LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData GetRandomPrefabData(List<LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData> prefabDataList)
	{
		LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData selectedPrefabData = null;
		float randomWeight = UnityEngine.Random.Range(0f, 1f);
		var eligible = prefabDataList.Where(p => p.environmentPrefab != lastGeneratedPrefabDataType).ToList();
		bool allowRepeat = eligible.Count == 0;
		randomWeight = Mathf.Min(randomWeight, (allowRepeat ? prefabDataList : eligible).Max(p => p.weight));
		while (selectedPrefabData == null)
		{
			LevelEditorEnvironmentConfig.ThemeData.EnvironmentSplineData.EnvironmentPrefabData prefabData = prefabDataList[UnityEngine.Random.Range(0, prefabDataList.Count)];
			if (prefabData.weight >= randomWeight && (allowRepeat || prefabData.environmentPrefab != lastGeneratedPrefabDataType))
			{
				lastGeneratedPrefabDataType = prefabData.environmentPrefab;
				selectedPrefabData = prefabData;
			}
		}

		return selectedPrefabData;
	}

	/// <summary>
	/// Syncs the items first. When no name exists, or on save-as, it names the file "Environment_"
	/// plus the level name. The FileManager.Save result decides whether the caller shows the saved
	/// message.
	/// </summary>
	private bool SaveEnvironment(bool saveAs = false)
	{
		UpdateEnvironmentData();
		if (saveAs ||
		    data.levelEnvironmentName == null)
		{
			data.levelEnvironmentName = GenerateName();
		}

		LevelEditorController.Instance.EnvironmentName = data.levelEnvironmentName;
		data.levelEnvironmentData.assistantSplines = LevelEditorCurvyController.Instance.SaveAssistantGameSplines();
		data.levelEnvironmentData.mainSplineClones = LevelEditorCurvyController.Instance.SaveMainSplineClones();
		// Names containing "endless" are written as XLevelEnvironmentData bytes; all others use
		// LevelEnvironmentData.Serialize.
		if (data.levelEnvironmentName.Contains("endless"))
		{
			var xdata = new Config.XLevelEnvironmentData(data.levelEnvironmentData);
			return FileManager.Save(data.levelEnvironmentName, Config.XLevelEnvironmentData.SerializeToBytes(xdata), 
				FileManager.DirectoryType.ResourcesDirectory,
				FileManager.FileType.EnvironmentSave, true);
		}
		return FileManager.Save(data.levelEnvironmentName, LevelEnvironmentData.Serialize(data.levelEnvironmentData),
			FileManager.DirectoryType.ResourcesDirectory,
			FileManager.FileType.EnvironmentSave, true);
	}

	private void UpdateEnvironmentData()
	{
		data.levelEnvironmentData = EnvironmentManager.Instance.UpdateEnvironmentData();
	}

	/// <summary>
	/// Subscribes to the level-loaded and editor-action events, so LevelEditorController and
	/// LevelEditorInputManager must be reachable when this awakes.
	/// </summary>
	void Awake()
	{
		instance = this;
		LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;
		LevelEditorInputManager.Instance.onEditorActionActivated += OnEditorActionActivated;
	}

	private void OnLevelLoadedEvent(Level level)
	{
		// A null environment name makes LoadEnvironment only clear the scene.
		data.levelEnvironmentName = level.LevelData.environmentName;
		StartCoroutine(LoadEnvironment(level.LevelData.environmentName));
	}

	[System.Serializable]
	public class EnvironmentControllerData
	{
		public int assistantLayer;
		public string levelEnvironmentName;
		public LevelEnvironmentData levelEnvironmentData;
		public List<GameSpline> mainAssistantSplines;

		public List<Splines> assistantSplinesLayers;
	}

	/// <summary>
	/// Each action is checked independently; the save message appears only when the save succeeds.
	/// </summary>
	private void OnEditorActionActivated(LevelEditorActionType levelEditorActionType)
	{
		if (levelEditorActionType == LevelEditorActionType.GenerateEnvironmentAlternativeMainSpline)
		{
			StartCoroutine(GenerateMainAssistantSplines());
		}

		if (levelEditorActionType == LevelEditorActionType.GenerateEnvironmentAssistantSpline)
		{
			StartCoroutine(GenerateAssistantGameSplines());
		}

		if (levelEditorActionType == LevelEditorActionType.GenerateEnvironment)
		{
			StartCoroutine(GenerateEnvironment());
		}

		if (levelEditorActionType == LevelEditorActionType.SaveEnvironment && SaveEnvironment())
		{
			LevelEditorMainGuiController.Instance.ShowWarning(string.Format("Environment [{0}] saved!", data.levelEnvironmentName));
		}

		if (levelEditorActionType == LevelEditorActionType.SaveAsEnvironment && SaveEnvironment(true))
		{
			LevelEditorMainGuiController.Instance.ShowWarning(string.Format("Environment [{0}] saved!", data.levelEnvironmentName));
		}

		if (levelEditorActionType == LevelEditorActionType.ClearAllEnvironment)
		{
			StartCoroutine(RemoveAllEnvironmentItem());
		}
	}

	string GenerateName()
	{
		return "Environment_" + LevelEditorController.Instance.LevelName;
	}

	[System.Serializable]
	public class Splines
	{
		public List<GameSpline> assistantSplines;

		public Splines(List<GameSpline> assistantSplines)
		{
			this.assistantSplines = assistantSplines;
		}
	}
}
