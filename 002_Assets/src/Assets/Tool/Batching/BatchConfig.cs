using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid cell size and angle of the batch of each tag (BatchPosition groups the batched meshes by these cells).
/// The asset is the data file "BatchConfig" in the game's Resources; the entry with an empty tag serves the other tags.
/// </summary>
public class BatchConfig : ScriptableObject
{
    [System.Serializable]
    public class Config
    {
        public string tag;
        public float width;
        public float height;
        public float angle;
    }

    public List<Config> configs = new List<Config>();

    public Config Find(string tag)
    {
        Config found = null;
        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].tag == tag)
            {
                return configs[i];
            }
            if (string.IsNullOrEmpty(configs[i].tag))
            {
                found = configs[i];
            }
        }
        return found;
    }
}
