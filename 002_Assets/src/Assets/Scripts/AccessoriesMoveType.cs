/// <summary>
/// Where a worn accessory is in its spring movement: at rest, moving out to its new position, or springing back.
/// </summary>
public enum AccessoriesMoveType
{
	none,
	move,
	moveBack,
}
