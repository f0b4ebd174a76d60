/*
 * Integer grid coordinate of index, height and layer, used as a value key for tile lookups.
 * Equality and hashing cover all three parts, so it works in dictionaries and hash sets.
 * PositionComparer applies the same rules and adds an ordering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public struct Position : System.IEquatable<Position>
{
	public int index, height, layer;

	public Position(int index, int height, int layer = 0)
	{
		this.index = index;
		this.height = height;
		this.layer = layer;
	}

	/// <summary>
	/// Exposes the parts as 0 for index, 1 for height and 2 for layer; any other number throws.
	/// </summary>
	public int this [int i] {
		get {
			switch (i)
			{
			case 0:
				return index;
			case 1:
				return height;
			case 2:
				return layer;
			default:
				throw new System.IndexOutOfRangeException ();
			}
		}
		set {
			switch (i)
			{
			case 0:
				index = value;
				break;
			case 1:
				height = value;
				break;
			case 2:
				layer = value;
				break;
			default:
				throw new System.IndexOutOfRangeException ();
			}
		}
	}

	public override string ToString()
	{
		return string.Format("({0}, {1}, {2})", index, height, layer);
	}

	public static bool operator==(Position positionA, Position positionB)
	{
		return positionA.index == positionB.index && positionA.height == positionB.height && positionA.layer == positionB.layer;
	}

	public static bool operator!=(Position positionA, Position positionB)
	{
		return !(positionA.index == positionB.index && positionA.height == positionB.height && positionA.layer == positionB.layer);
	}

	public static Position operator+(Position positionA, Position positionB)
	{
		return new Position(positionA.index + positionB.index, positionA.height + positionB.height, positionA.layer + positionB.layer);
	}

	/// <summary>
	/// Counts only the difference in index and ignores height and layer; e.g. (3,0,0) to (7,5,1)
	/// gives 4.
	/// </summary>
	public static int Distance(Position a, Position b)
	{
		return Mathf.Abs (a.index - b.index);
	}

	public int DistanceTo(Position other)
	{
		return Distance (this, other);
	}

	/// <summary>
	/// Combines the parts in order, so equal positions hash alike while swapped parts such as
	/// (1,2,0) and (2,1,0) differ.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = 911;
		hash = hash * 4643 + this.index;
		hash = hash * 4643 + this.height;
		hash = hash * 4643 + this.layer;
		return hash;
	}

	public bool Equals(Position other)
	{
		return this.index == other.index && this.height == other.height && this.layer == other.layer;
	}
}

public class PositionComparer : IEqualityComparer<Position>, IComparer<Position>
{
	/// <summary>
	/// Orders by index, then height, then layer; e.g. (2,9,0) sorts before (3,0,0).
	/// </summary>
	public int Compare(Position x, Position y)
	{
		if (x.index > y.index || x.index < y.index)
		{
			return x.index - y.index;
		}
		if (x.height > y.height || x.height < y.height)
		{
			return x.height - y.height;
		}
		if (x.layer > y.layer || x.layer < y.layer)
		{
			return x.layer - y.layer;
		}
		return 0;
	}

	public bool Equals(Position x, Position y)
	{
		return x.index == y.index && x.height == y.height && x.layer == y.layer;
	}

	public int GetHashCode(Position obj)
	{
		int hash = 911;
		hash = hash * 4643 + obj.index;
		hash = hash * 4643 + obj.height;
		hash = hash * 4643 + obj.layer;
		return hash;
	}
}
