// Stand-in for the Battlehub UI controls (ListBox, ItemContainer, PopupWindow) and Battlehub.Utils.CursorHelper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.UIControls
{
    public class ItemArgs : EventArgs
    {
        public object[] Items;
        public ItemArgs(object[] items) { Items = items; }
    }

    public class ItemDropArgs : EventArgs
    {
        public object[] DragItems;
        public object DropTarget;
        public ItemDropAction Action;
        public ItemDropArgs(object[] dragItems, object dropTarget, ItemDropAction action) { DragItems = dragItems; DropTarget = dropTarget; Action = action; }
    }

    public class ItemDropCancelArgs : ItemDropArgs
    {
        public ItemDropCancelArgs(object[] dragItems, object dropTarget, ItemDropAction action) : base(dragItems, dropTarget, action) { }
    }

    public class ItemsCancelArgs : EventArgs
    {
        public List<object> Items;
        public ItemsCancelArgs(List<object> items) { Items = items; }
    }

    public class ItemsRemovedArgs : EventArgs
    {
        public object[] Items;
        public ItemsRemovedArgs(object[] items) { Items = items; }
    }

    public class SelectionChangedArgs : EventArgs
    {
        public object[] OldItems;
        public object[] NewItems;
        public SelectionChangedArgs(object[] oldItems, object[] newItems) { OldItems = oldItems; NewItems = newItems; }
    }

    public class ItemDataBindingArgs : EventArgs
    {
        public object Item;
        public GameObject ItemPresenter;
        public GameObject EditorPresenter;
        public bool CanEdit = true;
    }

    public class PopupWindowArgs
    {
        public bool Cancel;
    }

    /// <summary>The view of one item of a ListBox: a presenter (Text) and an editor (InputField) shown while renaming.</summary>
    public class ItemContainer : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public GameObject ItemPresenter;
        public GameObject EditorPresenter;
        public object Item;
        public bool CanEdit = true;
        internal ListBox Owner;

        /// <summary>A press on the item is a press in the window that holds the list.</summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (transform.parent != null) ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
        }

        public void OnPointerClick(PointerEventData eventData) { Owner.OnItemClick(this, eventData); }

        public void OnBeginDrag(PointerEventData eventData) { Owner.OnItemDrag(this, true); }

        public void OnDrag(PointerEventData eventData) { }

        public void OnEndDrag(PointerEventData eventData) { Owner.OnItemDrag(this, false); }
    }

    /// <summary>A list of items with selection, double click, drag, rename and removal.</summary>
    public class ListBox : MonoBehaviour
    {
        public GameObject ItemContainerPrefab;
        public bool CanDrag = true;
        public bool CanReorder = true;
        public KeyCode MultiselectKey = KeyCode.LeftControl;
        public KeyCode RangeselectKey = KeyCode.LeftShift;
        public KeyCode RemoveKey = KeyCode.Delete;

        public event EventHandler<ItemDataBindingArgs> ItemDataBinding;
        public event EventHandler<SelectionChangedArgs> SelectionChanged;
        public event EventHandler<ItemArgs> ItemDoubleClick;
        public event EventHandler<ItemArgs> ItemBeginDrag;
        public event EventHandler<ItemArgs> ItemEndDrag;
        public event EventHandler<ItemDropCancelArgs> ItemBeginDrop;
        public event EventHandler<ItemDropArgs> ItemDrop;
        public event EventHandler<ItemsCancelArgs> ItemsRemoving;
        public event EventHandler<ItemsRemovedArgs> ItemsRemoved;
        public event EventHandler<ItemDataBindingArgs> ItemBeginEdit;
        public event EventHandler<ItemDataBindingArgs> ItemEndEdit;

        readonly List<ItemContainer> m_containers = new List<ItemContainer>();
        List<object> m_items;
        object[] m_selected = new object[0];

        public IEnumerable Items
        {
            get { return m_items; }
            set
            {
                foreach (ItemContainer c in m_containers) if (c != null) Destroy(c.gameObject);
                m_containers.Clear();
                m_items = value == null ? null : value.Cast<object>().ToList();
                if (m_items != null) foreach (object item in m_items) m_containers.Add(CreateContainer(item));
                SelectedItems = m_selected.Where(s => m_items != null && m_items.Contains(s)).ToArray();
            }
        }

        public IEnumerable SelectedItems
        {
            get { return m_selected.Length == 0 ? null : m_selected; }
            set
            {
                object[] old = m_selected;
                m_selected = value == null ? new object[0] : value.Cast<object>().ToArray();
                if (!old.SequenceEqual(m_selected) && SelectionChanged != null) SelectionChanged(this, new SelectionChangedArgs(old, m_selected));
            }
        }

        public object SelectedItem
        {
            get { return m_selected.FirstOrDefault(); }
            set { SelectedItems = value == null ? null : new[] { value }; }
        }

        public ItemContainer GetItemContainer(object item) { return m_containers.FirstOrDefault(c => c != null && Equals(c.Item, item)); }

        /// <summary>Takes the item out of the list (no removal events: the caller removed it).</summary>
        public void Remove(object item)
        {
            if (m_items == null || !m_items.Remove(item)) return;
            ItemContainer c = GetItemContainer(item);
            if (c != null) { m_containers.Remove(c); Destroy(c.gameObject); }
            SelectedItems = m_selected.Where(s => !Equals(s, item)).ToArray();
        }

        /// <summary>Removes the selected items that the ItemsRemoving handlers leave in the list.</summary>
        public void RemoveSelectedItems()
        {
            var args = new ItemsCancelArgs(m_selected.ToList());
            if (ItemsRemoving != null) ItemsRemoving(this, args);
            if (args.Items.Count == 0) return;
            foreach (object item in args.Items) Remove(item);
            if (ItemsRemoved != null) ItemsRemoved(this, new ItemsRemovedArgs(args.Items.ToArray()));
        }

        private void Update()
        {
            if (RemoveKey != KeyCode.None && m_selected.Length > 0 && Input.GetKeyDown(RemoveKey)) RemoveSelectedItems();
        }

        ItemContainer CreateContainer(object item)
        {
            GameObject go = ItemContainerPrefab != null ? Instantiate(ItemContainerPrefab) : new GameObject("ItemContainer");
            go.transform.SetParent(transform, false);
            go.SetActive(true);
            ItemContainer c = go.GetComponent<ItemContainer>() ?? go.AddComponent<ItemContainer>();
            if (c.ItemPresenter == null) c.ItemPresenter = Child(go, "Presenter", typeof(Text));
            if (c.EditorPresenter == null) c.EditorPresenter = Child(go, "Editor", typeof(InputField));
            c.EditorPresenter.SetActive(false);
            c.Owner = this;
            c.Item = item;
            InputField input = c.EditorPresenter.GetComponentInChildren<InputField>(true);
            if (input != null) input.onEndEdit.AddListener(text => EndEdit(c));
            var args = Args(c);
            if (ItemDataBinding != null) ItemDataBinding(this, args);
            c.CanEdit = args.CanEdit;
            return c;
        }

        static GameObject Child(GameObject parent, string name, Type component)
        {
            Transform t = parent.transform.Find(name);
            if (t != null) return t.gameObject;
            var go = new GameObject(name, component);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static ItemDataBindingArgs Args(ItemContainer c)
        {
            return new ItemDataBindingArgs { Item = c.Item, ItemPresenter = c.ItemPresenter, EditorPresenter = c.EditorPresenter, CanEdit = c.CanEdit };
        }

        /// <summary>A click selects the item (adding to the selection with the multiselect key); a click on the selected item renames it; a double click opens it.</summary>
        internal void OnItemClick(ItemContainer c, PointerEventData eventData)
        {
            if (eventData.clickCount >= 2)
            {
                if (ItemDoubleClick != null) ItemDoubleClick(this, new ItemArgs(new[] { c.Item }));
            }
            else if (m_selected.Length == 1 && Equals(m_selected[0], c.Item) && c.CanEdit)
            {
                c.EditorPresenter.SetActive(true);
                if (ItemBeginEdit != null) ItemBeginEdit(this, Args(c));
            }
            else if (MultiselectKey != KeyCode.None && Input.GetKey(MultiselectKey))
            {
                SelectedItems = m_selected.Contains(c.Item) ? m_selected.Where(s => s != c.Item).ToArray() : m_selected.Concat(new[] { c.Item }).ToArray();
            }
            else
            {
                SelectedItem = c.Item;
            }
        }

        void EndEdit(ItemContainer c)
        {
            if (!c.EditorPresenter.activeSelf) return;
            if (ItemEndEdit != null) ItemEndEdit(this, Args(c));
            c.EditorPresenter.SetActive(false);
        }

        internal void OnItemDrag(ItemContainer c, bool begin)
        {
            if (!CanDrag) return;
            EventHandler<ItemArgs> handler = begin ? ItemBeginDrag : ItemEndDrag;
            if (handler != null) handler(this, new ItemArgs(new[] { c.Item }));
        }
    }
}

namespace Battlehub.UIControls.Dialogs
{
    /// <summary>A message box with an OK and an optional Cancel button; it closes unless the button's action cancels.</summary>
    public static class PopupWindow
    {
        public static GameObject Show(string header, string text, string ok)
        {
            return Show(header, text, ok, null, null, null);
        }

        public static GameObject Show(string header, string text, string ok, PopupWindowAction okAction, string cancel, PopupWindowAction cancelAction)
        {
            var window = new GameObject("PopupWindow");
            AddChild(window, "Header").AddComponent<Text>().text = header;
            AddChild(window, "Body").AddComponent<Text>().text = text;
            AddButton(window, "OK", ok, okAction);
            if (cancel != null) AddButton(window, "Cancel", cancel, cancelAction);
            return window;
        }

        static GameObject AddChild(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void AddButton(GameObject window, string name, string caption, PopupWindowAction action)
        {
            GameObject go = AddChild(window, name);
            AddChild(go, "Text").AddComponent<Text>().text = caption;
            go.AddComponent<Button>().onClick.AddListener(() =>
            {
                var args = new PopupWindowArgs();
                if (action != null) action(args);
                if (!args.Cancel) UnityEngine.Object.Destroy(window);
            });
        }
    }
}

namespace Battlehub.Utils
{
    /// <summary>There is no hardware cursor: only which owner set the drag cursor is kept.</summary>
    public static class CursorHelper
    {
        static object s_locker;

        public static Texture2D Cursor { get; private set; }

        public static void SetCursor(object locker, Texture2D texture, Vector2 hotspot)
        {
            s_locker = locker;
            Cursor = texture;
        }

        public static void ResetCursor(object locker)
        {
            if (s_locker != locker) return;
            s_locker = null;
            Cursor = null;
        }
    }
}
