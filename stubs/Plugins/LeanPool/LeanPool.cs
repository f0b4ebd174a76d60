// Stand-in for Lean Pool (LeanPool): reuses despawned clones of a prefab instead of instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, Stack<GameObject>> despawned = new Dictionary<GameObject, Stack<GameObject>>();
        static readonly Dictionary<GameObject, GameObject> prefabOfClone = new Dictionary<GameObject, GameObject>();

        public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent = null) where T : Component
        {
            GameObject clone = Spawn(prefab.gameObject, position, rotation, parent);
            return clone.GetComponent<T>();
        }

        /// <summary>An inactive clone of prefab from the pool, else a new one, placed, parented and activated.</summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            Stack<GameObject> free;
            if (despawned.TryGetValue(prefab, out free))
                while (free.Count > 0)
                {
                    GameObject clone = free.Pop();
                    if (clone == null) continue; // destroyed with its scene while it waited
                    clone.transform.SetParent(parent, false);
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                    clone.SetActive(true);
                    return clone;
                }
            GameObject created = Object.Instantiate(prefab, position, rotation, parent);
            created.SetActive(true);
            prefabOfClone[created] = prefab;
            return created;
        }

        /// <summary>Deactivates the clone and keeps it for the next Spawn of its prefab (after delay seconds when given).</summary>
        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (clone == null) return;
            if (delay > 0f)
            {
                LeanPoolDelays.Add(clone, delay);
                return;
            }
            GameObject prefab;
            if (!prefabOfClone.TryGetValue(clone, out prefab))
            {
                Debug.LogWarning("LeanPool: " + clone.name + " was not spawned by the pool; destroying it");
                Object.Destroy(clone);
                return;
            }
            clone.SetActive(false);
            Stack<GameObject> free;
            if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new Stack<GameObject>();
            if (!free.Contains(clone)) free.Push(clone);
        }
    }

    /// <summary>The hidden object that despawns clones whose delay has run out.</summary>
    internal class LeanPoolDelays : MonoBehaviour
    {
        static LeanPoolDelays instance;
        readonly List<KeyValuePair<GameObject, float>> pending = new List<KeyValuePair<GameObject, float>>();

        internal static void Add(GameObject clone, float delay)
        {
            if (instance == null)
            {
                var go = new GameObject("[LeanPool]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LeanPoolDelays>();
            }
            instance.pending.Add(new KeyValuePair<GameObject, float>(clone, delay));
        }

        void Update()
        {
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                float left = pending[i].Value - Time.deltaTime;
                GameObject clone = pending[i].Key;
                if (left > 0f)
                {
                    pending[i] = new KeyValuePair<GameObject, float>(clone, left);
                    continue;
                }
                pending.RemoveAt(i);
                LeanPool.Despawn(clone);
            }
        }
    }
}
