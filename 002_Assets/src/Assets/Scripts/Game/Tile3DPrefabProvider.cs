using UnityEngine;

/// <summary>
/// The 3D tiles and pickups of a theme for the game: the tiles come from the <see cref="PrefabDatabase"/>, the
/// pickups from Resources ("Pickups/&lt;type&gt;").
/// </summary>
public class Tile3DPrefabProvider : ITilePrefabProvider
{
	private ThemeId theme;

	public Tile3DPrefabProvider(ThemeId theme)
	{
		this.theme = theme;
	}

	public Tile GetTilePrefab(TileType tileType)
	{
		return PrefabDatabase.Instance.tilePrefabData.GetTilePrefab(tileType);
	}

	public Pickup GetPickupPrefab(PickupType pickupType)
	{
		return Resources.Load<Pickup>("Pickups/" + pickupType);
	}
}
