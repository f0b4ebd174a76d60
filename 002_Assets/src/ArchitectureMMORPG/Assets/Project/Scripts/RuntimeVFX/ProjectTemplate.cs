using System;
using System.Collections.Generic;
using System.Linq;
using Battlehub.RTHandles;
using Battlehub.RTSaveLoad;
using UnityEngine;

namespace Battlehub.RTEditor
{
    public class ProjectTemplate : MonoBehaviour
    {
        private static ProjectTemplate m_instance;

        public FolderDescriptor[] FolderDescriptors = new FolderDescriptor[]
        {
            new FolderDescriptor("Materials", KnownResourceType.Material),
            new FolderDescriptor("Images", KnownResourceType.Texture),
            new FolderDescriptor("Images", KnownResourceType.Sprite),
            new FolderDescriptor("Meshes", KnownResourceType.Mesh),
            new FolderDescriptor("Prefabs", KnownResourceType.Prefab),
            new FolderDescriptor("Other", KnownResourceType.Unknown),
            new FolderDescriptor("Scenes", KnownResourceType.Scene)
        };

        public string Name = "Default";

        private Dictionary<Type, KnownResourceType> m_typeMapping = new Dictionary<Type, KnownResourceType>
        {
            {typeof (GameObject), KnownResourceType.Prefab},
            {typeof (Material), KnownResourceType.Material},
            {typeof (Texture), KnownResourceType.Texture},
            {typeof (Sprite), KnownResourceType.Sprite},
            {typeof (Mesh), KnownResourceType.Mesh},
        };

        public string ProjectName
        {
            get { return Name + ".rte"; }
        }

        public UnityEngine.Object[] Objects
        {
            get
            {
                return FolderDescriptors
                    .Where(f => f != null)
                    .SelectMany(f => f.Objects)
                    .ToArray();
            }
        }

        public static ProjectTemplate Instance
        {
            get { return m_instance; }
        }

        private void Awake()
        {
            if (m_instance != null)
            {
                Debuger.LogError(LOGID.Old, "Another instance of ProjectTemplate exists");
            }
            m_instance = this;
        }

        private void OnDestroy()
        {
            if (m_instance == this)
            {
                m_instance = null;
            }
        }

        public void CreateProject()
        {
            RuntimeEditorApplication.ActiveProject = new ProjectItem(ProjectName.Replace(".rte", string.Empty), ProjectItemType.Folder, null, null);
            List<ProjectItem> folderItems = new List<ProjectItem>();

            Dictionary<string, ProjectItem> nameToProjectItem = new Dictionary<string, ProjectItem>();
            FolderDescriptors = FolderDescriptors.OrderBy(p => p.FolderName).ToArray();
            for (int i = 0; i < FolderDescriptors.Length; ++i)
            {
                FolderDescriptor descriptor = FolderDescriptors[i];
                if (!nameToProjectItem.ContainsKey(descriptor.FolderName))
                {
                    ProjectItem folderItem = new ProjectItem(descriptor.FolderName, ProjectItemType.Folder, RuntimeEditorApplication.ActiveProject, new KnownResourceType[] { descriptor.ResourceType });
                    folderItems.Add(folderItem);

                    nameToProjectItem.Add(descriptor.FolderName, folderItem);
                }
                else
                {
                    ProjectItem folderItem = nameToProjectItem[descriptor.FolderName];
                    if (!folderItem.ResourceTypes.Contains(descriptor.ResourceType))
                    {
                        Array.Resize(ref folderItem.ResourceTypes, folderItem.ResourceTypes.Length + 1);
                        folderItem.ResourceTypes[folderItem.ResourceTypes.Length - 1] = descriptor.ResourceType;
                    }
                }
            }
            RuntimeEditorApplication.ActiveProject.Children = folderItems;


            SyncProjectWithResources();
            SaveProject();
        }

        public void LoadProject()
        {
            if (SaveLoad.Has(ProjectName))
            {
                Dictionary<long, UnityEngine.Object> resources = PersistentResources.FindResources();

                RuntimeEditorApplication.ActiveProject = SaveLoad.LoadProject(ProjectName);

                ProjectItem.Foreach(RuntimeEditorApplication.ActiveProject, projectItem =>
                {
                    if (projectItem.Type != ProjectItemType.Resource)
                    {
                        return;
                    }

                    if (SaveLoad.Has(projectItem.ToString()))
                    {
                        SaveLoad.LoadResource(projectItem, resources);
                    }
                });

                SyncProjectWithResources();
                SaveProject();
            }
            else
            {
                CreateProject();
            }
        }

        public void SaveProject()
        {
            SaveLoad.SaveProject(ProjectName, RuntimeEditorApplication.ActiveProject);
        }

        public FolderDescriptor[] GetFoldersForObject(UnityEngine.Object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            KnownResourceType resourceType = GetResourceType(obj);

            return 
                FolderDescriptors
                .Where(f => f != null && f.ResourceType == resourceType)
                .ToArray();
        }

        public void ExposeToEditor(UnityEngine.Object obj)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            KnownResourceType resourceType = GetResourceType(obj);

            FolderDescriptor folderDescriptor = FolderDescriptors.Where(f => f != null && f.ResourceType == resourceType).FirstOrDefault();
            ExposeToEditor(obj, folderDescriptor);
        }

        public void ExposeToEditor(UnityEngine.Object obj, FolderDescriptor folder)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            KnownResourceType resourceType = GetResourceType(obj);

            if(folder == null)
            {
                folder = new FolderDescriptor(resourceType.ToString(), resourceType);
                AddFolder(folder);
            }
            folder.AddObject(obj);
        }

        public void HideFromEditor(UnityEngine.Object obj)
        {
            if (obj == null)
            {
                return;
            }

            for (int i = 0; i < FolderDescriptors.Length; ++i)
            {
                FolderDescriptor folder = FolderDescriptors[i];
                if (folder == null)
                {
                    continue;
                }
                if (folder.Objects.Contains(obj))
                {
                    folder.RemoveObject(obj);
                }
            }
        }

        private void SyncProjectWithResources()
        {
            List<ProjectItem> resourcesList = new List<ProjectItem>();
            RuntimeEditorApplication.ActiveProject.FindDescendants(resourcesList, ProjectItemType.Resource);

            IEnumerable<UnityEngine.Object> exposedResources = Objects.Where(r => r != null);
            HashSet<long> exposedIds = new HashSet<long>(exposedResources.Select(r => r.GetMappedInstanceID()));

            //remove obsolete
            RemoveHiddenResourcesFromProject(resourcesList, exposedIds);

            //Add exposed
            exposedIds = new HashSet<long>(resourcesList.Select(projectItem => long.Parse(projectItem.Id)));

            Dictionary<KnownResourceType, Dictionary<string, ProjectItem>> folderNameByType = new Dictionary<KnownResourceType, Dictionary<string, ProjectItem>>();
            ProjectItem unknownResourceTypeFolder = 
                RuntimeEditorApplication.ActiveProject.Find(
                    p => p.Type == ProjectItemType.Folder && p.ResourceTypes != null && p.ResourceTypes.Contains(KnownResourceType.Unknown));

            if (unknownResourceTypeFolder == null)
            {
                unknownResourceTypeFolder = RuntimeEditorApplication.ActiveProject;
            }

            for (int i = 0; i < FolderDescriptors.Length; ++i)
            {
                FolderDescriptor descriptor = FolderDescriptors[i];
                if(descriptor == null)
                {
                    continue;
                }
                Dictionary<string, ProjectItem> folders;
                if (!folderNameByType.TryGetValue(descriptor.ResourceType, out folders))
                {
                    folders = new Dictionary<string, ProjectItem>();
                    folderNameByType.Add(descriptor.ResourceType, folders);
                }

                ProjectItem folder;
                if (!folders.TryGetValue(descriptor.FolderName, out folder))
                {
                    folder = RuntimeEditorApplication.ActiveProject.Find(p => p.Type == ProjectItemType.Folder && p.Id == descriptor.FolderName && p.ResourceTypes != null && p.ResourceTypes.Contains(descriptor.ResourceType));
                    if (folder != null)
                    {
                        folders.Add(descriptor.FolderName, folder);
                    }
                    else
                    {
                        folder = unknownResourceTypeFolder;
                    }
                }

                for (int resourceIndex = 0; resourceIndex < descriptor.Objects.Length; ++resourceIndex)
                {
                    UnityEngine.Object resourceObject = descriptor.Objects[resourceIndex];
                    if(resourceObject == null)
                    {
                        continue;
                    }

                    if (exposedIds.Contains(resourceObject.GetMappedInstanceID()))
                    {
                        continue;
                    }

                    ProjectItem resourceProjectItem = new ProjectItem(resourceObject.GetMappedInstanceID().ToString(), ProjectItemType.Resource, null, null);
                    folder.AddChild(resourceProjectItem);
                }
            }
        }

        private void RemoveHiddenResourcesFromProject(List<ProjectItem> resourcesList, HashSet<long> resourceIds)
        {
            for (int i = 0; i < resourcesList.Count; ++i)
            {
                ProjectItem projectItem = resourcesList[i];
                long resourceId = long.Parse(projectItem.Id);

                if (!resourceIds.Contains(resourceId))
                {
                    projectItem.Parent.RemoveChild(projectItem);
                }
            }
        }

        private void AddFolder(FolderDescriptor folder)
        {
            Array.Resize(ref FolderDescriptors, FolderDescriptors.Length + 1);
            FolderDescriptors[FolderDescriptors.Length - 1] = folder;
        }

        private KnownResourceType GetResourceType(UnityEngine.Object obj)
        {
            KnownResourceType resourceType = KnownResourceType.Unknown;
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                if (m_typeMapping.TryGetValue(type, out resourceType))
                {
                    break;
                }
                resourceType = KnownResourceType.Unknown;
            }

            return resourceType;
        }

    }
}
