using UnityEngine;

namespace ALLETOR.GuiManager
{
	public class GuiCamera : MonoBehaviour
	{
		private static GuiCamera instance;

		public Camera guiCamera;

		public static GuiCamera Instance {
			get {
				if (instance == null)
					instance = FindObjectOfType<GuiCamera>();
				return instance;
			}
		}

		void Awake()
		{
			instance = this;
			if (guiCamera == null)
				guiCamera = GetComponent<Camera>();
		}
	}
}
