/*
 * Maps each ball action type to an animation curve set in the Inspector. Awake builds an int-keyed
 * dictionary from the entries, and GetCurve looks one up, returning null when the action has no
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallCurves : MonoBehaviour {
    [System.Serializable]
    public struct Entry {
        public BallActionType action;
        public AnimationCurve curve;
    }

    public Entry[] entries;

    public AnimationCurve boingScaleCurve;

    public float jumpForwardDownMultiplier = 1.23f;

    Dictionary<int, AnimationCurve> curveDictionary = new Dictionary<int, AnimationCurve>();

    void Awake() {
        PopulateDictionary();
    }

    void PopulateDictionary() {
        for (int ii = 0; ii < entries.Length; ii++) {
            // Only the first entry for an action is kept; later duplicates are ignored.
            if(!curveDictionary.ContainsKey((int)entries[ii].action)) {
                curveDictionary.Add((int)entries[ii].action, entries[ii].curve);
            }
        }
    }

    public AnimationCurve GetCurve(BallActionType action) {
        AnimationCurve curve = null;
        curveDictionary.TryGetValue((int)action, out curve);
        return curve;
    }
}
