using UnityEngine;

/// <summary>
/// What a batch level knows of its place: the grid cell (in BatchPosition's cells) that it batches.
/// </summary>
public class ExtraData
{
    public Vector2 gridIndex;
}
