/*
 * Keeps one instance of the environment prefab matching the current environmentLOD as this
 * object's first child, and runs BatchingUtility.Combine on its Static child each time an instance
 * is made. The inherited Start applies the level once at startup, and OnDestroy removes the
 * instance before unsubscribing.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class QualityCheckEnvironmentLOD : QualityCheck
{
    public List<GameObject> worldmapEnvLODLevels;

    private GameObject worldMapEnvObject;
    private int instancedWorldMapEnvObjectLODlevel;


    public override void UpdateQuality(QualitySettingsData qsd)
    {
        int LODlevel = qsd.environmentLOD;
        // Levels past the end use the last prefab, so with three prefabs a level of 5 becomes 2.
        if (LODlevel >= worldmapEnvLODLevels.Count)
        {
            LODlevel = worldmapEnvLODLevels.Count - 1;
        }

        if (worldMapEnvObject == null)
        {
            worldMapEnvObject = Instantiate(worldmapEnvLODLevels[LODlevel], transform);
            worldMapEnvObject.transform.SetAsFirstSibling();
            GameObject staticGameObject = worldMapEnvObject.transform.Find("Static").gameObject;
            BatchingUtility.Combine(staticGameObject, false);

            instancedWorldMapEnvObjectLODlevel = LODlevel;
        }
        else if (worldMapEnvObject != null && instancedWorldMapEnvObjectLODlevel != LODlevel)
        {
            // Reached only when the level differs from the instantiated one, so an unchanged level
            // keeps the existing object.
            Destroy(worldMapEnvObject);

            GameObject newWorldMapEnvObject = Instantiate(worldmapEnvLODLevels[LODlevel], transform);
            newWorldMapEnvObject.transform.SetAsFirstSibling();
            BatchingUtility.Combine(newWorldMapEnvObject.transform.Find("Static").gameObject, false);

            instancedWorldMapEnvObjectLODlevel = LODlevel;
            worldMapEnvObject = newWorldMapEnvObject;
        }
    }

    protected override void OnDestroy()
    {
        Destroy(worldMapEnvObject);
        worldMapEnvObject = null;

        base.OnDestroy();
    }
}
