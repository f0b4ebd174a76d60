/*
 * Keeps one batcher per tag and groups renderers into grid cells on the ground plane. Each cell
 * gets its own child BatchMaterial. Lookup goes to a static cache first, then to a scan of the
 * scene, and only then creates a new object sized from the BatchConfig resource. The cache is
 * shared by every instance, and destroying any one of them empties it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BatchPosition : AbstractBatcher{


    private static Dictionary<string, BatchPosition> instances = new Dictionary<string, BatchPosition>();

    public string tag;  //标签

    public float angle = 30.0f;

    public float width = 40;
    public float height = 20;

    public BatchPosition()
    {

    }

    public static BatchPosition InstanceWithTag(string tag)
    {
        BatchPosition instance = null;

        // TryGetValue leaves instance null when the tag is missing, which triggers the scene scan
        // below.
        instances.TryGetValue(tag, out instance);

        if (instance == null)
        {
            // The scan caches every batcher it finds under its own tag, so later lookups of other
            // tags skip it. With duplicate tags, the last one found wins.
            BatchPosition[] instanesFound = FindObjectsOfType<BatchPosition>();
            for (int i = 0; i < instanesFound.Length; i++)
            {
                instances[instanesFound[i].tag] = instanesFound[i];
                if (instanesFound[i].tag == tag)
                {
                    instance = instanesFound[i];
                }
            }
        }

        if (instance == null)
        {
            GameObject go = new GameObject("Batch [" + tag + "]");
            instance = go.AddComponent<BatchPosition>();

            BatchConfig bc = Resources.Load<BatchConfig>("BatchConfig");
            BatchConfig.Config conf = bc.Find(tag);
            instance.width = conf.width;
            instance.height = conf.height;
            instance.angle = conf.angle;

            instance.tag = tag;

            instances[instance.tag] = instance;
        }

        return instance;
    }

    public static BatchPosition Instance
    {
        get
        {
            return InstanceWithTag(string.Empty);
        }
    }

    protected override bool shouldDestruct
    {
        get
        {
            return false;
        }
    }

    void Update()
    {
        // The full pass runs before the dirty pass on every frame.
        RebuildFully();
        RebuildDirty();
    }
    void OnDestroy()
    {
        Logger.LogError("here clear batch ");
        // This drops the entries for all tags, not only this one, so the next lookup rescans the
        // scene.
        instances.Clear();
    }

    /// <summary>
    /// Rotates the pivot position about the up axis and rounds to cells. Example with angle 30,
    /// width 40, height 20: (40,0,0) becomes about (34.64,0,-20), and 34.64/40 rounds to 1 while
    /// -20/20 is -1, giving cell (1,-1). The filter is not used.
    /// </summary>
    private Vector2 GetGridPos(MeshFilter filter, MeshRenderer renderer)
    {
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.up);
        Vector3 p = q * renderer.transform.position;
        Vector2 pos;

        pos.x = Mathf.RoundToInt(p.x / width);
        pos.y = Mathf.RoundToInt(p.z / height);

        return pos;
    }



    protected override AbstractBatcher CreateLowerLevel(MeshFilter filter, MeshRenderer renderer, int subMeshIndex)
    {
        Vector2 pos = GetGridPos(filter, renderer);

        GameObject go = new GameObject("Level 1 - " + pos);
        go.transform.SetParent(this.transform, false);

        BatchMaterial bm = go.AddComponent<BatchMaterial>();
        bm.parentBatch = this;
        bm.data = new ExtraData();
        bm.data.gridIndex = pos;

        // Registering the cell lets GetLowerLevelBatcher find it. The rounded coordinates are
        // whole numbers, so exact Vector2 keys match.
        breakerConditionToBatch.Add(pos, bm);

        return bm;
    }

    protected override AbstractBatcher GetLowerLevelBatcher(MeshFilter filter, MeshRenderer renderer, int subMeshIndex)
    {
        AbstractBatcher ab = null;
        
        // Yields null when no batcher exists yet for that cell.
        breakerConditionToBatch.TryGetValue(GetGridPos(filter, renderer), out ab);

        return ab;
    }

    /// <summary>
    /// Cells are chosen by position alone, and the sub-mesh index passed in is ignored.
    /// </summary>
    protected override bool CareAboutSubMeshes()
    {
        return false;
    }

}
