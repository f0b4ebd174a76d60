using System.Collections.Generic;
using Client.UI.UICommon;
using UnityEngine;

namespace UILib
{
	// A list: its first XUIListItem child is the template (hidden, not an item); the items are the copies AddListItem makes of it,
	// or blank items when the list has none.
	public class XUIList : XUIObject, IXUIList
	{
		List<XUIListItem> m_items;
		XUIListItem m_template;

		public Transform ItemsRoot
		{
			get { return CachedTransform; }
		}

		public int Count
		{
			get { return Items.Count; }
		}

		List<XUIListItem> Items
		{
			get
			{
				if (m_items == null)
				{
					m_items = new List<XUIListItem>();
					foreach (Transform child in ItemsRoot)
					{
						m_template = m_template ?? child.GetComponent<XUIListItem>();
					}
					if (m_template != null)
					{
						m_template.CachedGameObject.SetActive(false);
					}
				}
				return m_items;
			}
		}

		public IXUIListItem GetItemByIndex(int index)
		{
			return index >= 0 && index < Items.Count ? Items[index] : null;
		}

		public IXUIListItem AddListItem()
		{
			List<XUIListItem> items = Items;
			XUIListItem item;
			if (m_template != null)
			{
				item = Instantiate(m_template, ItemsRoot);
			}
			else
			{
				GameObject go = new GameObject();
				go.transform.SetParent(ItemsRoot, false);
				item = go.AddComponent<XUIListItem>();
			}
			item.name = "Item" + items.Count;
			item.Index = items.Count;
			item.CachedGameObject.SetActive(true);
			items.Add(item);
			return item;
		}

		public void Clear()
		{
			foreach (XUIListItem item in Items)
			{
				Destroy(item.CachedGameObject);
			}
			m_items.Clear();
		}
	}
}
