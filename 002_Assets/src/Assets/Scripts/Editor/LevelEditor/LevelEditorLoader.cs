/*
 * Instantiates each preloaded prefab under this object at Awake, and registers those containing a
 * CameraWindow in modules, keyed by that window's module. It then preloads effects through the
 * EffectManager singleton.
 */
using Client.GameMain;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class LevelEditorLoader : MonoBehaviour
{
    public List<GameObject> preLoadaedPrefabs;
    public Dictionary<SelectedModule, GameObject> modules;

    public static LevelEditorLoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LevelEditorLoader>();
            }

            return instance;
        }
    }

    private static LevelEditorLoader instance;

    private void Awake()
    {
        instance = this;
        modules = new Dictionary<SelectedModule, GameObject>();
        foreach (var item in preLoadaedPrefabs)
        {
            var current = item;
            GameObject newObject = Instantiate(current);
            newObject.transform.parent = transform;
            // Strips Unity's "(Clone)" suffix so the instance keeps the prefab's name.
            newObject.name = newObject.name.Replace("(Clone)", string.Empty);
            CameraWindow newModule = newObject.GetComponentInChildren<CameraWindow>();
            if (newModule != null)
            {
                // A second prefab with the same module makes Dictionary.Add throw.
                modules.Add(newModule.module, newObject);
            }
        }
        Common.Singleton<Client.GameMain.EffectManager>.singleton.preLoadEffects();
    }
}
