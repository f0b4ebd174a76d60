using System;
using Client.UI.UICommon;
using UnityEngine;

namespace UILib.Export
{
	// Makes the widgets a view lacks: CreateWidget<IXUILabel>() gives a working XUILabel on an object of its own.
	// Right after a lookup by path that found no widget, the new widget takes that place in the view (its objects are
	// made as needed), so a view without art is built up by the lookups of its behaviour.
	public static class WidgetFactory
	{
		static Transform s_missRoot;
		static string s_missPath;

		// The widget at path under root, or null (and the place is kept for the next CreateWidget).
		internal static IXUIObject FindWidget(Transform root, string path)
		{
			Transform found = root.Find(path);
			IXUIObject widget = found != null ? found.GetComponent<IXUIObject>() : null;
			s_missRoot = widget == null ? root : null;
			s_missPath = path;
			return widget;
		}

		public static T CreateWidget<T>() where T : class
		{
			Type widgetType = typeof(XUIObject).Assembly.GetType("UILib." + typeof(T).Name.Substring(1));
			GameObject go = s_missRoot != null ? Place(s_missRoot, s_missPath) : new GameObject(widgetType.Name);
			s_missRoot = null;
			return go.AddComponent(widgetType) as T;
		}

		static GameObject Place(Transform root, string path)
		{
			foreach (string name in path.Split('/'))
			{
				Transform child = root.Find(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.SetParent(root, false);
				}
				root = child;
			}
			return root.gameObject;
		}
	}
}
