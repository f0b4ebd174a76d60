using System.Collections.Generic;
using Client.UI.UICommon;
using UnityEngine;

namespace UILib
{
	// A list: its first XUIListItem child is the template (hidden, not an item); the items are the XUIListItem children after it
	// (the fixed slots of a list that never adds) and the copies AddListItem makes of the template, or blank items when it has none.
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
						XUIListItem item = child.GetComponent<XUIListItem>();
						if (item == null) continue;
						if (m_template == null) m_template = item;
						else
						{
							item.Index = m_items.Count;
							m_items.Add(item);
						}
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
