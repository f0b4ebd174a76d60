/*
 * Caches a mesh's vertex data for batching, with positions and normals moved into world space, and
 * forwards changes and visibility to the BatchPosition for its batchingTag. Awake grabs the filter
 * and renderer, and Start optionally begins batching. PreCalculate copies every attribute and the
 * triangles of each sub-mesh. With culling on, it also drops triangles facing a fixed direction
 * and then compacts all vertex arrays, remapping indices so they stay valid. Static scratch
 * collections are reused by every instance, so their contents only last within one call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Batchable : MonoBehaviour
{

    [SerializeField]
    [HideInInspector]
    private MeshFilter filter;
    [SerializeField]
    [HideInInspector]
    private MeshRenderer renderer;

    /// <summary>
    /// Gates re-registration in OnObjectChanged and decides whether SetVisible toggles the renderer
    /// directly.
    /// </summary>
    private bool batchable = false;

    public bool batchOnStart = false;
    public string batchingTag;

    /// <summary>
    /// Optimisation, to process vertices one time on all occasions
    /// </summary>
    private Vector3[] verticesInWorldSpace;
    /// <summary>
    /// Data cached for batching
    /// </summary>
    [System.NonSerialized]
    public Vector3[] normals;
    [System.NonSerialized]
    public Vector4[] tangents;
    [System.NonSerialized]
    public Color[] colors;
    [System.NonSerialized]
    public Vector2[] uv;
    [System.NonSerialized]
    public Vector2[] uv2;
    [System.NonSerialized]
    public Vector2[] uv3;
    [System.NonSerialized]
    public Vector2[] uv4;

    [System.NonSerialized]
    public Mesh sharedMesh;
    [System.NonSerialized]
    public int vertexCount;
    [System.NonSerialized]
    public int[][] indecies;

    [System.NonSerialized]
    public bool visible;
    /// <summary>
    /// Scratch buffers for vertex compaction, cleared before each use.
    /// </summary>
    static List<int> badVerts = new List<int>();
    static HashSet<int> indexSet = new HashSet<int>();
    static Dictionary<int, int> indexRemapping = new Dictionary<int, int>();
    static List<Vector3> vector3Temp = new List<Vector3>();
    static List<Vector2> vector2Temp = new List<Vector2>();

    /// <summary>
    /// Unregisters and then registers again, so the batcher takes the current mesh and materials.
    /// It does nothing while batchable is false.
    /// </summary>
    public void OnObjectChanged()
    {
        if (batchable)
        {
            BatchPosition.InstanceWithTag(batchingTag).UnRegister(filter, renderer);
            BatchPosition.InstanceWithTag(batchingTag).Register(filter, renderer);
        }
    }

    /// <summary>
    /// Returns the cached array itself; it stays null until PreCalculate has run.
    /// </summary>
    public Vector3[] GetWorldSpaceVertices()
    {
        return verticesInWorldSpace;
    }


    void Awake()
    {
        // Both components are guaranteed by RequireComponent and refreshed here even though they
        // are serialized.
        filter = GetComponent<MeshFilter>();
        renderer = GetComponent<MeshRenderer>();
        

    }

    void Start()
    {
        if (batchOnStart)
        {
            StartBatching(false);
        }
    }

    public void StartBatching(bool useCameraCulling)
    {
    }



    void PreCalculate(bool useCameraCulling)
    {
        sharedMesh = filter.sharedMesh;
        vertexCount = sharedMesh.vertexCount;
        // Mesh.vertices returns a copy, so transforming it in place leaves the shared mesh
        // untouched.
        verticesInWorldSpace = filter.sharedMesh.vertices;
        Matrix4x4 localToWorldMatrix = renderer.localToWorldMatrix;
        //vertex to world space
        for (int i = 0; i < verticesInWorldSpace.Length; i++)
        {
            // MultiplyPoint3x4 includes translation. The normals below use MultiplyVector, which
            // skips translation and does not renormalise.
            verticesInWorldSpace[i] = localToWorldMatrix.MultiplyPoint3x4(verticesInWorldSpace[i]);
        }
        //normals
        normals = sharedMesh.normals;
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = localToWorldMatrix.MultiplyVector(normals[i]);
        }
        //colors
        colors = sharedMesh.colors;
        //tangents *not* changed from their respective original mesh local space
        tangents = sharedMesh.tangents;
        uv = sharedMesh.uv;
        uv2 = sharedMesh.uv2;
        uv3 = sharedMesh.uv3;
        uv4 = sharedMesh.uv4;

        //triangles
        indecies = new int[sharedMesh.subMeshCount][];
        for (int i = 0; i < sharedMesh.subMeshCount; i++)
        {
            indecies[i] = sharedMesh.GetTriangles(i);
        }
        //////////camera culling
        if (useCameraCulling)
        {
            // Normalised, this is about (0.609,-0.508,0.609).
            Vector3 dir = new Vector3(0.6f, -0.5f, 0.6f);
            dir.Normalize();
            for (int i = 0; i < indecies.GetLength(0); i++)
            {
                //Process triangle data
                tempList.Clear();
                // The bound stops before any trailing partial triple.
                for (int t = 0; t < indecies[i].Length - 2; t += 3)
                {
                    Vector3 a = verticesInWorldSpace[indecies[i][t]];
                    Vector3 b = verticesInWorldSpace[indecies[i][t + 1]];
                    Vector3 c = verticesInWorldSpace[indecies[i][t + 2]];
                    //Keep the triangle if the dot product of its normal and the
                    //view direction is below 0.2
                    Vector3 normal = Vector3.Cross(a - b, a - c);
                    // A face whose normal is straight up gives a dot of -0.508 and is kept, while
                    // a normal along +x gives 0.609 and is dropped. A degenerate triangle
                    // normalises to zero, giving a dot of 0, so it is kept.
                    if (Vector3.Dot(normal.normalized, dir) < 0.2)
                    {
                        //Add index of vertex to triangleList
                        tempList.Add(indecies[i][t]);
                        tempList.Add(indecies[i][t + 1]);
                        tempList.Add(indecies[i][t + 2]);
                    }
                }
                //Set sub-mesh triangle data
                indecies[i] = tempList.ToArray();
            }

            //3. Remove extra vertex data (the ones we no longer use)
            int indexBase = 0;
            indexRemapping.Clear();
            badVerts.Clear();
            indexSet.Clear();
            //Add all indecies in use to a hashset
            for (int i = 0; i < indecies.Length; i++)
            {
                for (int j = 0; j < indecies[i].Length; j++)
                {
                    indexSet.Add(indecies[i][j]);
                }
            }
            //Find our list of indecies that we need to remove
            //and also store the indecies that we need to remap in a
            //dictionary <old index, new index>
            for (int i = 0; i < verticesInWorldSpace.Length; i++)
            {
                // Unused vertices are queued for removal, and used ones get consecutive new
                // indices in their old order. Example: with 4 vertices and used {0,2,3}, badVerts
                // is [1] and the map is 0→0, 2→1, 3→2.
                if (!indexSet.Contains(i))
                {
                    badVerts.Add(i);
                }
                else
                {
                    indexRemapping[i] = indexBase++;
                }
            }
            //Remap indecies using indexRemappingDictionary
            for (int i = 0; i < indecies.Length; i++)
            {
                for (int j = 0; j < indecies[i].Length; j++)
                {
                    indecies[i][j] = indexRemapping[indecies[i][j]];
                }
            }
            // Removal must go from the highest index down, because removing ascending shifts later
            // positions. Removing bad [1,3] ascending would delete old vertex 4 in place of 3.
            badVerts.Reverse();
            //Remove vertex attribute data
            vector3Temp.Clear();
            vector3Temp.AddRange(verticesInWorldSpace);
            // Resolves to the List<int> extension below, not List<T>.RemoveRange(int,int).
            vector3Temp.RemoveRange(badVerts);
            verticesInWorldSpace = vector3Temp.ToArray();
            vector3Temp.Clear();
            vector3Temp.AddRange(normals);
            vector3Temp.RemoveRange(badVerts);
            normals = vector3Temp.ToArray();
            vector2Temp.Clear();
            vector2Temp.AddRange(uv);
            vector2Temp.RemoveRange(badVerts);
            uv = vector2Temp.ToArray();
            // Attribute arrays the mesh lacks are empty and stay empty, because the extension
            // skips positions past the end.
            colors = new List<Color>(colors).RemoveRange(badVerts).ToArray();
            tangents = new List<Vector4>(tangents).RemoveRange(badVerts).ToArray();
            uv2 = new List<Vector2>(uv2).RemoveRange(badVerts).ToArray();
            uv3 = new List<Vector2>(uv3).RemoveRange(badVerts).ToArray();
            uv4 = new List<Vector2>(uv4).RemoveRange(badVerts).ToArray();
            // Keeps vertexCount in step with the compacted arrays.
            vertexCount = verticesInWorldSpace.Length;
        }

        visible = gameObject.activeInHierarchy && renderer.enabled;

    }

    /// <summary>
    /// The parameter shadows the field, hence this.visible. The call always reaches the batcher for
    /// this tag.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (!batchable)
        {
            renderer.enabled = visible;
        }
        this.visible = visible;
        BatchPosition.InstanceWithTag(batchingTag).SetVisible(visible, filter, renderer);

    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Returns true at the first problem found, after logging it. The checks run in order: filter,
    /// mesh, renderer, material count, then each material slot.
    /// </summary>
    bool CheckNull()
    {
        if (filter == null)
        {
            Logger.Log("MeshFilter is null on " + gameObject.name);
            return true;
        }
        if (filter.sharedMesh == null)
        {
            Logger.Log("Mesh is null on " + gameObject.name);
            return true;
        }
        if (renderer == null)
        {
            Logger.Log("MeshRenderer is null on " + gameObject.name);
            return true;
        }
        if (renderer.sharedMaterials.Length == 0)
        {
            Logger.Log("SharedMaterials.Length is 0 on " + gameObject.name);
            return true;
        }
        for (int i = 0; i < renderer.sharedMaterials.Length; i++)
        {
            if (renderer.sharedMaterials[i] == null)
            {
                Logger.Log("There is an empty material slot on [" + gameObject.name + "]");
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// Holds the kept triangle indices for one sub-mesh before they are copied out with ToArray.
    /// </summary>
    static List<int> tempList = new List<int>();
}

public static class Extension
{
    /// <summary>
    /// Removes positions in the given order and skips any at or past the current end. The caller
    /// must sort them descending. The same list is returned so calls can be chained.
    /// </summary>
    public static List<T> RemoveRange<T>(this List<T> list, List<int> indecies)
    {
        for (int i = 0; i < indecies.Count; i++)
        {
            if (list.Count > indecies[i])
            {
                list.RemoveAt(indecies[i]);
            }
        }
        return list;
    }
}
