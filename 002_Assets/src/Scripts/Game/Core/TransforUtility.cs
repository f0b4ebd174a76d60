/*
 * Sets the named layer on a transform's GameObject and, depth first, on all of its descendants.
 */
using UnityEngine;

public static class TransforUtility
{
    public static void ChangeLayersRecursively(this Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }
}
