/*
 * Runs the chest-opening dialog. ShowUI loads the chest model from item data and resets every
 * effect, view and counter. It stores the reward list and records the open in save data,
 * achievements and an analytics event. After a 0.533s timer the dialog enters the Opening stage.
 * Each open press plays a chest animation, and chained timers in DelayToShowAnItem then reveal the
 * next reward, either granting it as new or sending a duplicate through ConvertToMoney. m_Opening
 * blocks presses until a reveal ends, and once no unrevealed items remain the next press switches
 * to the summary view and destroys the chest model.
 */
namespace Client.UI
{
    using Client.GameMain;
    using Client.UI.UICommon;
    using Common;
    using Game;
    using Elvizo;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;
    using UILib.Export;
    using UnityEngine;
    using UnityEngine.UI;

    public class DlgOpenChest : DlgBase<DlgOpenChest, DlgOpenChestBehaviour>
    {
        /// <summary>
        /// Animator of the chest model created by each ShowUI call; its GameObject is destroyed
        /// when the dialog reaches OpenComplete.
        /// </summary>
        private Animator m_ChestAnimator;
        private GameObject m_3DView;
        private GameObject m_3DCamera;
        private GameObject m_ChestItemLight;
        private GameObject m_ChestIdelLight;
        private GameObject m_ChestFirstOpenLight;
        private GameObject m_ChestOpenLight;
        private GameObject m_OpeningView;
        private GameObject m_ItemsLeftCount;
        private GameObject m_OpenTip;
        private GameObject m_OpenCompleteView;
        private Image m_ChestIconSprite;
        /// <summary>
        /// Launch (index 0) and explosion (index 1) effects, played one after the other by
        /// DelayToShowAnItem before each reward appears.
        /// </summary>
        private GameObject[] m_ItemAppear = new GameObject[2];
        /// <summary>
        /// Large single-item view used during each reveal; its glow and icon are switched on and
        /// off by GetFocus and LostFocus.
        /// </summary>
        private ChestItem m_ItemAppearObj;
        /// <summary>
        /// Template cloned under the items list root whenever the pool has no entry for the current
        /// reveal index.
        /// </summary>
        private ChestItemForDisplay m_ItemDisplayObj;
        /// <summary>
        /// Summary entries reused across chests, where entry i holds reward i; the list only grows,
        /// and ResetUI hides its entries instead of removing them.
        /// </summary>
        private List<ChestItemForDisplay> m_ItemsPoolForDisplay = new List<ChestItemForDisplay>();
        /// <summary>
        /// Stage gate: OnOpenButtonClick ignores presses unless this is Opening.
        /// </summary>
        private OpenProcess m_OpenProcess;
        /// <summary>
        /// True from an accepted press until the reveal path finishes; every ending branch,
        /// including failed lookups, clears it.
        /// </summary>
        private bool m_Opening;
        /// <summary>
        /// Rewards not yet revealed; set to the list count in ShowUI and decremented once per
        /// successful reveal, and zero selects the summary branch.
        /// </summary>
        private int m_ItemsCountInChest;
        /// <summary>
        /// Index of the next reward to reveal and of the pool entry to fill; also the numeric
        /// suffix of the chest animation clip.
        /// </summary>
        private int m_ItemShowIndex;
        /// <summary>
        /// Next pool entry the staggered summary timers make visible; each timer callback advances
        /// it by one.
        /// </summary>
        private int m_DisplayIndex;
        private List<Elvizo.ItemData> m_Items;

        public override string fileName { get { return "DlgOpenChest"; } }

        /// <summary>
        /// Caches children by hierarchy path; Transform.Find returns null for a missing path, so
        /// each path must exist in the prefab or the following member access throws.
        /// </summary>
        public override void Init()
        {
            m_3DView = uiBehaviour.transform.Find("3D").gameObject;
            m_3DCamera = uiBehaviour.transform.Find("3D/Camera").gameObject;
            m_ChestItemLight = uiBehaviour.transform.Find("3D/ParticleEffects/ChestItemLight").gameObject;
            m_ChestIdelLight = uiBehaviour.transform.Find("3D/ParticleEffects/ChestIdelLight").gameObject;
            m_ChestFirstOpenLight = uiBehaviour.transform.Find("3D/ParticleEffects/ChestOpenFirstLight").gameObject;
            m_ChestOpenLight = uiBehaviour.transform.Find("3D/ParticleEffects/ChestOpenLight").gameObject;
            m_ItemAppear[0] = uiBehaviour.transform.Find("3D/ParticleEffects/ChestLightLaunch").gameObject;
            m_ItemAppear[1] = uiBehaviour.transform.Find("3D/ParticleEffects/ChestLightExplosion").gameObject;

            m_OpeningView = uiBehaviour.transform.Find("Opening").gameObject;
            m_OpenTip = uiBehaviour.transform.Find("Opening/OpenTip").gameObject;
            m_ItemsLeftCount = uiBehaviour.transform.Find("Opening/ItemsLeftCount").gameObject;

            m_OpenCompleteView = uiBehaviour.transform.Find("OpenComplete").gameObject;
            m_ChestIconSprite = uiBehaviour.transform.Find("OpenComplete/ChestIconSprite").GetComponent<Image>();

            m_ItemAppearObj = uiBehaviour.transform.Find("Opening/ItemObj_Appear").GetComponent<ChestItem>();
            m_ItemDisplayObj = uiBehaviour.transform.Find("OpenComplete/ItemObj_Display").GetComponent<ChestItemForDisplay>();
        }

        public override void GetFocus()
        {
            m_3DCamera.gameObject.SetActive(true);
            Camera camera = m_3DCamera.GetComponent<Camera>();
            if (null != camera)
            {
                // Sets the 3D camera viewport to span the full height and slightly more than the
                // full screen width.
                camera.rect = new Rect(0, 0, 1.01f, 1);
            }
            m_ItemAppearObj.glow.SetActive(true);
            m_ItemAppearObj.iconImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Undoes GetFocus: the 3D camera and the reveal item's glow and icon are hidden while the
        /// dialog is out of focus.
        /// </summary>
        public override void LostFocus()
        {
            m_3DCamera.gameObject.SetActive(false);
            m_ItemAppearObj.glow.SetActive(false);
            m_ItemAppearObj.iconImage.gameObject.SetActive(false);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_CloseButton.RegisterClickEventHandler(delegate(IXUIObject sender)
            {
                SetVisible(false);
                return true;
            });
            uiBehaviour.m_OpenButton.RegisterClickEventHandler(OnOpenButtonClick);
        }

        /// <summary>
        /// Returns false and does nothing when the stage is not Opening or a reveal is running.
        /// Otherwise it shows the summary if no unrevealed items remain, or else plays the next
        /// open animation and schedules DelayToShowAnItem.
        /// </summary>
        private bool OnOpenButtonClick(IXUIObject iXUIObject)
        {
            if (m_OpenProcess != OpenProcess.Opening)
            {
                return false;
            }

            if (m_Opening)
            {
                return false;
            }
            // Set before branching so that presses arriving during animations or timers are
            // rejected until a reveal callback clears the flag.
            m_Opening = true;
            m_ChestIdelLight.SetActive(false);
            m_ChestItemLight.SetActive(true);

            // Reached on the press after the last reveal, or on the first press when the list is
            // empty, which skips the animations entirely.
            if (m_ItemsCountInChest == 0)
            {
                m_ItemAppearObj.gameObject.SetActive(false);

                m_OpeningView.SetActive(false);
                m_OpenCompleteView.SetActive(true);
                for (int i = 0; i < m_Items.Count; i++)
                {
                    // With three rewards, timers fire at 0.2, 0.4 and 0.6s. Each callback shows
                    // the pool entry at m_DisplayIndex rather than at i, so entries appear in
                    // order as the callbacks run.
                    TimerManager.Instance.AddDelayTimer("ItemDisplay" + i, (i + 1) * 0.2f, () =>
                    {
                        m_ItemsPoolForDisplay[m_DisplayIndex].container.SetActive(true);
                        AudioManager.singleton.PlayItemAppear();
                        m_DisplayIndex++;
                    });
                }

                m_3DView.SetActive(false);
                // ResetUI parents the idle light under the chest model, so it is moved back beside
                // the other effects before the model is destroyed.
                m_ChestIdelLight.transform.parent = m_ChestItemLight.transform.parent;
                UnityEngine.Object.Destroy(m_ChestAnimator.gameObject);
                m_OpenProcess = OpenProcess.OpenComplete;
            }
            else
            {
                AudioManager.singleton.PlayChestOpen();
                // Later presses hide the previous reward and play a clip named by the index; for
                // example, with one reward shown, "ChestAnimationOpen1" plays and the reveal
                // starts 0.25s later.
                if (m_ItemShowIndex > 0)
                {
                    m_ItemAppearObj.gameObject.SetActive(false);
                    m_ChestAnimator.Play("ChestAnimationOpen" + m_ItemShowIndex);
                    m_ChestOpenLight.SetActive(true);
                    TimerManager.Instance.AddDelayTimer("ChestOpenEffect", 0.25f, () =>
                     {
                         DelayToShowAnItem();
                     });
                }
                else
                {
                    // First press: plays the first-open clip, swaps the tip for the
                    // remaining-count label set to the full list count, and starts the reveal
                    // after 0.667s.
                    m_ChestAnimator.Play("ChestAnimationFirstOpen");
                    m_ChestFirstOpenLight.SetActive(true);
                    m_OpenTip.SetActive(false);
                    m_ItemsLeftCount.SetActive(true);
                    uiBehaviour.m_ItemsCountText.SetText(m_Items.Count.ToString());
                    TimerManager.Instance.AddDelayTimer("ChestFirstOpenEffect", 0.667f, () =>
                    {
                        DelayToShowAnItem();
                    });
                }
            }

            return true;
        }

        /// <summary>
        /// Entry point taking the chest item id and its rewards; if the id has no item data, the
        /// dialog is hidden again and nothing else changes.
        /// </summary>
        public void ShowUI(int itemId, List<Elvizo.ItemData> list)
        {
            SetVisible(true);

            DataItem dataItem = DataItemManager.Instance.GetDataByItemId(itemId);
            if (dataItem == null)
            {
                SetVisible(false);
                return;
            }

            // The model must exist before ResetUI, which reparents the idle light onto
            // m_ChestAnimator's transform.
            m_ChestAnimator = (UnityEngine.Object.Instantiate(Resources.Load(dataItem.Model)) as GameObject).GetComponent<Animator>();
            m_ChestAnimator.transform.parent = m_3DView.transform;
            m_ChestAnimator.transform.localPosition = Vector3.zero;
            m_ChestAnimator.transform.localScale = Vector3.one;

            m_ChestIconSprite.sprite = Singleton<GameManager>.singleton.LoadSprite(dataItem.Icon + "_open");
            m_ChestIconSprite.SetNativeSize();

            ResetUI();

            // Assigned after ResetUI, because ResetUI sets m_Items to null.
            m_Items = list;
            m_ItemsCountInChest = list.Count;

            // Increments the persisted chest-open counter and passes the new total to the
            // achievement check.
            SaveDataManager.singleton.PVESave.openChestCount++;
            AchievementsDataManager.singleton.CheckAchievements(32, SaveDataManager.singleton.PVESave.openChestCount, true);
            GameConditionController.singleton.OnChestOpened();

            GetFocus();

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["ChestId"] = itemId.ToString();

            // Joins reward ids with underscores, for example ids 5, 9 and 12 give "5_9_12"; an
            // empty list gives an empty value.
            StringBuilder temp = new StringBuilder();

            for (int i = 0; i < list.Count; i++)
            {
                temp.Append(list[i].ItemId);
                if (i < list.Count - 1)
                {
                    temp.Append("_");
                }
            }

            dict["ItemIds"] = temp.ToString();

            Singleton<GameManager>.singleton.ToggleUMengEvent("chest_open", dict);
        }

        /// <summary>
        /// Returns effects, views, stage, flag and indices to their starting state for a new chest;
        /// pool entries are hidden but kept for reuse.
        /// </summary>
        private void ResetUI()
        {
            m_ChestItemLight.SetActive(false);
            m_ChestIdelLight.SetActive(false);
            m_ChestIdelLight.transform.parent = m_ChestAnimator.transform;

            m_ChestFirstOpenLight.SetActive(false);
            m_ChestOpenLight.SetActive(false);

            for (int i = 0; i < m_ItemAppear.Length; i++)
            {
                m_ItemAppear[i].SetActive(false);
            }

            m_3DView.SetActive(true);

            m_OpeningView.SetActive(false);
            m_OpenCompleteView.SetActive(false);

            m_ItemAppearObj.gameObject.SetActive(false);

            if (m_ItemsPoolForDisplay.Count > 0)
            {
                for (int i = 0; i < m_ItemsPoolForDisplay.Count; i++)
                {
                    m_ItemsPoolForDisplay[i].gameObject.SetActive(false);
                }
            }

            m_OpenProcess = OpenProcess.Appear;
            m_Opening = false;

            m_Items = null;

            m_ItemShowIndex = 0;
            m_DisplayIndex = 0;

            // After 0.533s the stage becomes Opening, so presses start counting, and the idle
            // light and open tip appear.
            TimerManager.Instance.AddDelayTimer("ChestAppear", 0.533f, () =>
            {
                m_OpenProcess = OpenProcess.Opening;
                m_ChestIdelLight.SetActive(true);
                m_OpeningView.SetActive(true);

                m_OpenTip.SetActive(true);
                m_ItemsLeftCount.SetActive(false);
            });
        }

        /// <summary>
        /// Reveal sequence: the launch effect runs 0.27s, the explosion 0.8s, and then the next
        /// reward is filled in and handled by type. Each branch ends by clearing m_Opening,
        /// directly or through HandleEquipmentObtained or ConvertToMoney.
        /// </summary>
        private void DelayToShowAnItem()
        {
            m_ChestFirstOpenLight.SetActive(false);
            m_ChestOpenLight.SetActive(false);

            m_ItemAppear[0].SetActive(true);
            TimerManager.Instance.AddDelayTimer("LightLaunch", 0.27f, () =>
            {
                m_ItemAppear[0].SetActive(false);
                m_ItemAppear[1].SetActive(true);
                TimerManager.Instance.AddDelayTimer("LightExplosion", 0.8f, () =>
                {
                    m_ItemAppear[1].SetActive(false);

                    m_ItemAppearObj.animator.enabled = false;
                    m_ItemAppearObj.transform.localEulerAngles = Vector3.zero;

                    ChestItemForDisplay chestItem = null;

                    // Reuses the pool entry at this index when one exists, or else clones the
                    // template; since the index rises by one per reveal, the pool grows by at most
                    // one entry each time.
                    if (m_ItemShowIndex < m_ItemsPoolForDisplay.Count)
                    {
                        chestItem = m_ItemsPoolForDisplay[m_ItemShowIndex];
                    }
                    else
                    {
                        chestItem = UnityEngine.Object.Instantiate<ChestItemForDisplay>(m_ItemDisplayObj, uiBehaviour.m_ItemsList.ItemsRoot);
                        m_ItemsPoolForDisplay.Add(chestItem);
                    }
                    int itemId = (int)m_Items[m_ItemShowIndex].ItemId;
                    int itemCount = (int)m_Items[m_ItemShowIndex].ItemNum;
                    DataItem dataItem = DataItemManager.Instance.GetDataByItemId(itemId);
                    // Unknown item data ends the reveal with the index and count unchanged, so the
                    // next press plays the animation again for the same reward.
                    if (dataItem == null)
                    {
                        m_Opening = false;
                        return;
                    }
                    m_ItemAppearObj.Show(dataItem, itemCount);
                    chestItem.Show(dataItem, itemCount);
                    m_ItemShowIndex++;
                    m_ItemsCountInChest--;
                    // The item light stays on only while rewards remain, and the label shows the
                    // new remaining count.
                    m_ChestItemLight.SetActive(m_ItemsCountInChest > 0);
                    uiBehaviour.m_ItemsCountText.SetText(m_ItemsCountInChest.ToString());
                    // Type 11 resolves a character record through dataItem.Value. An owned
                    // character goes to ConvertToMoney; otherwise the reveal shows the new tip,
                    // notifies one new item and logs an analytics event.
                    if (dataItem.ItemType == 11)
                    {
                        DataCharacter characterInfo = DataCharacterManager.Instance.GetDataByRoleId(dataItem.Value);
                        if (characterInfo == null)
                        {
                            m_Opening = false;
                            return;
                        }

                        if (SaveManager.Instance.HasOwnedCharacter((CharacterId)characterInfo.CharacterId))
                        {
                            ConvertToMoney(11, characterInfo, chestItem);
                        }
                        else
                        {
                            m_ItemAppearObj.newTipEffect.SetActive(true);
                            Elvizo.ItemData item = new Elvizo.ItemData();
                            item.ItemId = (uint)dataItem.ItemId;
                            item.ItemNum = 1;
                            NotifyController.Instance.NotifyNewItem(item);

                            var para = new Dictionary<string, string>();
                            para["CharacterId"] = dataItem.ItemId.ToString();
                            para["from"] = "0";
                            para["CharacterCount"] = SaveManager.Instance.OwnedCharactersCount.ToString();
                            Singleton<GameManager>.singleton.ToggleUMengEvent("cha_getNew", para);

                            m_Opening = false;
                        }
                    }
                    else if (dataItem.ItemType == 12 || dataItem.ItemType == 14)
                    {
                        HandleEquipmentObtained(dataItem.ItemType, dataItem.ItemId, chestItem);
                    }
                    else if (dataItem.ItemType == 20)
                    {
                        DataAvatar dataAvatar = DataAvatarManager.Instance.GetDataByAvatarId(dataItem.ItemId);
                        if (dataAvatar == null)
                        {
                            m_Opening = false;
                            return;
                        }
                        if (AccountDataManager.singleton.HasAvatar(dataItem.ItemId))
                        {
                            ConvertToMoney(20, dataAvatar, chestItem);
                        }
                        else
                        {
                            m_ItemAppearObj.newTipEffect.SetActive(true);
                            AccountDataManager.singleton.UnlockAvatar(dataAvatar.AvatarId, false);
                            m_Opening = false;
                        }
                    }
                    else
                    {
                        m_Opening = false;
                    }
                });
            });
        }

        /// <summary>
        /// Looks up the equipment record and checks ownership against hat ids for type 12 or hand
        /// ids for type 14. A nonzero remaining time is first reset to zero and the item then
        /// counts as not owned, so it is added as new rather than converted.
        /// </summary>
        private void HandleEquipmentObtained(int itemType, int itemId, ChestItemForDisplay item) 
        {
            DataEquipment data = DataEquipmentManager.Instance.GetDataByEquipmentId(itemId);
            if (data == null)
            {
                m_Opening = false;
                return;
            }

            bool hasOwned = false;
            switch (itemType)
            {
                case 12:
                    hasOwned = SaveManager.Instance.HasOwnedAccesory((HatId)data.CpEquipmentId);
                    if (AbsBehaviour<Custmoize>.Instance.remainingTime((uint)data.EquipmentId) != 0)
                    {
                        AbsBehaviour<Custmoize>.Instance.set_RemainingTime((uint)data.EquipmentId, 0L);
                        hasOwned = false;
                    }
                    if (!hasOwned)
                    {
                        m_ItemAppearObj.newTipEffect.SetActive(true);
                        SaveManager.Instance.AddOwnedAccesory((HatId)data.CpEquipmentId);

                        var para = new Dictionary<string, string>();
                        para["EquipmentId"] = data.EquipmentId.ToString();
                        para["from"] = "0";
                        para["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        Singleton<GameManager>.singleton.ToggleUMengEvent("acc_getNew", para);

                        m_Opening = false;
                    }
                    else
                    {
                        ConvertToMoney(itemType, data, item);
                    }
                    break;
                case 14:
                    hasOwned = SaveManager.Instance.HasOwnedAccesory((HandId)data.CpEquipmentId);
                    if (AbsBehaviour<Custmoize>.Instance.remainingTime((uint)data.EquipmentId) != 0)
                    {
                        AbsBehaviour<Custmoize>.Instance.set_RemainingTime((uint)data.EquipmentId, 0L);
                        hasOwned = false;
                    }

                    if (!hasOwned)
                    {
                        m_ItemAppearObj.newTipEffect.SetActive(true);
                        SaveManager.Instance.AddOwnedAccesory((HandId)data.CpEquipmentId);

                        var para = new Dictionary<string, string>();
                        para["EquipmentId"] = data.EquipmentId.ToString();
                        para["from"] = "0";
                        para["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        Singleton<GameManager>.singleton.ToggleUMengEvent("acc_getNew", para);

                        m_Opening = false;
                    }
                    else
                    {
                        ConvertToMoney(itemType, data, item);
                    }
                    break;
                // Any other type only clears the flag, so the dialog does not stay locked.
                default:
                    m_Opening = false;
                    break;
            }
        }

        /// <summary>
        /// Duplicate path: shows the convert effect, enables the item animator after 0.5s, and
        /// after another 0.667s opens DlgRepeatedItem. It then hides the entry's quality image,
        /// resets the reveal item and clears m_Opening. data is the character, equipment or avatar
        /// record matching itemType.
        /// </summary>
        private void ConvertToMoney(int itemType, object data, ChestItemForDisplay item)
        {
            m_ItemAppearObj.convertEffect.SetActive(true);
            TimerManager.Instance.AddDelayTimer("ItemShowSomeTime", 0.5f, () =>
            {
                m_ItemAppearObj.animator.enabled = true;

                TimerManager.Instance.AddDelayTimer("ItemConvert", 0.667f, () =>
                {
                    DlgRepeatedItem.singleton.ShowUI(itemType, data, m_ItemAppearObj, item);
                    (item.qualityImage.gameObject).SetActive(false);
                    m_ItemAppearObj.convertEffect.SetActive(false);
                    m_ItemAppearObj.animator.enabled = false;
                    m_ItemAppearObj.transform.localEulerAngles = Vector3.zero; ;
                    m_Opening = false;
                });
            });
        }

        /// <summary>
        /// When no unrevealed items remain, runs the same transition as a final press; the press
        /// guards still apply, so it acts only in the Opening stage with no reveal running.
        /// </summary>
        public void CloseRepeatItem()
        {
            if (m_ItemsCountInChest == 0)
            {
                OnOpenButtonClick(null);
            }
        }

        /// <summary>
        /// Appear covers the 0.533s intro, Opening covers press-driven reveals, and OpenComplete
        /// follows the summary transition.
        /// </summary>
        private enum OpenProcess
        {
            Appear,
            Opening,
            OpenComplete
        }
    }
}
