/*
 * Rebroadcasts each GameCamera's Unity lifecycle callbacks as static parameterless events, so
 * handlers hear from every instance but cannot tell which one fired.
 */
using UnityEngine;

namespace Battlehub.RTHandles
{
    public class GameCamera: MonoBehaviour
    {
        /// <summary>
        /// Static, so a handler added here stays registered for all instances until it is removed.
        /// </summary>
        private static GameCameraEvent s_onAwaked;
        public static event GameCameraEvent Awaked
        {
            add { s_onAwaked += value; }
            remove { s_onAwaked -= value; }
        }

        private static GameCameraEvent s_onDestroyed;
        public static event GameCameraEvent Destroyed
        {
            add { s_onDestroyed += value; }
            remove { s_onDestroyed -= value; }
        }

        private static GameCameraEvent s_onEnabled;
        public static event GameCameraEvent Enabled
        {
            add { s_onEnabled += value; }
            remove { s_onEnabled -= value; }
        }

        private static GameCameraEvent s_onDisabled;
        public static event GameCameraEvent Disabled
        {
            add { s_onDisabled += value; }
            remove { s_onDisabled -= value; }
        }

        private void Awake()
        {
            // Without this check, raising the event with no subscribers would throw
            // NullReferenceException.
            if(s_onAwaked != null)
            {
                s_onAwaked();
            }
        }

        private void OnDestroy()
        {
            if(s_onDestroyed != null)
            {
                s_onDestroyed();
            }
        }

        private void OnEnable()
        {
            if (s_onEnabled != null)
            {
                s_onEnabled();
            }
        }

        /// <summary>
        /// Unity calls OnDisable before OnDestroy on an enabled object, so Disabled handlers run
        /// ahead of Destroyed ones.
        /// </summary>
        private void OnDisable()
        {
            if (s_onDisabled != null)
            {
                s_onDisabled();
            }
        }
    }

    /// <summary>
    /// Serializable so the Inspector can store listeners taking an ExposeToEditor argument.
    /// </summary>
    [System.Serializable]
    public class ExposeToEditorUnityEvent : UnityEngine.Events.UnityEvent<ExposeToEditor>
    {
    }
}
