/*
 * Draws a tap-feedback effect on a mesh by writing random offsets and radii into its UV channels
 * and driving a shader time value from 0 towards 1 over about one second. `Show` randomizes three
 * circles and restarts the `UpdateTime` coroutine. `PlayAnim` first picks the colour from the
 * result flag, then calls `Show`. `Awake` must run first because it caches the shader property
 * IDs, mesh and material that the other methods use. All parameter changes go to the renderer's
 * shared material, so they reach every renderer using that material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class TapIndicatorImage : MonoBehaviour
{
    private MeshFilter filter;
    private Mesh mesh;
    private Material mat;
    private int idMyTime;
    private int idColor;
    
    private Coroutine c;
    
    private List<Vector3> uv1 = new List<Vector3>();
    private List<Vector3> uv2 = new List<Vector3>();
    private List<Vector3> uv3 = new List<Vector3>();
    private List<Vector3> uv4 = new List<Vector3>();
    private List<Vector3> uv5 = new List<Vector3>();

    private List<List<Vector3>> data = new List<List<Vector3>>();

    [Range(0.0f, 1f)]
    public float radiusRangeMin = 0.5f;
    [Range(0f, 1f)]
    public float radiusRangeMax = 0.5f;
    [Range(0f, 1f)]
    public float offsetRange = 0.2f;

    public Color prefect = Color.green;
    public Color miss = Color.red;

    /// <summary>
    /// Lazily found on first access through `FindObjectOfType` and cached; stays null if no such
    /// component exists in the scene.
    /// </summary>
    private static TapIndicatorImage instance;
    public static TapIndicatorImage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TapIndicatorImage>();
            }
                
            return instance;
        }
    }

    public void Awake()
    {
        this.idMyTime = Shader.PropertyToID("_MyTime");
        this.idColor = Shader.PropertyToID("_Color");

        this.filter = GetComponent<MeshFilter>();
        
        // Reading `MeshFilter.mesh` gives this renderer its own mesh instance, so the UV writes in
        // `Show` do not alter the mesh asset.
        this.mesh = GetComponent<MeshFilter>().mesh;
        this.mat = GetComponent<MeshRenderer>().sharedMaterial;

        this.data.Add(this.uv1);
        this.data.Add(this.uv2);
        this.data.Add(this.uv3);
        this.data.Add(this.uv4);
        this.data.Add(this.uv5);
    }

    /// <summary>
    /// Puts the shared material back to white and time 0, so the last tap's colour and progress do
    /// not remain on the material after this object is gone.
    /// </summary>
    private void OnDestroy()
    {
        mat.SetColor(idColor, Color.white);
        mat.SetFloat(idMyTime, 0f);
    }


    IEnumerator Test()
    {
        while (enabled)
        {
            Show();
            yield return new WaitForSeconds(1);
        }
    }

    public void Show()
    {
        // Stopping the running timer before resetting time to 0 keeps an earlier animation from
        // overwriting the new one's time.
        if (c != null)
        {
            StopCoroutine(c);
        }

        this.mat.SetFloat(this.idMyTime, 0);

        // Only the first three lists are filled, going to UV channels 1 to 3 through `i + 1`. Each
        // list holds one circle's x and y offset (each within plus or minus `offsetRange`) and its
        // radius.
        for (int i = 0; i < 3; i++)
        {
            this.data[i].Clear();

            float offsetX = Random.Range(-offsetRange, offsetRange);
            float offsetY = Random.Range(-offsetRange, offsetRange);
            float r = Random.Range(radiusRangeMin, radiusRangeMax);

            for (int j = 0; j < 4; j++)
            {
                // The same value is written four times, once per vertex, because `SetUVs` needs
                // one entry per mesh vertex. The Vector4 converts to the list's Vector3 and drops
                // its zero w.
                this.data[i].Add(new Vector4(offsetX, offsetY, r, 0));
            }

            this.mesh.SetUVs(i + 1, this.data[i]);
        }

        this.filter.mesh = mesh;

        c = StartCoroutine(UpdateTime());
    }

    IEnumerator UpdateTime()
    {
        float t = 0f;
        // Time rises by frame time, so the value ends just below 1 after roughly one second; at 60
        // fps about 60 steps of 0.0167.
        while (t < 1f)
        {
            this.mat.SetFloat(this.idMyTime, t);

            t += Time.deltaTime;
            yield return null;
        }
    }

    public void PlayAnim(bool v)
    {
        // True selects the `prefect` colour and false the `miss` colour; the colour is set before
        // `Show` so the new animation starts with it.
        mat.SetColor(idColor, v ? prefect : miss);
        Show();
    }
}
