/*
 * Routes game notifications (text tips, new-item popups, OK dialogs and OK/Cancel dialogs) to
 * their dialog singletons through one component that is created on first use and kept across
 * scenes. Each Notify method either shows its dialog at once or, while a conflicting dialog is
 * visible, starts a coroutine that waits DELAY_TIME seconds and then calls the same Notify method
 * again. A blocked request therefore retries once per second until the way is clear. The Show
 * methods load the dialog, fill it, wire its callbacks and make it visible as the last step.
 */
using Client.UI.UICommon;
using Client.GameMain;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;
using Elvizo;

namespace Client.UI
{

    public class NotifyController : MonoBehaviour
    {
        /// <summary>
        /// Retry interval in seconds for the delay coroutines; WaitForSeconds receives it as 1f.
        /// </summary>
        private const int DELAY_TIME = 1;
        static private NotifyController s_instance;
        private List<string> m_tips = new List<string>();
        private List<ItemData> m_newItems = new List<ItemData>(); 

        /// <summary>
        /// Created on first access: a new GameObject gets this component, and Awake then marks it
        /// DontDestroyOnLoad so the same instance serves later scenes.
        /// </summary>
        public static NotifyController Instance
        {
            get
            {
                if (null == s_instance)
                {
                    GameObject go = new GameObject("NotifyController");
                    s_instance = go.AddComponent<NotifyController>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// When isKey is true, content is a lookup key that ShowTips resolves through
        /// GetUniformString; otherwise it is shown as given. Content already listed in m_tips is
        /// dropped.
        /// </summary>
        public void NotifyTip(string content, bool isKey = true)
        {
            if(m_tips.Contains(content))
            {
                return;
            }

            Logger.Log("notify");

            Logger.Log("show tip now");
            ShowTips(content, isKey);
        }

        /// <summary>
        /// An item waiting for a retry is held in m_newItems, so a second call with an equal
        /// ItemData during that wait is ignored. Items with no config entry are dropped silently.
        /// </summary>
        public void NotifyNewItem(ItemData itemData, System.Action onOK = null, System.Action onCheck = null)
        {
            if(m_newItems.Contains(itemData))
            {
                return;
            }

            var cfgItem = Game.DataItemManager.Instance.GetDataByItemId((int)itemData.ItemId);
            if (cfgItem == null)
            {
                return;
            }

            // Role items skip the visibility check and the pending list, and go straight to the
            // character dialog.
            if (cfgItem.ItemType == (int)ItemType.ROLE)
            {
                DlgNewCharacter.singleton.Show(cfgItem, onOK, onCheck); 

            }
            else if (DlgOK.singleton.IsVisible() || DlgNewItem.singleton.IsVisible())
            {
                // The Add can safely follow StartCoroutine because the coroutine's Remove runs
                // only after its one-second wait.
                StartCoroutine(DelayNotifyNewItem(itemData, onOK, onCheck));
                m_newItems.Add(itemData);
            }
            else
            {
                ShowNewItem(itemData, onOK, onCheck);
            }
        }

        public void NotifyOKDlg(string title, string content, System.Action onOK = null, string state = "Normal")
        {
            // There is no pending list here, so each call that finds DlgOK open starts its own
            // retry loop.
            if (DlgOK.singleton.IsVisible())
            {
                StartCoroutine(DelayNotifyOKDlg(title, content, onOK, state));
            }
            else
            {
                ShowDlgOK(title, content, onOK, state);
            }
        }

        public void NotifyOKCancelDlg(string title, string content, System.Action onOK, System.Action onCancel = null)
        {
            // Waits while either the OK dialog or the OK/Cancel dialog is visible.
            if (DlgOK.singleton.IsVisible() || DlgOKCancel.singleton.IsVisible())
            {
                StartCoroutine(DelayNotifyOKCancelDlg(title, content, onOK, onCancel));
            }
            else
            {
                ShowDlgOKCancel(title, content, onOK, onCancel);
            }
        }

        void Awake()
        {
            // Keeps the controller, and any retry coroutines it is running, alive across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void ShowTips(string content, bool isKey = true)
        {
            DlgTips.singleton.Load();
            DlgTips.singleton.Reset();
            if (isKey)
            {
                var uniformContent = GameManager.singleton.GetUniformString(content);
                DlgTips.singleton.SetContent(uniformContent);
            }
            else
            {
                DlgTips.singleton.SetContent(content);
            }

            Debuger.Log(LOGID.Old, "tips---------------   :" + GameManager.singleton.GetUniformString(content));
            DlgTips.singleton.SetVisible(true);
        }

        /// <summary>
        /// Retry helper for tips: it clears the key from m_tips before calling NotifyTip again,
        /// because NotifyTip drops anything still listed there.
        /// </summary>
        private IEnumerator DelayNotifyTips(string keyTip)
        {
            Logger.Log("delay show");
            yield return new WaitForSeconds(DELAY_TIME);
            m_tips.Remove(keyTip);
            NotifyTip(keyTip);
        }


        private void ShowNewItem(ItemData itemData, System.Action onOK = null, System.Action onCheck = null)
        {
            DlgNewItem.singleton.Load();
            DlgNewItem.singleton.SetItem(itemData);
            DlgNewItem.singleton.SetOnBtnOKClick(onOK);
            DlgNewItem.singleton.SetOnBtnCheckClick(onCheck);
            DlgNewItem.singleton.SetVisible(true);
        }

        private IEnumerator DelayNotifyNewItem(ItemData itemData, System.Action onOK = null, System.Action onCheck = null)
        {
            yield return new WaitForSeconds(DELAY_TIME);
            // The item must be removed first; otherwise the Contains check in NotifyNewItem would
            // reject this retry.
            m_newItems.Remove(itemData);
            NotifyNewItem(itemData, onOK, onCheck);
        }

        /// <summary>
        /// Both titleKey and contentKey are lookup keys. The state is set before the texts and the
        /// callback, and SetVisible comes last.
        /// </summary>
        private void ShowDlgOK(string titleKey, string contentKey, System.Action onOK = null, string state = "Normal")
        {
            DlgOK.singleton.Load();
            var title = GameManager.singleton.GetUniformString(titleKey);
            var content = GameManager.singleton.GetUniformString(contentKey);
            DlgOK.singleton.SetState(state);
            DlgOK.singleton.SetTitle(title);
            DlgOK.singleton.SetContent(content);
            DlgOK.singleton.SetOnBtnOKClick(onOK);
            DlgOK.singleton.SetVisible(true);
        }

        /// <summary>
        /// Retry for NotifyOKDlg: if DlgOK is still open, that call schedules another one-second
        /// wait.
        /// </summary>
        private IEnumerator DelayNotifyOKDlg(string title, string content, System.Action onOK = null, string state = "Normal")
        {
            yield return new WaitForSeconds(DELAY_TIME);
            NotifyOKDlg(title, content, onOK, state);
        }

        private void ShowDlgOKCancel(string titleKey, string contentKey, System.Action onOK, System.Action onCancel)
        {
            DlgOKCancel.singleton.Load();
            var title = GameManager.singleton.GetUniformString(titleKey);
            var content = GameManager.singleton.GetUniformString(contentKey);
            DlgOKCancel.singleton.SetTitle(title);
            DlgOKCancel.singleton.SetContent(content);
            DlgOKCancel.singleton.SetOnBtnOKClick(onOK);
            DlgOKCancel.singleton.SetOnBtnCancelClick(onCancel);
            DlgOKCancel.singleton.SetVisible(true);
            
        }

        /// <summary>
        /// Follows the same retry pattern as the OK dialog and rechecks both dialogs on each pass.
        /// </summary>
        private IEnumerator DelayNotifyOKCancelDlg(string title, string content, System.Action onOK, System.Action onCancel)
        {
            yield return new WaitForSeconds(DELAY_TIME);
            NotifyOKCancelDlg(title, content, onOK, onCancel);
        }
    }
}
