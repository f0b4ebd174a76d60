/// <summary>
/// Declares game-wide contracts for beat timing listeners, cloning, input events, and supplying
/// tile and pickup prefabs keyed by TileType and PickupType.
/// </summary>
public interface IBeatListener
{
	void Play(float beatLength);
	void Stop();
	void Beat(int beatIndex, float beatTime);
	void EnteringBeat(int beatIndex, float beatTime);
	void LeavingBeat(int beatIndex, float beatTime);
}

public interface ICloneableClass
{
	object Clone();
}

public interface IInputListener
{
	void InputOccured(InputEventType inputType);
}

public interface ITilePrefabProvider
{
	Tile GetTilePrefab(TileType tileType);
	Pickup GetPickupPrefab(PickupType pickupType);
}
