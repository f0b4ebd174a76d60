/*
 * Holds a tile's grow height, zero by default or copied from config.
 */
using System;
using UnityEngine;
using DG.Tweening;

[Serializable]
public class GrowingTileData
{
  public int growHeight;

  public GrowingTileData()
  {
    this.growHeight = 0;
  }

  public GrowingTileData(Config.XGrowingTileData xdata)
  {
    this.growHeight = xdata.GrowHeight;
  }
}
