/*
 * UI Text that passes its on-screen bounding box and an animated time value to its material's
 * shader. Every mesh rebuild measures the generated vertices and sends their lowest and highest
 * corner. Each enable waits 0.3 s and then ramps `_MyTime` from 0 to 1. Destroying the component
 * zeroes all three values on the material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimation : Text {
    private int lowerLeftID;
    private int upperRightID;

    private int idMyTime;

    protected override void Awake()
    {
        base.Awake();

        this.lowerLeftID = Shader.PropertyToID("_TextMeshLowerLeft");
        this.upperRightID = Shader.PropertyToID("_TextMeshUpperRight");

        this.idMyTime = Shader.PropertyToID("_MyTime");
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        base.StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        // Time is reset before the delay, so the text shows its start state for the first 0.3 s.
        material.SetFloat(idMyTime, 0f);

        yield return new WaitForSeconds(0.3f);

        float t = 0f;

        while (t < 1f)
        {
            // At 1.5 units per second the ramp ends after about 0.67 s, about 0.97 s after enable.
            float speed = 1.5f;
            material.SetFloat(idMyTime, t);

            t += Time.deltaTime * speed;
            yield return null;
        }
    }

    protected override void OnDestroy()
    {
        this.material.SetFloat(idMyTime, 0f);
        this.material.SetVector(lowerLeftID, Vector4.zero);
        this.material.SetVector(upperRightID, Vector4.zero);
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);

        List<UIVertex> vertexs = new List<UIVertex>();
        toFill.GetUIVertexStream(vertexs);

        // The box starts inverted, so the first vertex sets both corners. With no vertices, as for
        // empty text, the extreme start values are sent unchanged.
        Vector3 min = Vector3.one * float.MaxValue;
        Vector3 max = Vector3.one * float.MinValue;

        foreach (UIVertex vertex in vertexs)
        {
            UIVertex v = vertex;
            if (v.position.x < min.x)
            {
                min.x = v.position.x;
            }

            if (v.position.x > max.x)
            {
                max.x = v.position.x;
            }

            if (v.position.y < min.y)
            {
                min.y = v.position.y;
            }

            if (v.position.y > max.y)
            {
                max.y = v.position.y;
            }
        }

        // Only x and y are measured; z keeps its starting extreme. The Vector3 becomes a Vector4
        // with w set to 0.
        this.material.SetVector(this.lowerLeftID, min);
        this.material.SetVector(this.upperRightID, max);
    }
}
