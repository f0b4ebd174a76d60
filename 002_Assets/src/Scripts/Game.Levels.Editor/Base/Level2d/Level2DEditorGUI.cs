/*
 * Draws a pooled marker object over each selected tile of the 2D editor and shows a warning on
 * invalid selections. A selection change only sets a flag, and a coroutine started in Start
 * rebuilds all markers when the flag is set, at most once per frame. An editor data change instead
 * asks each existing tile under the selection to update its own indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean;


public class Level2DEditorGUI : MonoBehaviour {
	[SerializeField]
	private GameObject prefabForSelection;
	[SerializeField]
	private GameObject parent;
	[SerializeField, HideInInspector]
	private float tileWidth;
	[SerializeField, HideInInspector]
	private float tileHeight;
	List<ActiveSelectionObject> currentlyActive;

	bool needSelectionRefresh;
	/// <summary>
	/// Subscribes through Level2DEditorController.Instance, whose getter finds the controller in
	/// the scene even if that controller's Awake has not run yet.
	/// </summary>
	void Awake () {
		Level2DEditorController.Instance.onChangeSelectionEvent += OnSelectionChange;
		Level2DEditorController.Instance.onInvalidSelection += OnInvalidSelection;
		LevelEditorController.Instance.onChangedLevelEditorData += OnEditorDataChange; 
		parent = Level2DEditorController.Instance.levelRoot;
		tileWidth = Prefab2DDatabase.Instance.tileWidth;
		tileHeight = Prefab2DDatabase.Instance.tileHeight;
		currentlyActive = new List<ActiveSelectionObject> ();

	}
	void Start(){
		StartCoroutine (RefreshSelectionRoutine ());
	}
	void OnEditorDataChange (LevelEditorController.LevelEditorData data)
	{
		foreach (TileData tileData in Level2DEditorController.Instance.SelectedTiles) {
			Tile tile = LevelEditorController.Instance.GetTileWithPosition(tileData.position);
			if(tile != null)
				tile.UpdateEditorIndicator();
		}
	}
	void OnInvalidSelection(Position pos){
		LevelEditorMainGuiController.Instance.ShowWarning ("Invalid selection");
	}
	/// <summary>
	/// Checks the flag each frame, so several selection changes within one frame cause a single
	/// rebuild.
	/// </summary>
	IEnumerator RefreshSelectionRoutine(){
		while(true){
			if(needSelectionRefresh){
				RefreshSelection();
				needSelectionRefresh = false;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Returns every marker to LeanPool with no delay before forgetting them.
	/// </summary>
	private void ClearSelection() {
		foreach (ActiveSelectionObject currentActiveObject in currentlyActive) {
			LeanPool.Despawn (currentActiveObject.activeObject, 0);
		}
		currentlyActive.Clear();
	}

	/// <summary>
	/// Rebuilds markers from scratch; with tileWidth 2 and tileHeight 1, a tile at (3,2) gets a
	/// marker at (6,1,0), the row shifted down by one to match the offset used when picking cells.
	/// </summary>
	private void RefreshSelection() {
		ClearSelection();
		if(Level2DEditorController.Instance.SelectedTiles == null)
			return;
		LinkedListNode<TileData> node = Level2DEditorController.Instance.SelectedTiles.First;
	   if(node == null)
			return;
		TileData tileData;
		ActiveSelectionObject currentActiveObject;


		GameObject spawnedPooledObject;
		
		do{
			tileData = node.Value;
			spawnedPooledObject = LeanPool.Spawn(prefabForSelection,
				new Vector3(tileWidth*tileData.position.index,tileHeight*(tileData.position.height-1)),
				Quaternion.identity, parent.transform);
			spawnedPooledObject.SetActive(true);
			
			
			currentActiveObject = new ActiveSelectionObject();
			currentActiveObject.activeObject = spawnedPooledObject ;
			currentlyActive.Add(currentActiveObject);
			
			node = node.Next;
		} while(node != null);
	}

	void OnSelectionChange(Tile tile){
		needSelectionRefresh = true;
	}

	private class ActiveSelectionObject{
		public GameObject activeObject;
	}
}
