/*
 * Names the prefab for a layer's spline, taken from a path or from config data.
 */
using UnityEngine;
using FullSerializer;

[fsObject]
public struct SplineData
{
	public SplineData(string prefabPath)
	{
		this.prefabName = prefabPath;
	}

	public SplineData(Config.XSplineData xdata)
	{
		this.prefabName = xdata.PrefabName;
	}

	public string prefabName;
}
