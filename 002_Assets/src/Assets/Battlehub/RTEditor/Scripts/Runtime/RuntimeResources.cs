/*
 * Shows the children of a set of project folders in a list box and ties that list to the runtime
 * editor's selection, drag and drop, removal, renaming and duplication. Setting Folders or calling
 * Reload rebuilds the list through DataBind, which gathers folder children, can filter them by
 * resource type, adds matching scene objects and sorts them by display name. A resource item
 * carries a numeric id in its Id string. That id is looked up first in a dictionary built from the
 * project template's objects, then in a dictionary of scene objects that is rebuilt on each
 * filtered bind. List selection and the global RuntimeSelection are mirrored into each other, and
 * the shared m_lockSelection flag stops each handler from reacting to the change the other one
 * makes. Handlers attached in AwakeOverride are detached again on destroy and on application quit.
 */
using Battlehub.RTHandles;
using Battlehub.RTSaveLoad;
using Battlehub.UIControls;
using Battlehub.UIControls.Dialogs;
using Battlehub.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{

    /// <summary>
    /// Editor window that owns a ListBox and re-raises its activity as events carrying a single
    /// ProjectItem, for other windows to handle.
    /// </summary>
    [System.Serializable]
    public class RuntimeResources : RuntimeEditorWindow
    {
        /// <summary>
        /// Read in UpdateOverride only while this window is the active one. RemoveKey asks for
        /// confirmation before removing, and DuplicateKey acts only while ModifierKey is held.
        /// </summary>
        public KeyCode RemoveKey = KeyCode.Delete;
        public KeyCode DuplicateKey = KeyCode.D;

        /// <summary>
        /// Returned by ModifierKey and held together with DuplicateKey to duplicate the selected
        /// scenes.
        /// </summary>
        public KeyCode RuntimeModifierKey = KeyCode.LeftControl;
        public KeyCode EditorModifierKey = KeyCode.LeftShift;

        /// <summary>
        /// Cursor shown while an item is dragged, with its hotspot at the centre; a 32x32 icon gets
        /// the hotspot (16,16) through integer division.
        /// </summary>
        public Texture2D DragIcon;
   
        /// <summary>
        /// DoubleClick is raised for resource and None items, and FolderOpened for folders.
        /// SelectionChanged receives the first selected item or null, and Drop fires both for a
        /// drop on the list and for the end of a drag.
        /// </summary>
        public event RuntimeResourceEventHandler DoubleClick;
        public event RuntimeResourceEventHandler SelectionChanged;
        public event RuntimeResourceEventHandler FolderOpened;
        public event RuntimeResourceEventHandler BeginDrag;
        public event RuntimeResourceEventHandler Drop;
        public event RuntimeResourceEventHandler Removed;
        public event RuntimeResourceEventHandler Duplicated;
        
        /// <summary>
        /// Active only when the selection consists of scene items; a click on it calls Duplicate.
        /// </summary>
        public Button BtnDuplicate;

        /// <summary>
        /// Keyed by mapped instance id and filled once from the ProjectTemplate objects.
        /// GetResource checks it before m_sceneObjectDictionary.
        /// </summary>
        private Dictionary<long, Object> m_resourceDictionary;
        /// <summary>
        /// Holds the scene GameObjects or components found during a bind with a GameObject or
        /// Component TypeFilter. It is cleared at the start of every bind that has a TypeFilter.
        /// </summary>
        private Dictionary<long, Object> m_sceneObjectDictionary;
        /// <summary>
        /// Passed to FindChildren for each folder when items are gathered.
        /// </summary>
        public ProjectItemType ProjectItemFilter;
        /// <summary>
        /// When set, the list keeps only resources whose object is of this type, adds matching
        /// scene objects and starts with a None item.
        /// </summary>
        public System.Type TypeFilter;

        /// <summary>
        /// The last list selection. DataBind uses it to reselect items with an equal Id after a
        /// rebuild; OnDisable and a runtime selection change clear it.
        /// </summary>
        [System.NonSerialized]
        private ProjectItem[] m_selectedItems;
        [System.NonSerialized]
        private ProjectItem[] m_folders;
        /// <summary>
        /// Rebinds with cleared items only when a different array reference is assigned. The
        /// selection lock keeps the clearing and reselecting inside DataBind from reaching
        /// RuntimeSelection.
        /// </summary>
        public ProjectItem[] Folders
        {
            get { return m_folders; }
            set
            {
                if (m_folders != value)
                {
                    m_folders = value;
                    m_lockSelection = true;
                    DataBind(true);
                    UpdateDuplicateButtonState();
                    m_lockSelection = false;
                }
            }
        }
       
        /// <summary>
        /// Rebinds without first clearing the list, under the same selection lock as Folders.
        /// </summary>
        public void Reload()
        {
            m_lockSelection = true;
            DataBind(false);
            m_lockSelection = false;
        }

        public GameObject ListBoxPrefab;
        private ListBox m_listBox;
        /// <summary>
        /// Re-entrancy guard shared by both selection handlers and by the bind calls; while it is
        /// true, both handlers return at once.
        /// </summary>
        private bool m_lockSelection;


        public KeyCode ModifierKey
        {
            get { return RuntimeModifierKey; }
        }

        /// <summary>
        /// Uses a ListBox that is already a child, or instantiates ListBoxPrefab under this
        /// transform. It then attaches the list, selection and ExposeToEditor handlers and builds
        /// the resource dictionary if a ProjectTemplate exists.
        /// </summary>
        protected override void AwakeOverride()
        {
            base.AwakeOverride();

            // Without a prefab the method stops here, so no handlers are attached and m_listBox
            // stays null.
            if (!ListBoxPrefab)
            {
                Debuger.LogError(LOGID.Old, "Set ListBoxPrefab field");
                return;
            }

            // An existing child ListBox is used as it is; only a newly created one gets the drag,
            // reorder and key settings below.
            m_listBox = GetComponentInChildren<ListBox>();
            if(m_listBox == null)
            {
                m_listBox = Instantiate(ListBoxPrefab).GetComponent<ListBox>();
                m_listBox.CanDrag = true;
                m_listBox.CanReorder = false;
                m_listBox.MultiselectKey = KeyCode.None;
                m_listBox.RangeselectKey = KeyCode.None;
                m_listBox.RemoveKey = KeyCode.None;
                m_listBox.transform.SetParent(transform, false);
            }

            m_listBox.ItemDataBinding += OnItemDataBinding;
            m_listBox.SelectionChanged += OnSelectionChanged;
            m_listBox.ItemDoubleClick += OnItemDoubleClick;
            m_listBox.ItemBeginDrag += OnItemBeginDrag;
            m_listBox.ItemEndDrag += OnItemEndDrag;
            m_listBox.ItemBeginDrop += OnItemBeginDrop;
            m_listBox.ItemDrop += OnItemDrop;
            m_listBox.ItemsRemoving += OnItemsRemoving;
            m_listBox.ItemsRemoved += OnItemsRemoved;
            m_listBox.ItemBeginEdit += OnItemBeginEdit;
            m_listBox.ItemEndEdit += OnItemEndEdit;

            // These are static events. Unsubscribe removes them so they no longer hold a reference
            // to this window after it is gone.
            RuntimeSelection.SelectionChanged += OnRuntimeSelectionChanged;
            ExposeToEditor.Destroyed += OnObjectDestroyed;
            ExposeToEditor.MarkAsDestroyedChanged += OnObjectMarkAsDestroyedChanged;

            if (BtnDuplicate != null)
            {
                BtnDuplicate.onClick.AddListener(Duplicate);
            }

            // ToDictionary throws if two template objects share a mapped id. Start repeats this
            // step when the template was not ready here.
            if(ProjectTemplate.Instance != null)
            {
                m_resourceDictionary = ProjectTemplate.Instance.Objects.Where(o => o != null).ToDictionary(o => o.GetMappedInstanceID());
                m_sceneObjectDictionary = new Dictionary<long, Object>();
            }
            
        }
        /// <summary>
        /// Builds the dictionaries when AwakeOverride skipped them, so lookups work from the first
        /// frame after Start.
        /// </summary>
        private void Start()
        {
            if(m_resourceDictionary == null)
            {
                m_resourceDictionary = ProjectTemplate.Instance.Objects.Where(o => o != null).ToDictionary(o => o.GetMappedInstanceID());
                m_sceneObjectDictionary = new Dictionary<long, Object>();
            }
        }
  
        private void OnEnable()
        {
        }

        /// <summary>
        /// Clears the remembered selection so a later bind does not restore it, and clears the list
        /// box selection.
        /// </summary>
        private void OnDisable()
        {
            m_selectedItems = null;
            m_listBox.SelectedItem = null;      
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();
            Unsubscribe();
        }

        /// <summary>
        /// Unsubscribe may run both here and on destroy; detaching a handler that is no longer
        /// attached has no effect on C# events or UnityEvents.
        /// </summary>
        private void OnApplicationQuit()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Shortcuts only act while this window is the active runtime editor window.
        /// </summary>
        protected override void UpdateOverride()
        {
            base.UpdateOverride();

            if (!RuntimeEditorApplication.IsActiveWindow(this))
            {
                return;
            }

            if (InputController.GetKeyDown(RemoveKey))
            {
                if (m_listBox.SelectedItem != null)
                {
                    // Items are removed only when Delete is chosen. RemoveSelectedItems then
                    // passes through OnItemsRemoving, which can still hold items back.
                    PopupWindow.Show("Remove Selected assets", "You can not undo this action", "Delete", delegate (PopupWindowArgs args)
                    {
                        m_listBox.RemoveSelectedItems();
                    }, 
                    "Cancel", null);         
                }
              
            }


            if (InputController.GetKeyDown(DuplicateKey) && InputController.GetKey(ModifierKey))
            {
                Duplicate();
            }
        }



     


        /// <summary>
        /// Detaches every handler attached in AwakeOverride. The list box check covers a list box
        /// that was destroyed or never created.
        /// </summary>
        private void Unsubscribe()
        {
            if (m_listBox)
            {
                m_listBox.ItemDataBinding -= OnItemDataBinding;
                m_listBox.SelectionChanged -= OnSelectionChanged;
                m_listBox.ItemDoubleClick -= OnItemDoubleClick;
                m_listBox.ItemBeginDrag -= OnItemBeginDrag;
                m_listBox.ItemEndDrag -= OnItemEndDrag;
                m_listBox.ItemBeginDrop -= OnItemBeginDrop;
                m_listBox.ItemDrop -= OnItemDrop;
                m_listBox.ItemsRemoving -= OnItemsRemoving;
                m_listBox.ItemsRemoved -= OnItemsRemoved;
                m_listBox.ItemBeginEdit -= OnItemBeginEdit;
                m_listBox.ItemEndEdit -= OnItemEndEdit;
            }

            if (BtnDuplicate != null)
            {
                BtnDuplicate.onClick.RemoveListener(Duplicate);
            }

            RuntimeSelection.SelectionChanged -= OnRuntimeSelectionChanged;
            ExposeToEditor.Destroyed -= OnObjectDestroyed;
            ExposeToEditor.MarkAsDestroyedChanged -= OnObjectMarkAsDestroyedChanged;
        }


        /// <summary>
        /// Only resource items resolve; folder, scene and None items return null. The Id must parse
        /// as a long: "12345" looks up id 12345, while a non-numeric Id makes long.Parse throw.
        /// </summary>
        public Object GetResource(ProjectItem item)
        {
            if (item == null)
            {
                return null;
            }

            if (item.IsResource)
            {
                long assetItemID = long.Parse(item.Id);
                return GetResource(assetItemID);
            }

            return null;
        }

        /// <summary>
        /// Template objects take precedence over scene objects with the same id; an unknown id
        /// returns null.
        /// </summary>
        private Object GetResource(long id)
        {           
            if (m_resourceDictionary.ContainsKey(id))
            {
                return m_resourceDictionary[id];
            }
            if (m_sceneObjectDictionary.ContainsKey(id))
            {
                return m_sceneObjectDictionary[id];
            }

            return null;
        }

        /// <summary>
        /// The argument is not read. The list is rebuilt from the current folders, so the item
        /// appears only if it is already among their children.
        /// </summary>
        public void AddItem(ProjectItem item)
        {
            m_lockSelection = true;
            DataBind(false);
            m_lockSelection = false;
        }

        public void RemoveItem(ProjectItem item)
        {
            m_listBox.Remove(item);
        }

        
        /// <summary>
        /// Rebuilds Items from m_folders and restores the remembered selection. With clearItems,
        /// Items is set to null first so the list starts empty.
        /// </summary>
        private void DataBind(bool clearItems)
        {
            if (m_folders == null)
            {
                m_listBox.Items = null;
            }
            else
            {
                // Children of every folder are collected into one list, so items from several
                // folders are shown together.
                List<ProjectItem> pItems = new List<ProjectItem>();
                for (int i = 0; i < m_folders.Length; ++i)
                {
                    ProjectItem folder = m_folders[i];
                    folder.FindChildren(pItems, ProjectItemFilter);
                }

                if (clearItems)
                {
                    if (m_listBox == null)
                    {
                        Debuger.LogError(LOGID.Old, "ListBox is null");
                    }
                    m_listBox.Items = null;
                }

                if (TypeFilter != null)
                {
                    // Walks backwards so RemoveAt does not shift items that are still to be
                    // checked. Non-resources, unresolved resources and resources of another type
                    // are dropped.
                    for (int i = pItems.Count - 1; i >= 0; i--)
                    {
                        ProjectItem pItem = pItems[i];
                        if (!pItem.IsResource)
                        {
                            pItems.RemoveAt(i);
                        }
                        else
                        {
                            Object resource = GetResource(pItem);
                            if (resource == null)
                            {
                                pItems.RemoveAt(i);
                            }
                            else
                            {
                                if (!TypeFilter.IsAssignableFrom(resource.GetType()))
                                {
                                    pItems.RemoveAt(i);
                                }
                            }
                        }
                    }

                    // Scene entries from the previous bind are discarded before the current ones
                    // are added. The Add calls below throw if two scene objects share a mapped id.
                    m_sceneObjectDictionary.Clear();
                    if (typeof(GameObject) == TypeFilter)
                    {
                        // Play-mode objects are listed while playing, editor-mode objects
                        // otherwise.
                        var objects = RuntimeEditorApplication.IsPlaying ? ExposeToEditor.FindAll(ExposeToEditorObjectType.PlayMode, true) : ExposeToEditor.FindAll(ExposeToEditorObjectType.EditorMode, true);
                        foreach (GameObject go in objects)
                        {
                            m_sceneObjectDictionary.Add(go.GetMappedInstanceID(), go);
                            pItems.Add(new ProjectItem(go.GetMappedInstanceID().ToString(), ProjectItemType.Resource));
                        }
                    }
                    else if (typeof(UnityEngine.Component).IsAssignableFrom(TypeFilter))
                    {
                        var objects = RuntimeEditorApplication.IsPlaying ? ExposeToEditor.FindAll(ExposeToEditorObjectType.PlayMode, true) : ExposeToEditor.FindAll(ExposeToEditorObjectType.EditorMode, true);
                        foreach (GameObject go in objects)
                        {
                            // GetComponent returns a single component, so each GameObject adds at
                            // most one entry.
                            var component = go.GetComponent(TypeFilter);
                            if (component != null)
                            {
                                m_sceneObjectDictionary.Add(component.GetMappedInstanceID(), component);
                                pItems.Add(new ProjectItem(component.GetMappedInstanceID().ToString(), ProjectItemType.Resource));
                            }
                        }
                    }

                    // Sorting happens before None is inserted, so None always heads the list.
                    pItems = GetOrderedItems(pItems).ToList();
                    // Double-clicking this entry raises DoubleClick, the same as for a resource.
                    pItems.Insert(0, new ProjectItem("None", ProjectItemType.None));
                    m_listBox.Items = pItems;
                }
                else
                {
                    // GetOrderedItems drops folders and every other item that is neither a scene
                    // nor a resource.
                    m_listBox.Items = GetOrderedItems(pItems);
                }

                // Matches by Id rather than by reference, because a rebuild can create new
                // ProjectItem objects, such as the scene entries above.
                if (m_selectedItems == null)
                {
                    m_listBox.SelectedItems = null;
                }
                else
                {
                    m_listBox.SelectedItems = pItems.Where(item => item != null && m_selectedItems.Any(s => s != null && s.Id == item.Id)).ToArray();
                }
            }
        }
        /// <summary>
        /// Keeps scene and resource items and orders them by GetResourceName. For example, resource
        /// "42" whose object is named "Apple" sorts before scene "Level1".
        /// </summary>
        private IEnumerable<ProjectItem> GetOrderedItems(IEnumerable<ProjectItem> items)
        {
            return items.Where(item => item.IsScene || item.IsResource).OrderBy(item => GetResourceName(item));
        }

        /// <summary>
        /// Scenes sort by Id and template resources by object name. Any other resource, including
        /// scene objects, falls back to its numeric Id string.
        /// </summary>
        private string GetResourceName(ProjectItem item)
        {
            if(item.IsScene)
            {
                return item.Id;
            }

            long guid = long.Parse(item.Id);
            if(m_resourceDictionary.ContainsKey(guid))
            {
                Object resource = m_resourceDictionary[guid];
                if(resource != null)
                {
                    return  resource.name;
                }
            }

            return item.Id;
        }

        /// <summary>
        /// Refuses when no data is saved under the item's string key or when in play mode.
        /// Otherwise it purges undo, destroys every editor-mode exposed object and then loads the
        /// saved scene.
        /// </summary>
        private static void LoadScene(ProjectItem scene)
        {
            if (!SaveLoad.Has(scene.ToString()))
            {
                PopupWindow.Show("Unable to load scene", "Unable to load scene because data file is absent.", "OK");
                return;
            }

            if (RuntimeEditorApplication.IsPlaying)
            {
                PopupWindow.Show("Unable to load scene", "Unable to load scene in play mode", "OK");
                return;
            }

            // The undo history is purged before the objects it could refer to are destroyed.
            RuntimeUndo.Purge();

            var objects = ExposeToEditor.FindAll(ExposeToEditorObjectType.EditorMode, false).Select(go => go.GetComponent<ExposeToEditor>()).ToArray();
			foreach (ExposeToEditor exposeToEditor in objects)
            {
                if(exposeToEditor != null)
                {
                    // DestroyImmediate removes the objects at once instead of at the end of the
                    // frame, so they are gone before SaveLoad.LoadScene runs.
                    Object.DestroyImmediate(exposeToEditor.gameObject);
                }
            }

            SaveLoad.LoadScene(scene);
        }


        /// <summary>
        /// Only the first clicked item counts: scenes load, folders raise FolderOpened, and
        /// resources and None raise DoubleClick.
        /// </summary>
        private void OnItemDoubleClick(object sender, ItemArgs e)
        {
            ProjectItem item = (ProjectItem)e.Items[0];
            if(item.IsScene)
            {
                LoadScene(item);
            }
            else if(item.IsFolder)
            {
                if(FolderOpened != null)
                {
                    FolderOpened(item);    
                }        
            }
            else if (item.IsResource || item.IsNone)
            {
                if (DoubleClick != null)
                {
                    DoubleClick(item);
                }
            }
        }

        /// <summary>
        /// Uses only the first dragged item. The row's RuntimeResource starts spawning and
        /// BeginDrag is raised. If the item resolves to an object, the RTHandles DragDrop starts
        /// with it so other windows can take the drop.
        /// </summary>
        private void OnItemBeginDrag(object sender, ItemArgs e)
        {
            CursorHelper.SetCursor(this, DragIcon, new Vector2(DragIcon.width / 2, DragIcon.height / 2));
            ItemContainer itemContainer = m_listBox.GetItemContainer(e.Items[0]);
            RuntimeResource resource;
            if (itemContainer != null)
            {
                resource = itemContainer.GetComponentInChildren<RuntimeResource>();
                resource.BeginSpawn();
            }

            ProjectItem item = (ProjectItem)e.Items[0];
            if (BeginDrag != null)
            {
                BeginDrag(item);
            }

            Object resourceObj = GetResource(item);
            if (resourceObj != null)
            {
                Battlehub.RTHandles.DragDrop.RaiseBeginDrag(new Object[] {resourceObj});
            }
        }

        private void OnItemBeginDrop(object sender, ItemDropCancelArgs e)
        {
        }

        /// <summary>
        /// A drop onto the list ends the drag the same way as OnItemEndDrag: the cursor is reset,
        /// the spawn completes and DragDrop is told to drop.
        /// </summary>
        private void OnItemDrop(object sender, ItemDropArgs e)
        {
            CursorHelper.ResetCursor(this);

            ProjectItem item = (ProjectItem)e.DragItems[0];
            CompleteSpawn(item);

            Object resourceObj = GetResource(item);
            if (resourceObj != null)
            {
                Battlehub.RTHandles.DragDrop.RaiseDrop();
            }
        }       

        /// <summary>
        /// Ends a drag that finished outside the list. DragDrop is told to drop only when the item
        /// resolves to an object, matching the check in OnItemBeginDrag.
        /// </summary>
        private void OnItemEndDrag(object sender, ItemArgs e)
        {
            CursorHelper.ResetCursor(this);

            ProjectItem item = (ProjectItem)e.Items[0];
            CompleteSpawn(item);

            Object resourceObj = GetResource(item);
            if (resourceObj != null)
            {
                Battlehub.RTHandles.DragDrop.RaiseDrop();
            }
        }

        /// <summary>
        /// Completes the row's spawn and raises Drop. RuntimeTools.SpawnPrefab is cleared when the
        /// pointer is over the Resources window on release.
        /// </summary>
        private void CompleteSpawn(object item)
        {
            ItemContainer itemContainer = m_listBox.GetItemContainer(item);
            if (itemContainer != null)
            {
                RuntimeResource resource = itemContainer.GetComponentInChildren<RuntimeResource>();
                resource.CompleteSpawn();
            }

            if (RuntimeEditorApplication.IsPointerOverWindow(RuntimeWindowType.Resources))
            {
                RuntimeTools.SpawnPrefab = null;
            }

            if(Drop != null)
            {
                Drop((ProjectItem)item);
            }
        }

        /// <summary>
        /// Mirrors RuntimeSelection into the list. Materials of the current list selection are
        /// saved first. Then each resource row whose numeric Id equals the mapped id of a selected
        /// object is selected, e.g. a selected object with id 42 selects row "42".
        /// </summary>
        private void OnRuntimeSelectionChanged(Object[] unselected)
        {
            if (m_lockSelection)
            {
                return;
            }

            m_lockSelection = true;

            SaveMaterials(m_listBox.SelectedItems);
            m_selectedItems = null;
            // Without a runtime selection or without list items, the list selection is cleared.
            if (RuntimeSelection.objects != null && m_listBox.Items != null)
            {
                ProjectItem[] assetItems = m_listBox.Items.OfType<ProjectItem>().Where(p => p.IsResource).ToArray();
                HashSet<long> assetItemIDs = new HashSet<long>(RuntimeSelection.objects.Select(o => o.GetMappedInstanceID()));

                List<ProjectItem> sel = new List<ProjectItem>();
                for (int i = 0; i < assetItems.Length; ++i)
                {
                    ProjectItem item = assetItems[i];
                    if (assetItemIDs.Contains(long.Parse(item.Id)))
                    {
                        sel.Add(item);
                    }
                }

                m_listBox.SelectedItems = sel;
            }
            else
            {
                m_listBox.SelectedItems = null;
            }


            m_lockSelection = false;
        }

        private void OnSelectionChanged(object sender, SelectionChangedArgs e)
        {
            OnListBoxSelectionChanged(e.OldItems, e.NewItems);
        }

        /// <summary>
        /// Saves materials of the items that were deselected, raises SelectionChanged with the
        /// first new item or null, updates the duplicate button and remembers the new selection for
        /// the next DataBind.
        /// </summary>
        private void OnListBoxSelectionChanged(System.Collections.IEnumerable oldItems, System.Collections.IEnumerable newItems)
        {
            if (m_lockSelection)
            {
                return;
            }

            m_lockSelection = true;

            // Null collections become empty arrays so the enumeration below can run on them.
            if (newItems == null)
            {
                newItems = new ProjectItem[0];
            }

            if (oldItems == null)
            {
                oldItems = new ProjectItem[0];
            }

            SaveMaterials(oldItems);

            ProjectItem[] selectedItems = newItems.OfType<ProjectItem>().ToArray();

            List<Object> selectedObjects = new List<Object>();
            for (int i = 0; i < selectedItems.Length; ++i)
            {
                ProjectItem item = selectedItems[i];
                if (item.IsResource)
                {
                    selectedObjects.Add(GetResource(item));
                }
            }

            if (SelectionChanged != null)
            {
                if (selectedItems == null || selectedItems.Length == 0)
                {
                    SelectionChanged(null);
                }
                else
                {
                    SelectionChanged(selectedItems[0]);
                }
            }

            UpdateDuplicateButtonState();
           
            m_selectedItems = newItems.OfType<ProjectItem>().ToArray();
            m_lockSelection = false;
        }



        /// <summary>
        /// The button is active only when at least one item is selected, every selected item is a
        /// scene and at least one of them is in the current Items.
        /// </summary>
        private void UpdateDuplicateButtonState()
        {
            if (m_listBox.SelectedItems != null && m_listBox.SelectedItems.OfType<ProjectItem>().Count() > 0)
            {
                if (m_listBox.SelectedItems.OfType<ProjectItem>().All(pi => pi.IsScene) && m_listBox.Items.OfType<ProjectItem>().Any(pi => m_listBox.SelectedItems.OfType<ProjectItem>().Contains(pi)))
                {
                    if (BtnDuplicate != null)
                    {
                        BtnDuplicate.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (BtnDuplicate != null)
                    {
                        BtnDuplicate.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (BtnDuplicate != null)
                {
                    BtnDuplicate.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Resource rows resolve their object through the numeric Id and show its name, and CanEdit
        /// false keeps them from being renamed. Scene, folder and None rows show their Id and stay
        /// editable.
        /// </summary>
        private void OnItemDataBinding(object sender, ItemDataBindingArgs e)
        {
            ProjectItem item = e.Item as ProjectItem;
            if(item != null)
            {
                Text text = e.ItemPresenter.GetComponentInChildren<Text>(true);
                RuntimeResource resourceItem = e.ItemPresenter.GetComponentInChildren<RuntimeResource>(true);
                if (item.IsResource)
                {
                    Object obj = GetResource(long.Parse(item.Id));
                    resourceItem.Set(item.Type, obj);
                    text.text = obj.name;
                    e.CanEdit = false;
                }
                else
                {
                    resourceItem.Set(item.Type, null);
                    text.text = item.Id;
                }                
            }
        }

        /// <summary>
        /// Runs before the list removes items and cancels a removal by taking items out of e.Items.
        /// Nothing is removed unless this window is active, and resource items and folders with
        /// children are always held back.
        /// </summary>
        private void OnItemsRemoving(object sender, ItemsCancelArgs e)
        {
            if(e.Items == null)
            {
                return;
            }
            if(!RuntimeEditorApplication.IsActiveWindow(this))
            {
                e.Items.Clear();
                return;
            }

            // Computed before the loop strips these items, so the message below can name what
            // blocked removal; a prefab together with a non-empty folder gives the combined
            // message.
            bool hasResouceItems = e.Items.OfType<ProjectItem>().Any(pi => pi.Type == ProjectItemType.Resource);
            bool hasNonEmptyFolders = e.Items.OfType<ProjectItem>().Any(pi => pi.Type == ProjectItemType.Folder && pi.Children != null && pi.Children.Count > 0);

            for (int i = e.Items.Count - 1; i >= 0; --i)
            {
                ProjectItem item = (ProjectItem)e.Items[i];
                if (item.Type == ProjectItemType.Resource)
                {
                    e.Items.Remove(item);
                }
                else if (item.Type == ProjectItemType.Folder && item.Children != null && item.Children.Count > 0)
                {
                    e.Items.Remove(item);
                }
            }

            // A popup appears only when nothing is left to remove; a partial removal goes ahead
            // silently.
            if (e.Items.Count == 0)
            {
                if (hasResouceItems && hasNonEmptyFolders)
                {
                    PopupWindow.Show("Can't remove assets", "Unable to remove resouces and non-empty folders", "OK");
                }
                else if (hasResouceItems)
                {
                    PopupWindow.Show("Can't remove assets", "Removal of prefabs and resources are not allowed", "OK");
                }
                else if (hasNonEmptyFolders)
                {
                    PopupWindow.Show("Can't remove assets", "Unable to remove non-empty folders", "OK");
                }
            }
        }

        /// <summary>
        /// Scene rows also delete their saved data under the item's string key, and Removed is
        /// raised for every removed item.
        /// </summary>
        private void OnItemsRemoved(object sender, ItemsRemovedArgs e)
        {
            for (int i = 0; i < e.Items.Length; ++i)
            {
                ProjectItem item = (ProjectItem)e.Items[i];
                if (item.IsScene)
                {
                    SaveLoad.Delete(item.ToString());
                }  

                if (Removed != null)
                {
                    Removed(item);
                }
            }
        }

        /// <summary>
        /// Copies the row's text into the input field. Each row image's sprite is copied onto the
        /// editor image at the same index, and that image is activated.
        /// </summary>
        private void OnItemBeginEdit(object sender, ItemDataBindingArgs e)
        {
            Text text = e.ItemPresenter.GetComponentInChildren<Text>(true);
            Image[] fImages = e.ItemPresenter.GetComponentsInChildren<Image>(true);

            InputField inputField = e.EditorPresenter.GetComponentInChildren<InputField>(true);
            inputField.ActivateInputField();
            inputField.text = text.text;

            Image[] fEditorImages = e.EditorPresenter.GetComponentsInChildren<Image>(true);
            for (int i = 0; i < fImages.Length; ++i)
            {
                fEditorImages[i].sprite = fImages[i].sprite;
                fEditorImages[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Renames only scenes and folders, and only to a non-empty, valid Id that no other listed
        /// item of the same type uses. Otherwise the name is left unchanged.
        /// </summary>
        private void OnItemEndEdit(object sender, ItemDataBindingArgs e)
        {
            InputField inputField = e.EditorPresenter.GetComponentInChildren<InputField>(true);
            Text text = e.ItemPresenter.GetComponentInChildren<Text>(true);
            ProjectItem item = (ProjectItem)e.Item;

            // Taken before Id changes, so SaveLoad.Move receives the keys from before and after
            // the rename; the project is then saved.
            string oldId = item.ToString();
            if (item.Type == ProjectItemType.Scene || item.Type == ProjectItemType.Folder)
            {
                ProjectItem[] pItems = m_listBox.Items.OfType<ProjectItem>().ToArray();
                if (!pItems.Any(it => it.Type == item.Type && it.Id == inputField.text) && ProjectItem.IsValidId(inputField.text) && !string.IsNullOrEmpty(inputField.text))
                {
                    item.Id = inputField.text;
                    SaveLoad.Move(oldId, item.ToString());
                    ProjectTemplate.Instance.SaveProject();
                    text.text = inputField.text;
                }
            }
        }

        /// <summary>
        /// Copies each selected scene under a unique name from GetUniqueName in the same parent,
        /// adds it there and copies its saved data. The list is then rebound, the copies are
        /// selected and Duplicated receives the first one.
        /// </summary>
        private void Duplicate()
        {
            List<ProjectItem> duplicates = new List<ProjectItem>();
            if (m_listBox.SelectedItems == null)
            {
                return;
            }
            ProjectItem[] items = m_listBox.SelectedItems.OfType<ProjectItem>().Where(pi => pi.IsScene).ToArray();
            if (items.Length == 0)
            {
                return;
            }
         
            foreach (ProjectItem item in items)
            {
                ProjectItem dupl = new ProjectItem(ProjectItem.GetUniqueName(item.Id, item.Parent, item.Type), item.Type);
                item.Parent.AddChild(dupl);
                duplicates.Add(dupl);
                if (item.IsScene)
                {
                    SaveLoad.Copy(item.ToString(), dupl.ToString());
                }
            }

            DataBind(false);
            m_listBox.SelectedItems = duplicates;
            if (duplicates.Count > 0 && Duplicated != null)
            {
                Duplicated(duplicates[0]);
            }

            // Clearing the UI selection and reactivating this window keeps the shortcuts in
            // UpdateOverride working after a click on the duplicate button.
            EventSystem.current.SetSelectedGameObject(null);
            RuntimeEditorApplication.ActivateWindow(this);
        }

        /// <summary>
        /// Saves every resource item in oldItems whose object is a Material through
        /// SaveLoad.SaveResource; other assets and unresolved items are skipped.
        /// </summary>
        private void SaveMaterials(System.Collections.IEnumerable oldItems)
        {
            if (oldItems == null)
            {
                return;
            }

            ProjectItem[] oldProjectItems = oldItems.OfType<ProjectItem>().ToArray();
            var assets = new Dictionary<ProjectItem, Object>();
            for (int i = 0; i < oldProjectItems.Length; ++i)
            {
                ProjectItem item = oldProjectItems[i];
                if (item.IsResource)
                {
                    assets.Add(item, GetResource(item));
                }
            }

            var materials = assets.Where(o => o.Value != null && o.Value is Material).ToArray();
            foreach (var mtlPair in materials)
            {
                SaveLoad.SaveResource(mtlPair.Key, mtlPair.Value);
            }
        }

        /// <summary>
        /// Passes the destroyed object's GameObject to the list's Remove.
        /// </summary>
        private void OnObjectDestroyed(ExposeToEditor obj)
        {
            m_listBox.Remove(obj.gameObject);
        }

        private void OnObjectMarkAsDestroyedChanged(ExposeToEditor obj)
        {
            
        }
    }

}
