using UnityEngine;

/// <summary>
/// The flat tiles and pickups of the 2D level editor: the tiles come from the <see cref="Prefab2DDatabase"/>, the
/// pickups from Resources ("Pickups2D/&lt;type&gt;").
/// </summary>
public class Tile2DPrefabProvider : ITilePrefabProvider
{
	public Tile GetTilePrefab(TileType tileType)
	{
		return Prefab2DDatabase.Instance.GetTilePrefab(tileType);
	}

	public Pickup GetPickupPrefab(PickupType pickupType)
	{
		return Resources.Load<Pickup>("Pickups2D/" + pickupType);
	}
}
