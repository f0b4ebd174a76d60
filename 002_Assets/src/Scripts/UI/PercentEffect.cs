/*
 * Animates a UI Image by moving its material's main texture offset around a circle each frame and
 * passing a radius to the shader; because it runs in edit mode, this also happens in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PercentEffect : MonoBehaviour
{
    public Material effectMaterial;

    public Vector2 origin;
    public float radius;
    public float circle;
    public float speed;

    Image image;
    Material material;
    Vector2 offset;

    void LateUpdate()
    {
        if (image == null)
            image = this.GetComponent<Image>();

        // Each component works on its own instantiated copy of effectMaterial. The offset circles
        // origin at a distance of circle, advancing speed radians per second.
        if (material == null)
            material = Object.Instantiate(effectMaterial);

        offset.x = origin.x + Mathf.Cos(Time.time * speed) * circle;
        offset.y = origin.y + Mathf.Sin(Time.time * speed) * circle;

        if (image != null && material != null)
        {
            image.material = material;
            material.SetTextureOffset("_MainTex", offset);
            material.SetFloat("_Radius", radius);
        }
    }
}
