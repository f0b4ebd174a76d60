/*
 * Combines a root object's children through Unity's static batching utility.
 */
using UnityEngine;

public class BatchingUtility{

    public BatchingUtility()
    {

    }
    public static void Combine(GameObject rootObject, bool useCameraCulling = false)
    {
        StaticBatchingUtility.Combine(rootObject);
    }
}
