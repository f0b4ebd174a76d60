using UnityEngine;

namespace Client.UI.UICommon
{
	public interface IXUIList : IXUIObject
	{
		int Count { get; }

		Transform ItemsRoot { get; }

		IXUIListItem GetItemByIndex(int index);

		IXUIListItem AddListItem();

		void Clear();
	}
}
