/*
 * Tracks the 2D level editor's tile selection and turns pointer and keyboard actions into
 * selection changes, copy, cut and paste. Input arrives through OnEditorActionActivated, which
 * maps either the pointer or the last selected cell to a grid Position. It then replaces, toggles
 * or extends as a rectangle the selection held in the Level2DEditorData struct. Tile creation,
 * deletion, lookup and the clipboard are handed to LevelEditorController.Instance, and listeners
 * hear of changes through onChangeSelectionEvent and onInvalidSelection. Init must run before any
 * selection call, because the struct's lists are null until then; Start runs it and subscribes to
 * editor and input events two frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lean;
using System;

public class Level2DEditorController : MonoBehaviour {
	public LevelEditorCameraMover cameraMover;
	public GameObject levelRoot;
	
	Level2DEditorData data;

	/// <summary>
	/// Set in Awake; the getter falls back to FindObjectOfType, so callers whose Awake runs first
	/// still get the scene's controller.
	/// </summary>
	static Level2DEditorController instance;

	public static Level2DEditorController Instance{
		get {
			if(instance == null)
				instance = FindObjectOfType<Level2DEditorController> ();
			return instance;
		}
	} 
	/// <summary>
	/// Tile template passed to CreateTiles when filling the selected cells; Init resets it to an
	/// Empty tile at the origin.
	/// </summary>
	public TileData GhostTileType{
		get{ return data.ghostTile;}
		set {data.ghostTile = value;}
	}
	public Position lastSelectedTileData{
		get {return data.lastSelectedPosition;}
	}
	public LinkedList<TileData> SelectedTiles{
		get {return data.selectedTileList;}
	}

	/// <summary>
	/// Both events start as empty lambdas, so Invoke can be called without a null check even when
	/// nobody has subscribed.
	/// </summary>
	public Action<Tile> onChangeSelectionEvent = (Tile tile) => { };
	public Action<Position> onInvalidSelection = (Position pos) => { };

	#region Public Actions
	public void CreateTileToSelectedPositions(){
		LevelEditorController.Instance.CreateTiles (data.selectedTileList,data.ghostTile);
	}
	public void RemoveTileSelectedItems(bool deleteColumn = false){
		LevelEditorController.Instance.DeleteTiles (data.selectedTileList, deleteColumn);
	}

	/// <summary>
	/// Passes the column index of the last selected cell; what insertValue means is decided by
	/// LevelEditorController.Insert.
	/// </summary>
	public void Insert(int insertValue){
		LevelEditorController.Instance.Insert (data.lastSelectedPosition.index, insertValue);
	}
	#endregion

	#region Util

	/// <summary>
	/// Returns the lower-left corner of the selection's bounding box, or (0,0,0) when nothing is
	/// selected; tiles at (3,2) and (5,1) give (3,1) on the current layer.
	/// </summary>
	Position GetSelectedTilesMinPosition(){
		if(data.selectedTileList.Count < 1)
			return new Position (0, 0, 0);

		int selectionMinX = data.selectedTileList.First.Value.position.index;
		int selectionMinY = data.selectedTileList.First.Value.position.height;

		foreach(TileData tmpData in data.selectedTileList){
			if(tmpData.position.index < selectionMinX)
				selectionMinX = tmpData.position.index;
			
			if(tmpData.position.height < selectionMinY)
				selectionMinY = tmpData.position.height;
		}
		return new Position (selectionMinX, selectionMinY, LevelEditorController.Instance.ActualLayer);
	}

	/// <summary>
	/// Mirror of the minimum search giving the upper-right corner; the same tiles (3,2) and (5,1)
	/// give (5,2).
	/// </summary>
	Position GetSelectedTilesMaxPosition(){
		if(data.selectedTileList.Count < 1)
			return new Position (0, 0, 0);
		
		int selectionMaxX = data.selectedTileList.First.Value.position.index;
		int selectionMaxY = data.selectedTileList.First.Value.position.height;
		
		foreach(TileData tmpData in data.selectedTileList){
			if(tmpData.position.index > selectionMaxX)
				selectionMaxX = tmpData.position.index;
			
			if(tmpData.position.height > selectionMaxY)
				selectionMaxY = tmpData.position.height;
		}
		return new Position (selectionMaxX, selectionMaxY, LevelEditorController.Instance.ActualLayer);
	}

	/// <summary>
	/// Converts the pointer to a grid cell by rounding to the nearest column and row, with rows
	/// shifted up by one: with column width and height of 1, a pointer at (2.4, 0.3) gives index 2
	/// and height round(1.3) = 1, so world y = 0 maps to row 1.
	/// </summary>
	Position GetPointerPosition(){
		
		Vector3 sp2DPosition = LevelEditorInputManager.GetPointerPositionInScreen (levelRoot.transform,cameraMover.myCamera);
		int posX = (int)Mathf.Round (sp2DPosition.x / data.defaultColumnWidth);
		int posY = (int)Mathf.Round ((sp2DPosition.y + data.defaultColumnHeight) / data.defaultColumnHeight);
		return new Position (posX, posY, LevelEditorController.Instance.ActualLayer);
	}
	/// <summary>
	/// Offsets the last selected cell by one step in the requested direction; any other action type
	/// gives a zero offset and returns the last selected cell unchanged, e.g. last (3,2) with
	/// LastSelectionMoveDown gives (3,1).
	/// </summary>
	Position SelectNextPosition(LevelEditorActionType actionType){
		Position movePosition = new Position (0,0,0);
		if(actionType == LevelEditorActionType.LastSelectionMoveUp)
			movePosition = new Position(0,1,0);
		else if(actionType == LevelEditorActionType.LastSelectionMoveDown)
			movePosition = new Position(0,-1,0);
		else if(actionType == LevelEditorActionType.LastSelectionMoveLeft)
			movePosition = new Position(-1,0,0);
		else if(actionType == LevelEditorActionType.LastSelectionMoveRight)
			movePosition = new Position(1,0,0);

		return movePosition + data.lastSelectedPosition;
	}
	#endregion

	#region Selection
	void ClearSelectedTileList(){
		data.selectedTileList.Clear ();
	}
	#endregion

	#region InputEvents Handler
	/// <summary>
	/// Acts only while the 2D editor is the selected module and the last selected module is the
	/// same one.
	/// </summary>
	void OnEditorActionActivated(LevelEditorActionType actionType){
		if(LevelEditorInputManager.Instance.SelectedModule != SelectedModule.Editor2D)
			return;

		if(LevelEditorInputManager.Instance.LastSelectedModule != LevelEditorInputManager.Instance.SelectedModule)
			return;

		// Move actions take their target from the last selected cell rather than from the pointer.
		bool isPosMoveAction =  actionType == LevelEditorActionType.LastSelectionMoveUp;
		isPosMoveAction = isPosMoveAction || actionType == LevelEditorActionType.LastSelectionMoveDown;
		isPosMoveAction = isPosMoveAction || actionType == LevelEditorActionType.LastSelectionMoveLeft;
		isPosMoveAction = isPosMoveAction || actionType == LevelEditorActionType.LastSelectionMoveRight;
	
		Position selectionPosition = GetPointerPosition ();

		if (isPosMoveAction) {
			selectionPosition = SelectNextPosition (actionType);
		}

		// The held-action checks win over the action type: free select toggles the cell without
		// clearing the list, quadratic select extends a rectangle from the last selected cell, and
		// a plain select or move replaces the whole selection with one cell.
		if (LevelEditorInputManager.Instance.ActiveAction (LevelEditorActionType.FreeSelectStart)) {
			Select (selectionPosition, false);
				} else if (LevelEditorInputManager.Instance.ActiveAction (LevelEditorActionType.QuadraticSelectStart)) {
			QuadraticSelect (selectionPosition);
		} else if (actionType == LevelEditorActionType.Select || isPosMoveAction) {
			Select (selectionPosition);
		}
		SelectNextPosition (actionType);
	}
	void OnEditorActionDeactivated(LevelEditorActionType actionType){

	}
	#endregion

	#region Selection

	/// <summary>
	/// Rejects cells with a negative index or height by raising onInvalidSelection and leaving the
	/// selection untouched. Otherwise the cell becomes the new anchor and the previous rectangle is
	/// forgotten, so a later QuadraticSelect starts from this cell.
	/// </summary>
	void Select(Position selectedPosition, bool firstSelect = true){
		if (selectedPosition.index < 0 || selectedPosition.height < 0) {
			onInvalidSelection.Invoke (selectedPosition);
			return;
		}

		data.quadraticLastSelectedPositions.Clear ();
		data.lastSelectedPosition = selectedPosition;
		
		SelectTileDataWithPosition (data.lastSelectedPosition, firstSelect);
		onChangeSelectionEvent.Invoke (GetTileWithPosition (data.lastSelectedPosition));
	}
	/// <summary>
	/// Selects the inclusive rectangle between the anchor (lastSelectedPosition, which this method
	/// does not move) and the given cell. Cells added by the previous call are removed first, then
	/// only cells not already selected are added and remembered, so repeated calls while dragging
	/// replace the rectangle instead of piling up. Anchor (2,1) and target (4,3) cover x 2..4 and y
	/// 1..3, nine cells.
	/// </summary>
	void QuadraticSelect(Position selectedPosition){
		Position startPos = data.lastSelectedPosition;
		Position endPos = selectedPosition;
		
		LinkedList<Position> newPositionList = new LinkedList<Position> ();
		Position minPosition = new Position (Mathf.Min (startPos.index, endPos.index), Mathf.Min (startPos.height, endPos.height), 0);
		Position maxPosition = new Position (Mathf.Max (startPos.index, endPos.index), Mathf.Max (startPos.height, endPos.height), 0);
		
		DeselectTileWithPositions (data.quadraticLastSelectedPositions);
		
		for (int x=minPosition.index; x<=maxPosition.index; x++) {
			for (int y = minPosition.height; y <= maxPosition.height; y ++) {
				// Cells take the target's layer, although the min and max corners were built with
				// layer 0.
				Position tmpPosition = new Position (x, y, endPos.layer);
				if (!data.selectedTileList.Contains (GetTileDataWithPosition (tmpPosition))) {
					newPositionList.AddLast (tmpPosition);
				} 
			}
		}
		
		SelectTileWithPositions (newPositionList);
		data.quadraticLastSelectedPositions = newPositionList;
		onChangeSelectionEvent.Invoke (GetTileWithPosition (data.lastSelectedPosition));
		
	}


	void SelectTileWithPositions(LinkedList<Position> positions){
		
		foreach (Position position in positions) {
			SelectTileDataWithPosition(position, false);
		}
	}
	void DeselectTileWithPositions(LinkedList<Position> positions){
		
		foreach (Position position in positions) {
			RemoveSelectedTileListWithPosition (position);
		}
	}
	/// <summary>
	/// Toggles one cell: with firstSelect the list is cleared first, so the cell is always added;
	/// without it a selected cell is removed and an unselected one added. Negative cells raise
	/// onInvalidSelection and change nothing.
	/// </summary>
	void SelectTileDataWithPosition(Position position, bool firstSelect){
		TileData tileData = GetTileDataWithPosition (position);
		if (position.index < 0 || position.height < 0) {
			onInvalidSelection.Invoke (position);
		return;
		}
		if (firstSelect) {
			ClearSelectedTileList();
		}
		if (data.selectedTileList.Contains (tileData)) {
			RemoveSelectedTileListWithPosition(position);
		} else {
			AddTileToSelectedTileList(tileData);
		}
	}
	
	void RemoveSelectedTileListWithPosition(Position position){
		RemoveTileToSelectedTileList (GetTileDataWithPosition (position));
	}
	/// <summary>
	/// Skips duplicates; the list stores the result of CreateClone rather than the tile data
	/// returned by the lookup.
	/// </summary>
	void AddTileToSelectedTileList(TileData tileData){
		if (data.selectedTileList.Contains (tileData)) {
			return;
		}
		
		data.selectedTileList.AddLast (tileData.CreateClone());
	}
	void RemoveTileToSelectedTileList(TileData tileData){
		data.selectedTileList.Remove (tileData);
	}
	#endregion

	#region Wrapper
	Tile GetTileWithPosition(Position position){
		return LevelEditorController.Instance.GetTileWithPosition (position);
	}
	Tile GetTile2DWithPosition(Position position){
		return LevelEditorController.Instance.GetTileWithPosition (position);
	}
	TileData GetTileDataWithPosition(Position position){
		return LevelEditorController.Instance.GetTileDataWithPosition (position);
	}
	#endregion
	
	#region Copy Cut Paste
	/// <summary>
	/// Copies the selection to the clipboard with positions made relative to its lower-left corner
	/// and set to layer 0: tiles at (3,2) and (5,1) are stored at (0,1) and (2,0) in the sparse
	/// matrix.
	/// </summary>
	public void CopySelectedItems(){
		Position minPos = GetSelectedTilesMinPosition ();
		Position maxPos = GetSelectedTilesMaxPosition ();

		LevelData levelData = new LevelData ();
		levelData = new LevelData ();
		levelData.tiles = new SparseMatrixTileData ();

		foreach (TileData tileData in data.selectedTileList) {
			TileData tmpTileData = tileData.CreateClone();
			tmpTileData.position = new Position(tmpTileData.position.index - minPos.index, tmpTileData.position.height - minPos.height, 0);

			levelData.tiles[tmpTileData.position.index ,tmpTileData.position.height, 0] = tmpTileData;
		}

		LevelEditorController.Instance.SaveLevelDataToClipboard (levelData);
	}
	/// <summary>
	/// Copies before deleting, so the clipboard receives the selection as it was before removal.
	/// </summary>
	public void CutSelectedItems(){
		CopySelectedItems ();
		RemoveTileSelectedItems ();
	}

	/// <summary>
	/// Does nothing when LoadLevelDataInClipboard returns null. Otherwise each stored tile is
	/// offset by the last selected cell and moved to the current layer, so a clipboard tile at
	/// (2,0) pasted with (10,1) selected lands at (12,1).
	/// </summary>
	public void PasteCutawayItems(){
		LevelData levelData = LevelEditorController.Instance.LoadLevelDataInClipboard();

		if(levelData == null){
			return;
		}

		Position startPosition = data.lastSelectedPosition;

		LinkedList<TileData> tileDataList = new LinkedList<TileData> ();
		foreach (TileData tileData in levelData.tiles) {
			TileData cutawayTileData = tileData.CreateClone();
			cutawayTileData.position = new Position(cutawayTileData.position.index + startPosition.index, cutawayTileData.position.height + startPosition.height, LevelEditorController.Instance.ActualLayer);
			tileDataList.AddLast(cutawayTileData);
		}
		LevelEditorController.Instance.CreateTiles (tileDataList);
	}

	#endregion
	#region Subscription
	void Awake(){
		instance = this;
	}
	/// <summary>
	/// Init runs at once, but the event subscriptions wait two frames; events raised before then
	/// are not handled here.
	/// </summary>
	IEnumerator Start () {
		Init ();
		yield return null;
		yield return null;
		LevelEditorController.Instance.onLevelEditorOpenedEvent += OnLevelEditorOpenedEvent;
		LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;
		Debuger.Log(LOGID.Old, "2D editor subscription");

		LevelEditorInputManager.Instance.onEditorActionActivated += OnEditorActionActivated;
		LevelEditorInputManager.Instance.onEditorActionDeactivated += OnEditorActionDeactivated;
		LevelEditorController.Instance.onChangedLevelEditorData += OnChangedLevelEditorData;
	}
	/// <summary>
	/// Removes the same five handlers that Start adds.
	/// </summary>
	void OnDestroy(){
		LevelEditorController.Instance.onLevelEditorOpenedEvent -= OnLevelEditorOpenedEvent;
		LevelEditorController.Instance.onLevelLoadedEvent -= OnLevelLoadedEvent;
		
		LevelEditorInputManager.Instance.onEditorActionActivated -= OnEditorActionActivated;
		LevelEditorInputManager.Instance.onEditorActionDeactivated -= OnEditorActionDeactivated;
		LevelEditorController.Instance.onChangedLevelEditorData -= OnChangedLevelEditorData;
	}

	void OnLevelEditorOpenedEvent(){
		Init ();
	}
	void OnLevelLoadedEvent (Level level)
	{
		Init ();
	}
	/// <summary>
	/// Re-announces the current selection so listeners refresh after editor data changes.
	/// </summary>
	void OnChangedLevelEditorData (LevelEditorController.LevelEditorData editorData)
	{
		onChangeSelectionEvent.Invoke (GetTileWithPosition (data.lastSelectedPosition));
	}
	#endregion
	#region Initiate
	/// <summary>
	/// Resets all selection state and selects (0,1) on the current layer, the cell that world
	/// origin maps to in GetPointerPosition.
	/// </summary>
	void Init(){
		data.Init ();
		Select (new Position(0,1,LevelEditorController.Instance.ActualLayer));
	}
	#endregion

	#region Sub Helper Class
	/// <summary>
	/// All selection state; as a struct field it is changed in place by Init, and its lists stay
	/// null until Init runs.
	/// </summary>
	[System.Serializable]
	struct Level2DEditorData{
		public LinkedList<TileData> selectedTileList;

		public LinkedList<Position> quadraticLastSelectedPositions;

		public TileData ghostTile;
		public Position lastSelectedPosition;

		/// <summary>
		/// Grid cell size copied from Prefab2DDatabase in Init and used to convert pointer
		/// positions to cells.
		/// </summary>
		public float defaultColumnWidth;
		public float defaultColumnHeight;

		public void Init(){
			selectedTileList = new LinkedList<TileData>();
			ghostTile = new TileData(0,0,0, TileType.Empty);
			quadraticLastSelectedPositions = new LinkedList<Position>();
			defaultColumnWidth = Prefab2DDatabase.Instance.tileWidth;
			defaultColumnHeight = Prefab2DDatabase.Instance.tileHeight;
			lastSelectedPosition = new Position(0, 1, 0);
		}
	}
	#endregion
}
