/*
 * Serializable description of one tile: its type, grid position, and the data for pickups,
 * checkpoints, moving tiles and growing tiles. It can be built from values, copied from another
 * TileData, or converted from an XTileData record. IsEmpty can be overridden on each instance and
 * otherwise follows the type. Revert restores runtime state, and equality compares position only.
 */
using System;
using FullSerializer;
using Config;


/// <summary>
/// <c>TileData</c> is the description of a single tile.
/// </summary>
[fsObject]
public class TileData : ICloneableClass
{
	public TileType type;
	public Position position;

	public PickupData    pickupData;
	public CheckpointData checkpointData;
	public MovingTileData movingTileData;
	public GrowingTileData growingTileData;

	public TileData(int index, int height, int layer, TileType type)
	{
		this.type = type;
		this.position = new Position(index, height, layer);
	}

	public TileData(Position position, TileType type) : this(position.index, position.height, position.layer, type)
	{
	}

	public TileData()
	{
	}

    /// <summary>
    /// Deep Copy
    /// </summary>
    /// <param name="other"></param>
	public TileData(TileData other)
	{
		position = new Position(other.position.index, other.position.height, other.position.layer);
		type = other.type;
		pickupData = other.pickupData;
		checkpointData = other.checkpointData;
		movingTileData = other.movingTileData;
		growingTileData = other.growingTileData;
	}

	public TileData(XTileData xdata)
	{
		// PosIndex is cast to int; the type is converted through int, so it maps onto TileType by
		// numeric value.
		position = new Position((int)xdata.PosIndex, xdata.PosHeight, xdata.PosLayer);
		type = (TileType)(int)xdata.Type;
		pickupData = new PickupData(xdata.PickupData);
		checkpointData = new CheckpointData(xdata.CheckpointData);
		movingTileData = new MovingTileData(xdata.MovingTileData);
		growingTileData = new GrowingTileData(xdata.GrowingTileData);
	}


	/// <summary>
	/// Null means no override, and IsEmpty then reports type == Empty.
	/// </summary>
	private bool? isEmpty = null;

	[fsIgnore]
	public bool IsEmpty
	{
		get { return this.isEmpty ?? (this.type == TileType.Empty); }
		set { this.isEmpty = value; }
	}

	public void ClearIsEmpty()
	{
		this.isEmpty = null;
	}

	public void Revert() {
		// Pins isEmpty to the type instead of clearing it, marks the pickup as not picked up and
		// restores the moving tile's original state.
		this.isEmpty = this.type == TileType.Empty;
		this.pickupData.isPickedUp = false;
		this.movingTileData.state = this.movingTileData.originalState;
	}

	public override bool Equals(object obj)
    {
		TileData other = obj as TileData;
		// Two tiles are equal when their positions are equal, whatever their type or pickup data.
		return other != null && this.position.Equals(other.position);
    }

	public override int GetHashCode()
    {
		return base.GetHashCode();
    }

	public TileData CreateClone()
	{
		return (TileData)this.Clone();
	}

	public object Clone() {
		return ClassCloneCreator.Clone(this);
	}
}
