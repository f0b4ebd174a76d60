/*
 * Declares the shared vocabulary of the runtime handles: enums for tools, handle axes, pivot
 * rotation, box selection, snapping, bounds, resource and window kinds. The delegates fix what
 * each editor, undo, selection, drag-and-drop or save/load event passes to its handlers.
 */
namespace Battlehub.RTHandles
{
	public delegate bool ApplyCallback(Record record);

	public delegate void BeginDragEventHandler();

	public enum BoundsType
	{
		Any = 0,
		Mesh = 1,
		SkinnedMesh = 2,
		Custom = 3,
		None = 4,
	}

	public enum BoxSelectionMethod
	{
		LooseFitting = 0,
		BoundsCenter = 1,
		TansformCenter = 2,
	}

	public delegate void DropEventHandler();

	/// <summary>
	/// Handlers receive the changed object and its value before and after the change, both typed by
	/// T.
	/// </summary>
	public delegate void ExposeToEditorChangeEvent<T>(ExposeToEditor obj, T oldValue, T newValue);

	public delegate void ExposeToEditorEvent(ExposeToEditor obj);

	public enum ExposeToEditorObjectType
	{
		Undefined = 0,
		EditorMode = 1,
		PlayMode = 2,
	}

	public delegate void GameCameraEvent();

	public interface IGL
	{
		void Draw();
	}

	public enum KnownResourceType
	{
		Unknown = 0,
		Material = 1,
		Texture = 2,
		Sprite = 3,
		Mesh = 4,
		Prefab = 5,
		Scene = 6,
	}

	public enum ProjectItemType
	{
		None = 0,
		Folder = 1,
		Scene = 2,
		Resource = 4,
		/// <summary>
		/// Any is 7, the bitwise OR of Folder, Scene and Resource (1 | 2 | 4); there is no [Flags]
		/// attribute, but the values are distinct bits, so masks such as (type &amp; Resource) != 0
		/// work.
		/// </summary>
		Any = 7,
	}

	public delegate void PurgeCallback(Record record);

	public delegate void RuntimeEditorEvent();

	public enum RuntimeHandleAxis
	{
		None = 0,
		X = 1,
		Y = 2,
		Z = 3,
		XY = 4,
		XZ = 5,
		YZ = 6,
		Screen = 7,
		Free = 8,
		Snap = 9,
	}

	public enum RuntimePivotRotation
	{
		Local = 0,
		Global = 1,
	}

	public delegate void RuntimeSelectionChanged(UnityEngine.Object[] unselectedObjects);

	public enum RuntimeTool
	{
		None = 0,
		Move = 1,
		Rotate = 2,
		Scale = 3,
		View = 4,
	}

	public delegate void RuntimeToolsEvent();

	public delegate void RuntimeUndoEventHandler();

	public enum RuntimeWindowType
	{
		None = 0,
		GameView = 1,
		SceneView = 2,
		Hierarchy = 3,
		ProjectTree = 4,
		Resources = 5,
		Inspector = 6,
		Other = 7,
	}

	public delegate void SaveLoadEvent(ProjectItem projectItem);

	public enum SnapMode
	{
		BoundingBox = 0,
		Vertex = 1,
	}

	public delegate void SpawnPrefabChanged(UnityEngine.GameObject oldPrefab);

	public delegate void UnityEditorToolChanged();
}
