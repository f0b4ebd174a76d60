/*
 * Main level-editor panel. On open it fills the theme and aspect dropdowns, binds the two
 * environment config toggles, builds one clickable tile button per editor entry and subscribes to
 * editor events. A tile button stores its entry in LevelEditorMainGuiController.selected and moves
 * the selection marker onto itself. The SelectXTile action clicks a button by index. The info text
 * is built from the LevelEditorData last pushed through onChangedLevelEditorData, so RefreshText
 * needs that event to have fired first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class LevelEditorGUI : ElvizoPanel
{
    [SerializeField] private MyToggleGroup parentForPlatforms;
    [SerializeField] private Text infoText;
    [SerializeField] private Text layerText;
    
    
    [SerializeField] private GameObject selection;
    [SerializeField] private Text indexTextPrefab;
    [SerializeField] private Dropdown themeDrop;
    [SerializeField] private Dropdown cameraResolutionList;
    [SerializeField] private Toggle inverseSplineOffsetToggle;
	[SerializeField] private Toggle xOffsetToggle;
    private List<Button> platformButtons;
	[SerializeField] private Text warningText;
	
    public List<Button> filePanelDeactiveButtons;
    /// <summary>
    /// Keyed by ScreenResolution.ToString, so the dropdown label maps back to its ratio.
    /// </summary>
    private Dictionary<string,ScreenResolution> resolutions;
    /// <summary>
    /// Null until the first onChangedLevelEditorData call.
    /// </summary>
    private LevelEditorController.LevelEditorData editorData;
    /// <summary>
    /// Filled here with aspect ratios (16:9, 4:3) that become view3Dwidth and view3Dheight.
    /// </summary>
    public struct ScreenResolution
    {
	    public int width;
	    public int heigth;

	    public ScreenResolution(int width, int heigth)
	    {
		    this.width = width;
		    this.heigth = heigth;
	    }
	    
	    public override int GetHashCode ()
	    {
		    // Example: 16:9 hashes to 1609 and 4:3 to 403.
		    return heigth + width *100;
	    }
	    
	    public override string ToString()
	    {
		    // Yields "16:9", used as both the dictionary key and the dropdown label.
		    return width + ":" + heigth;
	    }
    }
    
    /// <summary>
    /// Dropdown listeners are cleared before being added again, so reopening the panel does not
    /// call them twice.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
	    base.OnOpened(messages);
	    warningText.text = string.Empty;
        platformButtons = new List<Button>();
        // Option indices follow the enum name order; OnThemeChange relies on the same order to map
        // back.
        List<string> themes = new List<string>(Enum.GetNames(typeof(ThemeId)));
        themeDrop.ClearOptions();
        themeDrop.AddOptions(themes);
        themeDrop.onValueChanged.RemoveAllListeners();
        themeDrop.onValueChanged.AddListener(OnThemeChange);
        
        resolutions = new Dictionary<string, ScreenResolution>();
        resolutions.Add(new ScreenResolution(16,9).ToString(), new ScreenResolution(16,9));
        resolutions.Add(new ScreenResolution(4,3).ToString(), new ScreenResolution(4,3));
        
        cameraResolutionList.ClearOptions();
        
        // Option order follows the Keys enumeration, which OnChangerResolution repeats to turn an
        // index back into a key.
        cameraResolutionList.AddOptions(new List<string>(resolutions.Keys));
        cameraResolutionList.onValueChanged.RemoveAllListeners();

        cameraResolutionList.onValueChanged.AddListener(OnChangerResolution);
		
        inverseSplineOffsetToggle.isOn = LevelEditorEnvironmentConfig.Instance.inverseSplineOffset;
        inverseSplineOffsetToggle.onValueChanged.AddListener(InverseSplineOffsetValueChange);
		
        xOffsetToggle.isOn = LevelEditorEnvironmentConfig.Instance.globalPrefabXOffset;
        xOffsetToggle.onValueChanged.AddListener(XOffsetToggleValueChange);
		
        LevelEditorInputManager.Instance.onEditorActionActivatedWithOtherdata += OnEditorActionActivated;
        LevelEditorController.Instance.onChangedLevelEditorData += OnPropertiesChanged;
        Level2DEditorController.Instance.onChangeSelectionEvent += OnChangeSelection;

        for (int i = 0; i < Prefab2DDatabase.Instance.entriesForEditor.Count; i++)
        {
            Tile prefab =
	            Prefab2DDatabase.Instance.GetTilePrefab(Prefab2DDatabase.Instance.entriesForEditor[i].type);
			Tile tile = Instantiate(prefab, parentForPlatforms.transform, false);
			Text text = Instantiate(indexTextPrefab, tile.transform, false);
			// The label shows the entry's 1-based position.
			text.text = (i + 1).ToString();
			// Only the first editor-only child that has a Text component gets the entry's text.
			for (int j = 0; j < tile.onlyInEditor.Length; j++)
			{
				Text text2 = tile.onlyInEditor[j].GetComponent<Text>();
				if (text2 != null)
				{
					text2.text = Prefab2DDatabase.Instance.entriesForEditor[i].editorOnlyText;
					break;
				}
			}

			tile.transform.localScale = Vector3.one * 1.5f;
			tile.transform.rotation = Quaternion.identity;
			Button b = tile.gameObject.AddComponent<Button>();
			MyToggle button = tile.gameObject.AddComponent<MyToggle>();
            // Copies i so each click handler keeps its own entry index instead of sharing the loop
            // variable.
            int index = i;
			b.onClick.AddListener(() =>
			{
				selection.transform.SetParent( b.transform, false);
				LevelEditorMainGuiController.Instance.selected =
					Prefab2DDatabase.Instance.entriesForEditor[index];
			});
			platformButtons.Add(b);
            parentForPlatforms.Add(button);

            // Clicking the first button selects entry 0 by default.
            if (i == 0)
                b.onClick.Invoke();
        }

        LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;
    }

    private void XOffsetToggleValueChange(bool value)
    {
	    LevelEditorEnvironmentConfig.Instance.globalPrefabXOffset = value;
    }
    private void InverseSplineOffsetValueChange(bool value)
    {
	    LevelEditorEnvironmentConfig.Instance.inverseSplineOffset = value;
    }

    private void OnLevelLoadedEvent(Level level)
    {
	    // If the value changes, the Dropdown fires onValueChanged, which reaches OnThemeChange and
	    // SetTheme.
	    themeDrop.value = (int)level.LevelData.themeId;
    }
    
    private void OnChangerResolution(int resolutionIndex)
    {
	    // Rebuilds the key list in the same order used to fill the dropdown.
	    ScreenResolution resolution =
		    resolutions[new List<string>(resolutions.Keys)[resolutionIndex]];
	    LevelEditorMainGuiController.Instance.view3Dwidth = resolution.width;
	    LevelEditorMainGuiController.Instance.view3Dheight = resolution.heigth;
    }

    /// <summary>
    /// Clears the text after 2 seconds, even if a later warning has replaced it in the meantime.
    /// </summary>
    public IEnumerator DisplayWarning(string err)
    {
	    warningText.text = err;
	    yield return new WaitForSeconds(2);
	    warningText.text = string.Empty;
    }
    
    private void OnChangeSelection(Tile obj)
    {
        RefreshText();
    }

    private void RefreshText()
    {
        // The spline name is taken from layer 0, or shows "null" when layer 0 has no spline.
        string text = string.Format(
            "Name: {0}\nSpline Name: {1}\nEnvironment name: {2}\nLayer: {3}\nLength: {4}\nSelection: {5}\nPickups: {6}\n",
            editorData.levelName,
            editorData.levelData.splinesForLayer.ContainsKey(0) ? editorData.levelData.splinesForLayer[0].prefabName : "null",
            editorData.levelData.environmentName, editorData.actualLayer,
            editorData.GetLevelMaxIndex(), Level2DEditorController.Instance.lastSelectedTileData.ToString(),
            editorData.GetPickUpNumber());
        infoText.text = text;
        // The layer label reads the controller directly, not the cached editorData.
        layerText.text = LevelEditorController.Instance.ActualLayer.ToString();
    }

    private void OnEditorActionActivated(LevelEditorActionType action, string otherData)
    {
        if (action == LevelEditorActionType.SelectXTile)
        {
            // otherData is a zero-based button index; int.Parse throws on non-numeric text.
            int index = int.Parse(otherData);
            platformButtons[index].onClick.Invoke();
        }
    }

    private void OnThemeChange(int val)
    {
	    // Maps the index to the enum name and parses it back, so gaps in the enum's numeric values
	    // do not matter.
	    LevelEditorController.Instance.SetTheme((ThemeId)Enum.Parse(typeof(ThemeId),Enum.GetNames(typeof(ThemeId))[val]));
    }

    private void OnPropertiesChanged(LevelEditorController.LevelEditorData editorData)
    {
        this.editorData = editorData;
        // Refreshes the editor indicator of every non-null tile before rebuilding the text.
        foreach (var pair in editorData.level2D.Tiles)
        {
            if (pair.Value != null)
                pair.Value.UpdateEditorIndicator();
        }
        RefreshText();
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        LevelEditorInputManager.Instance.onEditorActionActivatedWithOtherdata -= OnEditorActionActivated;
        LevelEditorController.Instance.onChangedLevelEditorData -= OnPropertiesChanged;
        Level2DEditorController.Instance.onChangeSelectionEvent -= OnChangeSelection;
    }
}
