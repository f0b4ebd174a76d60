using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On an accessory prefab: the parts that spring on their own when the accessory moves, the particles played when it is
/// triggered, and the colouring of the accessory to the colour of the character that wears it.
/// </summary>
public class AccessoryColorHelper : MonoBehaviour
{
	public List<MovableChilds> movables = new List<MovableChilds>();
	public ParticleSystem particleTrigger;

	/// <summary>
	/// Sets each colour, with its float property, on its material.
	/// </summary>
	public static void Colorize(List<ColorWithFloat> colorWithFloatList)
	{
		foreach (ColorWithFloat colorWithFloat in colorWithFloatList)
		{
			if (colorWithFloat.material == null)
			{
				continue;
			}
			colorWithFloat.material.color = colorWithFloat.color;
			colorWithFloat.material.SetFloat(colorWithFloat.floatProperty, colorWithFloat.value);
		}
	}

	/// <summary>
	/// Colours the accessory's materials to the given colour.
	/// </summary>
	public void Colorize(Color color)
	{
		foreach (Renderer accessoryRenderer in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in accessoryRenderer.materials)
			{
				material.color = color;
			}
		}
	}
}
