using UnityEngine;

/// <summary>
/// The last level of the batcher, under one grid cell of a BatchPosition: it keeps the meshes of its cell and combines
/// the visible sub meshes of each material into one mesh.
/// </summary>
public class BatchMaterial : AbstractBatcher
{
    public ExtraData data;

    protected override AbstractBatcher CreateLowerLevel(MeshFilter filter, MeshRenderer renderer, int subMeshIndex)
    {
        return null;
    }

    protected override AbstractBatcher GetLowerLevelBatcher(MeshFilter filter, MeshRenderer renderer, int subMeshIndex)
    {
        return null;
    }

    protected override bool CareAboutSubMeshes()
    {
        return true;
    }
}
