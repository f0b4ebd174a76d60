/*
 * Checks the cells around a position for obstacles: a filled cell one ahead and one up, a Spike
 * tile directly ahead, or a filled cell two above.
 */
using UnityEngine;

public class Obstacle
{
	public static bool IsStair(LevelData data, Position position)
	{
		if (data.IsTileEmpty (position.index+1, position.height+1, position.layer) == false)
		{
			return true;
		}
		return false;
	}

	public static bool IsSpike(LevelData data, Position position)
	{
		if (data.GetTile (position.index+1, position.height, position.layer).type == TileType.Spike)
		{
			return true;
		}
		return false;
    }

	public static bool IsCeilingSpike(LevelData data, Position position)
	{
		if (data.IsTileEmpty (position.index, position.height+2, position.layer) == false)
		{
			return true;
		}
		return false;
	}


}
