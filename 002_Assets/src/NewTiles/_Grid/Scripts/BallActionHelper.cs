using System.Collections.Generic;

/// <summary>
/// The moves of the ball on the tile grid. A position is the tile the ball stands on; the ball moves through the
/// cells above the tiles. An action's offsets are the cells the ball passes, from where it stands to the cell above
/// its landing column (the landing height is found from the last one): each cell after the first must be free.
/// </summary>
public static class BallActionHelper {
	static readonly Dictionary<BallActionType, List<Position>> offsets = new Dictionary<BallActionType, List<Position>> {
		{ BallActionType.Step,        new List<Position> { new Position(0, 0, 0), new Position(1, 1, 0) } },
		{ BallActionType.JumpForward, new List<Position> { new Position(0, 0, 0), new Position(1, 1, 0), new Position(2, 1, 0) } },
		{ BallActionType.JumpUp,      new List<Position> { new Position(0, 0, 0), new Position(0, 1, 0), new Position(1, 2, 0) } },
		{ BallActionType.SpringNext,  new List<Position> { new Position(0, 0, 0), new Position(1, 1, 0) } },
		{ BallActionType.SpringNow,   new List<Position> { new Position(0, 0, 0), new Position(0, 1, 0), new Position(1, 2, 0) } },
		{ BallActionType.Appear,      new List<Position> { new Position(0, 0, 0) } },
	};

	/// <summary>The jump a tap makes on this tile: up when the next column rises above the ball, else a step.</summary>
	public static BallActionType GetActionForTile(LevelData levelData, Position position) {
		if (!levelData.IsTileEmpty(position.index + 1, position.height + 1, position.layer)) {
			return BallActionType.JumpUp;
		}
		return BallActionType.Step;
	}

	public static List<Position> GetOffsetForAction(BallActionType action) {
		return offsets[action];
	}
}
