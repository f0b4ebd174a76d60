// Stand-in for the Battlehub Runtime Editor core (RTHandles): project items, exposed objects, selection, tools and the editor application state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Battlehub.RTHandles
{
    /// <summary>A node of the runtime editor's project tree: a folder, a scene or a resource (whose Id is its mapped instance id).</summary>
    public class ProjectItem
    {
        public string Id;
        public ProjectItemType Type;
        public ProjectItem Parent;
        public List<ProjectItem> Children;
        public KnownResourceType[] ResourceTypes;

        public ProjectItem(string id, ProjectItemType type) : this(id, type, null, null) { }

        public ProjectItem(string id, ProjectItemType type, ProjectItem parent, KnownResourceType[] resourceTypes)
        {
            Id = id;
            Type = type;
            Parent = parent;
            ResourceTypes = resourceTypes;
        }

        public bool IsFolder { get { return Type == ProjectItemType.Folder; } }
        public bool IsScene { get { return Type == ProjectItemType.Scene; } }
        public bool IsResource { get { return Type == ProjectItemType.Resource; } }
        public bool IsNone { get { return Type == ProjectItemType.None; } }

        public void AddChild(ProjectItem item)
        {
            if (Children == null) Children = new List<ProjectItem>();
            if (item.Parent != null && item.Parent != this) item.Parent.RemoveChild(item);
            Children.Add(item);
            item.Parent = this;
        }

        public void RemoveChild(ProjectItem item)
        {
            if (Children != null && Children.Remove(item)) item.Parent = null;
        }

        /// <summary>The first item of this subtree (itself included) that matches.</summary>
        public ProjectItem Find(Func<ProjectItem, bool> match)
        {
            if (match(this)) return this;
            if (Children == null) return null;
            foreach (ProjectItem child in Children)
            {
                ProjectItem found = child.Find(match);
                if (found != null) return found;
            }
            return null;
        }

        public void FindChildren(List<ProjectItem> result, ProjectItemType filter)
        {
            if (Children != null) result.AddRange(Children.Where(c => (c.Type & filter) != 0));
        }

        public void FindDescendants(List<ProjectItem> result, ProjectItemType filter)
        {
            if (Children == null) return;
            foreach (ProjectItem child in Children)
            {
                if ((child.Type & filter) != 0) result.Add(child);
                child.FindDescendants(result, filter);
            }
        }

        public static void Foreach(ProjectItem item, Action<ProjectItem> action)
        {
            if (item == null) return;
            action(item);
            if (item.Children != null)
                foreach (ProjectItem child in item.Children.ToArray()) Foreach(child, action);
        }

        public static bool IsValidId(string id)
        {
            return !string.IsNullOrEmpty(id) && id.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && id.IndexOfAny(new[] { '/', '\\' }) < 0;
        }

        public static string GetUniqueName(string id, ProjectItem parent, ProjectItemType type)
        {
            Func<string, bool> taken = n => parent != null && parent.Children != null && parent.Children.Any(c => c.Type == type && c.Id == n);
            string name = id;
            for (int i = 1; taken(name); i++) name = id + " " + i;
            return name;
        }

        /// <summary>The item's path in the project, which is also its storage key.</summary>
        public override string ToString() { return Parent == null ? Id : Parent + "/" + Id; }
    }

    /// <summary>Marks a scene object as editable in the runtime editor.</summary>
    public class ExposeToEditor : MonoBehaviour
    {
        static readonly List<ExposeToEditor> s_all = new List<ExposeToEditor>();

        public static event ExposeToEditorEvent Destroyed;
        public static event ExposeToEditorEvent MarkAsDestroyedChanged;

        public ExposeToEditorObjectType ObjectType;

        private void Awake()
        {
            ObjectType = RuntimeEditorApplication.IsPlaying ? ExposeToEditorObjectType.PlayMode : ExposeToEditorObjectType.EditorMode;
            s_all.Add(this);
        }

        private void OnDestroy()
        {
            s_all.Remove(this);
            if (Destroyed != null) Destroyed(this);
        }

        /// <summary>The exposed objects of that kind; with roots, only those with no exposed ancestor.</summary>
        public static IEnumerable<GameObject> FindAll(ExposeToEditorObjectType type, bool roots)
        {
            return s_all.Where(e => e != null && e.ObjectType == type
                && (!roots || e.transform.parent == null || e.transform.parent.GetComponentInParent<ExposeToEditor>() == null))
                .Select(e => e.gameObject).ToArray();
        }
    }

    /// <summary>An undo record.</summary>
    public class Record { }

    public static class RuntimeUndo
    {
        /// <summary>Drops the undo history; nothing in this build records undo steps, so there is none to drop.</summary>
        public static void Purge() { }
    }

    public static class RuntimeSelection
    {
        static UnityEngine.Object[] s_objects;

        public static event RuntimeSelectionChanged SelectionChanged;

        public static UnityEngine.Object[] objects
        {
            get { return s_objects; }
            set
            {
                UnityEngine.Object[] old = s_objects;
                s_objects = value;
                if (SelectionChanged != null) SelectionChanged(old);
            }
        }
    }

    public static class RuntimeTools
    {
        /// <summary>The prefab being dragged out of the resources window to be placed in the scene.</summary>
        public static GameObject SpawnPrefab { get; set; }
    }

    public static class DragDrop
    {
        public static UnityEngine.Object[] DragObjects { get; private set; }

        public static void RaiseBeginDrag(UnityEngine.Object[] objects) { DragObjects = objects; }

        public static void RaiseDrop() { DragObjects = null; }
    }

    public static class InputController
    {
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }

        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
    }

    public static class RuntimeEditorApplication
    {
        static Battlehub.RTEditor.RuntimeEditorWindow s_activeWindow;

        public static ProjectItem ActiveProject { get; set; }

        public static bool IsPlaying { get; set; }

        public static void ActivateWindow(Battlehub.RTEditor.RuntimeEditorWindow window) { s_activeWindow = window; }

        public static bool IsActiveWindow(Battlehub.RTEditor.RuntimeEditorWindow window) { return s_activeWindow != null && s_activeWindow == window; }

        /// <summary>There is no pointer hardware: the pointer is over the window it last pressed.</summary>
        public static bool IsPointerOverWindow(RuntimeWindowType type) { return s_activeWindow != null && s_activeWindow.WindowType == type; }
    }
}
