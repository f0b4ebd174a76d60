/*
 * Pairs a tile's original and current MovingTileState, set directly or converted from config data.
 */
using System;
using UnityEngine;

[Serializable]
public struct MovingTileData
{
  public MovingTileState originalState;
  public MovingTileState state;

  public MovingTileData(MovingTileState originalState, MovingTileState state)
  {
    this.originalState = originalState;
    this.state = state;
  }

  public MovingTileData(Config.XMovingTileData xdata)
  {
    // Casting through int maps the values by number, so the config enum and MovingTileState must
    // keep matching numeric values.
    this.originalState = (MovingTileState)(int)xdata.OriginalState;
    this.state = (MovingTileState)(int)xdata.State;
  }
}
