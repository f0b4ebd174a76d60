// Stand-in for the Battlehub Runtime Editor save/load (RTSaveLoad): mapped object ids and a file store for projects, resources and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Battlehub.RTHandles;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battlehub.RTSaveLoad
{
    public static class PersistentResources
    {
        static readonly Dictionary<long, Object> s_mapped = new Dictionary<long, Object>();

        /// <summary>The object's id in saved data; the object is remembered under it.</summary>
        public static long GetMappedInstanceID(this Object obj)
        {
            long id = obj.GetInstanceID();
            s_mapped[id] = obj;
            return id;
        }

        /// <summary>The live objects that have a mapped id, by id.</summary>
        public static Dictionary<long, Object> FindResources()
        {
            return s_mapped.Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value);
        }
    }

    /// <summary>Keeps each key (a project name or an item path) as a file under the data folder.</summary>
    public static class SaveLoad
    {
        static string PathOf(string key) { return Path.Combine(Application.persistentDataPath, "RTSaveLoad", key); }

        public static bool Has(string key) { return File.Exists(PathOf(key)); }

        static void Write(string key, IEnumerable<string> lines)
        {
            string path = PathOf(key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        /// <summary>One line an item, depth first: depth, type, resource types, id.</summary>
        public static void SaveProject(string name, ProjectItem project)
        {
            var lines = new List<string>();
            Action<ProjectItem, int> add = null;
            add = (item, depth) =>
            {
                string types = item.ResourceTypes == null ? "-" : string.Join(",", item.ResourceTypes.Select(t => ((int)t).ToString()));
                lines.Add(depth + "\t" + (int)item.Type + "\t" + types + "\t" + item.Id);
                if (item.Children != null) foreach (ProjectItem child in item.Children) add(child, depth + 1);
            };
            add(project, 0);
            Write(name, lines);
        }

        public static ProjectItem LoadProject(string name)
        {
            var path = new List<ProjectItem>();
            foreach (string line in File.ReadAllLines(PathOf(name)))
            {
                string[] f = line.Split(new[] { '\t' }, 4);
                if (f.Length < 4) continue;
                int depth = int.Parse(f[0]);
                KnownResourceType[] types = f[2] == "-" ? null : f[2].Split(',').Select(t => (KnownResourceType)int.Parse(t)).ToArray();
                var item = new ProjectItem(f[3], (ProjectItemType)int.Parse(f[1]), null, types);
                if (depth > 0) path[depth - 1].AddChild(item);
                if (path.Count > depth) path.RemoveRange(depth, path.Count - depth);
                path.Add(item);
            }
            return path.Count > 0 ? path[0] : null;
        }

        /// <summary>Saves what a resource keeps between runs: its name.</summary>
        public static void SaveResource(ProjectItem item, Object resource)
        {
            Write(item.ToString(), new[] { resource.name ?? "" });
        }

        public static void LoadResource(ProjectItem item, Dictionary<long, Object> resources)
        {
            Object resource;
            long id;
            if (long.TryParse(item.Id, out id) && resources.TryGetValue(id, out resource))
                resource.name = File.ReadAllLines(PathOf(item.ToString())).FirstOrDefault() ?? resource.name;
        }

        /// <summary>A scene file lists its root objects by name; each is made an exposed object.</summary>
        public static void LoadScene(ProjectItem scene)
        {
            foreach (string name in File.ReadAllLines(PathOf(scene.ToString())))
                if (name.Length > 0) new GameObject(name).AddComponent<ExposeToEditor>();
        }

        public static void Delete(string key)
        {
            if (Has(key)) File.Delete(PathOf(key));
        }

        public static void Move(string from, string to)
        {
            if (!Has(from) || from == to) return;
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(to)));
            File.Move(PathOf(from), PathOf(to), true);
        }

        public static void Copy(string from, string to)
        {
            if (!Has(from)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(to)));
            File.Copy(PathOf(from), PathOf(to), true);
        }
    }
}
