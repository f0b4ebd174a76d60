using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level of the runtime mesh batcher. A registered mesh (a MeshFilter with its MeshRenderer) is handed down to the
/// lower level its breaker condition picks (BatchPosition: the grid cell of the object), and so on down to the last level,
/// which has no lower level: it keeps the meshes itself, hides their renderers and combines the visible ones of each
/// material into one mesh. Registering appends to the combined meshes (RebuildDirty); unregistering or hiding a mesh
/// makes them again from all their visible meshes (RebuildFully).
/// </summary>
public abstract class AbstractBatcher : MonoBehaviour
{
    private class Part
    {
        public MeshFilter filter;
        public MeshRenderer renderer;
        public int subMeshIndex;
        public Material material;
        public bool visible;
    }

    private class Combined
    {
        public MeshFilter filter;
        public List<Vector3> vertices = new List<Vector3>();
        public List<Vector3> normals = new List<Vector3>();
        public List<Vector2> uv = new List<Vector2>();
        public List<int> triangles = new List<int>();
    }

    public AbstractBatcher parentBatch;

    /// <summary>The lower levels by the condition that breaks this level up (a grid cell, a material).</summary>
    protected Dictionary<object, AbstractBatcher> breakerConditionToBatch = new Dictionary<object, AbstractBatcher>();

    private Dictionary<MeshFilter, List<AbstractBatcher>> registered = new Dictionary<MeshFilter, List<AbstractBatcher>>();
    private List<Part> parts = new List<Part>();
    private List<Part> added = new List<Part>();
    private Dictionary<Material, Combined> combined = new Dictionary<Material, Combined>();
    private bool dirty;
    private bool fullRebuild;

    /// <summary>Whether this level destroys itself once it holds no mesh.</summary>
    protected virtual bool shouldDestruct
    {
        get
        {
            return true;
        }
    }

    protected abstract AbstractBatcher CreateLowerLevel(MeshFilter filter, MeshRenderer renderer, int subMeshIndex);

    protected abstract AbstractBatcher GetLowerLevelBatcher(MeshFilter filter, MeshRenderer renderer, int subMeshIndex);

    /// <summary>Whether each sub mesh of a mesh is broken up on its own (else the whole mesh goes one way).</summary>
    protected abstract bool CareAboutSubMeshes();

    public void Register(MeshFilter filter, MeshRenderer renderer)
    {
        Register(filter, renderer, -1);
    }

    private void Register(MeshFilter filter, MeshRenderer renderer, int subMeshIndex)
    {
        int[] subMeshes = SubMeshes(filter, subMeshIndex);
        for (int i = 0; i < subMeshes.Length; i++)
        {
            AbstractBatcher lower = GetLowerLevelBatcher(filter, renderer, subMeshes[i]) ?? CreateLowerLevel(filter, renderer, subMeshes[i]);
            if (lower == null)
            {
                Part part = new Part();
                part.filter = filter;
                part.renderer = renderer;
                part.subMeshIndex = subMeshes[i];
                part.material = renderer.sharedMaterials[Mathf.Max(0, subMeshes[i])];
                part.visible = renderer.enabled && renderer.gameObject.activeInHierarchy;
                renderer.enabled = false;
                parts.Add(part);
                added.Add(part);
                SetDirty(false);
                continue;
            }

            lower.parentBatch = this;
            lower.Register(filter, renderer, CareAboutSubMeshes() ? subMeshes[i] : subMeshIndex);
            List<AbstractBatcher> lowers;
            if (!registered.TryGetValue(filter, out lowers))
            {
                registered[filter] = lowers = new List<AbstractBatcher>();
            }
            if (!lowers.Contains(lower))
            {
                lowers.Add(lower);
            }
        }
    }

    public void UnRegister(MeshFilter filter, MeshRenderer renderer)
    {
        List<AbstractBatcher> lowers;
        if (registered.TryGetValue(filter, out lowers))
        {
            registered.Remove(filter);
            for (int i = 0; i < lowers.Count; i++)
            {
                lowers[i].UnRegister(filter, renderer);
            }
        }

        for (int i = parts.Count - 1; i >= 0; i--)
        {
            if (parts[i].filter == filter)
            {
                renderer.enabled = parts[i].visible;
                added.Remove(parts[i]);
                parts.RemoveAt(i);
                SetDirty(true);
            }
        }
    }

    public void SetVisible(bool visible, MeshFilter filter, MeshRenderer renderer)
    {
        List<AbstractBatcher> lowers;
        if (registered.TryGetValue(filter, out lowers))
        {
            for (int i = 0; i < lowers.Count; i++)
            {
                lowers[i].SetVisible(visible, filter, renderer);
            }
        }

        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i].filter == filter && parts[i].visible != visible)
            {
                parts[i].visible = visible;
                SetDirty(true);
            }
        }
    }

    /// <summary>Makes the combined meshes again wherever a mesh has left or has been hidden or shown.</summary>
    public void RebuildFully()
    {
        if (!fullRebuild)
        {
            return;
        }
        fullRebuild = false;

        foreach (AbstractBatcher lower in new List<AbstractBatcher>(breakerConditionToBatch.Values))
        {
            lower.RebuildFully();
        }

        foreach (Combined c in combined.Values)
        {
            c.vertices.Clear();
            c.normals.Clear();
            c.uv.Clear();
            c.triangles.Clear();
        }
        added.Clear();
        Append(parts, true);
        RemoveIfEmpty();
    }

    /// <summary>Appends the meshes registered since the last rebuild to the combined meshes.</summary>
    public void RebuildDirty()
    {
        if (!dirty)
        {
            return;
        }
        dirty = false;

        foreach (AbstractBatcher lower in new List<AbstractBatcher>(breakerConditionToBatch.Values))
        {
            lower.RebuildDirty();
        }

        Append(added, false);
        added.Clear();
        RemoveIfEmpty();
    }

    private void SetDirty(bool full)
    {
        for (AbstractBatcher b = this; b != null; b = b.parentBatch)
        {
            b.dirty = true;
            b.fullRebuild |= full;
        }
    }

    private int[] SubMeshes(MeshFilter filter, int subMeshIndex)
    {
        if (subMeshIndex >= 0 || !CareAboutSubMeshes())
        {
            return new int[] { subMeshIndex };
        }

        int[] subMeshes = new int[filter.sharedMesh.subMeshCount];
        for (int i = 0; i < subMeshes.Length; i++)
        {
            subMeshes[i] = i;
        }
        return subMeshes;
    }

    private void Append(List<Part> newParts, bool all)
    {
        HashSet<Combined> changed = new HashSet<Combined>(all ? combined.Values : new Combined[0]);
        for (int p = 0; p < newParts.Count; p++)
        {
            Part part = newParts[p];
            if (!part.visible || part.filter == null || part.renderer == null)
            {
                continue;
            }

            Combined c;
            if (!combined.TryGetValue(part.material, out c))
            {
                GameObject go = new GameObject(part.material.name);
                go.transform.SetParent(transform, false);
                c = new Combined();
                c.filter = go.AddComponent<MeshFilter>();
                c.filter.sharedMesh = new Mesh();
                c.filter.sharedMesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
                c.filter.sharedMesh.name = "Batch " + name + " " + part.material.name;
                go.AddComponent<MeshRenderer>().sharedMaterial = part.material;
                combined[part.material] = c;
            }
            changed.Add(c);

            Mesh mesh = part.filter.sharedMesh;
            Matrix4x4 toWorld = part.renderer.localToWorldMatrix;
            Vector3[] vertices = mesh.vertices;
            Vector3[] normals = mesh.normals;
            Vector2[] uv = mesh.uv;
            int start = c.vertices.Count;
            for (int i = 0; i < vertices.Length; i++)
            {
                c.vertices.Add(toWorld.MultiplyPoint3x4(vertices[i]));
                c.normals.Add(i < normals.Length ? toWorld.MultiplyVector(normals[i]).normalized : Vector3.up);
                c.uv.Add(i < uv.Length ? uv[i] : Vector2.zero);
            }
            int[] triangles = part.subMeshIndex < 0 ? mesh.triangles : mesh.GetTriangles(part.subMeshIndex);
            for (int i = 0; i < triangles.Length; i++)
            {
                c.triangles.Add(start + triangles[i]);
            }
        }

        foreach (Combined c in changed)
        {
            c.filter.sharedMesh.Clear();
            c.filter.sharedMesh.vertices = c.vertices.ToArray();
            c.filter.sharedMesh.normals = c.normals.ToArray();
            c.filter.sharedMesh.uv = c.uv.ToArray();
            c.filter.sharedMesh.triangles = c.triangles.ToArray();
        }
    }

    private void RemoveIfEmpty()
    {
        if (parts.Count > 0 || registered.Count > 0 || !shouldDestruct)
        {
            return;
        }

        if (parentBatch != null)
        {
            foreach (KeyValuePair<object, AbstractBatcher> pair in parentBatch.breakerConditionToBatch)
            {
                if (pair.Value == this)
                {
                    parentBatch.breakerConditionToBatch.Remove(pair.Key);
                    break;
                }
            }
        }
        Destroy(gameObject);
    }
}
