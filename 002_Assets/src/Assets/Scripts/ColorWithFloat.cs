using UnityEngine;

/// <summary>
/// A colour of a character (its eyes and the parts that match them) with the float property set beside it on the same material.
/// </summary>
[System.Serializable]
public class ColorWithFloat
{
	public Material material;
	public Color color = Color.white;
	public string floatProperty = "_Intensity";
	public float value = 1f;
}
