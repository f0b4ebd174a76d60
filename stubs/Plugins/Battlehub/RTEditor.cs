// Stand-in for the Battlehub Runtime Editor windows (RTEditor): the window base, resource items, folder descriptors and editor types.
using System;
using System.Linq;
using Battlehub.RTHandles;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battlehub.RTEditor
{
    /// <summary>A window of the runtime editor; pressing the pointer in it makes it the active window.</summary>
    public class RuntimeEditorWindow : MonoBehaviour, IPointerDownHandler
    {
        public RuntimeWindowType WindowType;

        private void Awake() { AwakeOverride(); }

        private void Update() { UpdateOverride(); }

        private void OnDestroy() { OnDestroyOverride(); }

        protected virtual void AwakeOverride() { }

        protected virtual void UpdateOverride() { }

        protected virtual void OnDestroyOverride() { }

        public void OnPointerDown(PointerEventData eventData) { RuntimeEditorApplication.ActivateWindow(this); }
    }

    /// <summary>The view of one project item in the resources list.</summary>
    public class RuntimeResource : MonoBehaviour
    {
        public ProjectItemType ItemType;
        public UnityEngine.Object Resource;

        public void Set(ProjectItemType itemType, UnityEngine.Object resource)
        {
            ItemType = itemType;
            Resource = resource;
        }

        /// <summary>Dragging a prefab out starts spawning it.</summary>
        public void BeginSpawn()
        {
            GameObject prefab = Resource as GameObject;
            if (prefab != null) RuntimeTools.SpawnPrefab = prefab;
        }

        /// <summary>The drop target places RuntimeTools.SpawnPrefab; the item itself keeps nothing.</summary>
        public void CompleteSpawn() { }
    }

    /// <summary>A folder of the project template and the objects shown in it.</summary>
    [Serializable]
    public class FolderDescriptor
    {
        public string FolderName;
        public KnownResourceType ResourceType;
        public UnityEngine.Object[] Objects = new UnityEngine.Object[0];

        public FolderDescriptor(string folderName, KnownResourceType resourceType)
        {
            FolderName = folderName;
            ResourceType = resourceType;
        }

        public void AddObject(UnityEngine.Object obj)
        {
            if (!Objects.Contains(obj)) Objects = Objects.Concat(new[] { obj }).ToArray();
        }

        public void RemoveObject(UnityEngine.Object obj) { Objects = Objects.Where(o => o != obj).ToArray(); }
    }

    public class ComponentEditor : MonoBehaviour { }

    public class MaterialEditor : MonoBehaviour { }

    public class PropertyDescriptor { }

    public class MaterialPropertyDescriptor { }
}
