/*
 * Holds one placed environment object: its type name, position, scale, scale multiplier and
 * rotation, with JSON field names set by FullSerializer attributes. A constructor rebuilds the
 * vectors and quaternion from the flat floats of XEnvironmentItemData. CachedPosition lets code
 * override the reported position without touching the stored one.
 */
using UnityEngine;
using FullSerializer;
using Config;

[fsObject]
public class EnvironmentItemData {
	[fsProperty("type")]
	public string environmentType;
	[fsProperty("pos")]
	public Vector3 position;
	[fsProperty("scale")]
	public Vector3 localScale;
	[fsProperty("scaleMult")]
	public float scaleMultiplier;
	[fsProperty]
	public Quaternion rotation;

	Vector3 cachedPos;

	public EnvironmentItemData(){

	}

	public EnvironmentItemData(XEnvironmentItemData xdata)
	{
		environmentType = xdata.EnvironmentType;
		position = new Vector3(xdata.PosX, xdata.PosY, xdata.PosZ);
		localScale = new Vector3(xdata.ScaleX, xdata.ScaleY, xdata.ScaleZ);
		scaleMultiplier = xdata.ScaleMultiplier;
		rotation = new Quaternion(xdata.RotationX, xdata.RotationY, xdata.RotationZ, xdata.RotationW);
	}

	public EnvironmentItemData(string environmentType, Vector3 position, Vector3 localScale, float scaleMultiplier, Quaternion rotation){
		this.environmentType = environmentType;
		this.position = position;
		this.localScale = localScale;
		this.scaleMultiplier = scaleMultiplier;
		this.rotation = rotation;
	}

	/// <summary>
	/// Returns the cached value once any value has been set, otherwise the stored position; setting
	/// it never changes position, and clearing UseCached brings back the stored one.
	/// </summary>
	public Vector3 CachedPosition{
		get {
			if(UseCached)
				return cachedPos;
			return position;
		}	
		set {
			cachedPos = value;
			UseCached = true;
		}
	}
	public bool UseCached{
		get;
		set;
	}

}
