using UnityEngine;

namespace UILib
{
	// An object of a UI view, with its transform and game object at hand.
	public class UINode : MonoBehaviour
	{
		public Transform CachedTransform
		{
			get { return transform; }
		}

		public GameObject CachedGameObject
		{
			get { return gameObject; }
		}
	}
}
