/*
 * Drives a character-selection screen. On show it creates a preview model for every ball prefab,
 * sorted by configured order, fills a scrollable icon list and snaps the list to the character the
 * save marks as in use. Each change of the centered scroll index goes through Scrolling, which
 * shows that character's model and rebuilds the detail panel: name, skill, quality, equipped hat
 * and hand, and either the in-use tip, the use button or the unlock option for the character's
 * source. The use, customize, unlock and back buttons write to SaveManager or open other dialogs.
 * A purchase result from GameNetManager's onCharacterPurchased, subscribed only while the dialog
 * is visible, marks the character unlocked and refreshes its list item, with selectedCharIndex,
 * usedCharIndex and OrderIdToCharacterId shared by these paths as positions in characterList and
 * the icon list.
 */
namespace Client.UI
{
    using Assets.Plugins.JSDataSDK;
    using Client.GameMain;
    using DG.Tweening;
    using Game;
    using Elvizo;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UI.UICommon;
    using UILib;
    using ALLETOR.GuiManager;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using pelvivel;

    public class DlgCharacters : DlgBase<DlgCharacters, DlgCharactersBehaviour>
    {
        /// <summary>
        /// How many icons away from the centered one the bottom arrows look; ShowBottomArraw shows
        /// an arrow only when at least this many more icons exist on that side.
        /// </summary>
        private int BottomLeftCharacterCount = 4;
        private bool canShow;
        private List<SampleCharacter> characterList = new List<SampleCharacter>();
        /// <summary>
        /// Static quality colors shared by the selected character's quality widgets and the hat and
        /// hand quality labels: green for common, blue for rare, and purple, declared further down,
        /// for legendary.
        /// </summary>
        public static Color green = new Color(0f, 1f, 0.04705882f, 1f);
        public static Color blue = new Color(0f, 0.8705882f, 1f, 1f);
        /// <summary>
        /// Set by OpenDlgFromCP; while true the back button stays disabled on show, and closing
        /// also returns the panel manager to the previous panel instead of only hiding.
        /// </summary>
        private bool isOpenFromCP;
        /// <summary>
        /// Held true between pointer down and pointer up on the matching rotate button; Update
        /// spins the shown model every frame while either flag is set.
        /// </summary>
        private bool isPressingRotateLeft;
        private bool isPressingRotateRight;
        private bool buy;
        private Animator m_UIAnimator;
        private GameObject m_EffectsParent;
        private GameObject m_SelectEffect;
        private GameObject m_UsingEffect;
        /// <summary>
        /// Maps a scroll position to the character id shown there, filled in InitCharacterList in
        /// sorted order and read by the new-character tip checks.
        /// </summary>
        private CharacterId[] OrderIdToCharacterId;
        public static Color purple = new Color(0.8470588f, 0f, 1f, 1f);
        private CharacterId selectedCharId;
        /// <summary>
        /// Position in characterList of the character whose model and details are shown;
        /// SetSelected hides the model at the old value before replacing it.
        /// </summary>
        private int selectedCharIndex;
        private ScrollRectSnap scrollRectSnap;
        /// <summary>
        /// Position of the character the save marks as in use, kept so SetUsedCharacter can refresh
        /// that list item's check icon when another character takes over.
        /// </summary>
        private int usedCharIndex;
        /// <summary>
        /// -1 means no index has been handled yet; OnShow resets it so the first Scrolling call
        /// after showing always rebuilds the selection, even for an index handled during an earlier
        /// showing.
        /// </summary>
        private int prevScrollingIndex = -1;
        /// <summary>
        /// Model spin speed in degrees per second while a rotate button is held.
        /// </summary>
        public float rotationRate = 200f;

        /// <summary>
        /// Blocks UI input and plays the Exit animation, then after a 0.5 second timer hides the
        /// dialog and restores input, giving the animation that long before the panel disappears.
        /// When opened from CP the flag is cleared and the panel manager also goes back to the
        /// previous panel.
        /// </summary>
        private void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, delegate () {
                SetVisible(false);
                if (isOpenFromCP)
                {
                    isOpenFromCP = false;
                    GuiPanelManager.Instance.BackToPreviousPanel();
                    UIInputController.Instance.inputEnabled = true;
                }
                else
                {
                    UIInputController.Instance.inputEnabled = true;
                }
            });
        }

        /// <summary>
        /// Comparison for List.Sort that orders prefab entries by the OrderID of their character
        /// data, lower first. When either entry has no character data, or both OrderIDs are equal,
        /// it returns 0, and since List.Sort is not stable such entries have no defined relative
        /// order.
        /// </summary>
        private int BallEntrySort(PrefabDatabase.BallPrefabEntry leftItem, PrefabDatabase.BallPrefabEntry rightItem)
        {
            DataCharacter leftData = DataCharacterManager.Instance.GetDataByCharacterId((int) leftItem.id);
            DataCharacter rightData = DataCharacterManager.Instance.GetDataByCharacterId((int) rightItem.id);
            if ((leftData != null) && (rightData != null))
            {
                if (leftData.OrderID < rightData.OrderID)
                {
                    return -1;
                }
                if (leftData.OrderID > rightData.OrderID)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Only ever turns the customize new-item marker on, when the button is enabled and the
        /// save has a new hat or hand; InitItems is what hides it.
        /// </summary>
        private void CheckBtnCustomizeNewTip()
        {
            if (uiBehaviour.m_BtnCustomize.IsEnable() && SaveManager.Instance.HasNewHatOrHand())
            {
                uiBehaviour.m_SpriteCustomizeNewTip.SetVisible(true);
            }
        }

        /// <summary>
        /// Viewing a character consumes its new mark: when the centered character is still flagged
        /// new, its NewTip icon in the list is hidden and the flag is cleared in the save, so later
        /// refreshes keep it hidden.
        /// </summary>
        private void CheckNewCharacterTipVisible(int CenterIndex)
        {
            if (SaveManager.Instance.IsNewCharacter(this.OrderIdToCharacterId[CenterIndex]))
            {
                IXUIListItem item = uiBehaviour.m_BoxList.GetItemByIndex(CenterIndex);
                IXUISprite uIObject = item.GetUIObject("NewTip") as IXUISprite;
                uIObject.SetVisible(false);
                SaveManager.Instance.UnNewCharacter(this.OrderIdToCharacterId[CenterIndex]);
            }
        }

        /// <summary>
        /// Coroutine started from OnShow; yielding null resumes it on the next frame, after OnShow
        /// has returned. It then points the selection at the used character, tells the snap control
        /// to move to that index, and runs EndScrolling on the snap's target so the detail panel,
        /// arrows and tips are built as if the user had scrolled there.
        /// </summary>
        private IEnumerator GoToUsedCharacter()
        {
            yield return null;
            this.SetUsed(SaveManager.Instance.GetUsedCharacter());
            this.scrollRectSnap.SetSelectedID(this.selectedCharIndex);
            this.EndScrolling(this.scrollRectSnap.Target);
        }

        /// <summary>
        /// Caches the animator, the effect objects found by child name and the ScrollRectSnap on
        /// the list, then routes the snap's start, during and end scrolling events to the handlers
        /// here, which drive every selection change.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.m_UIAnimator = uiBehaviour.GetComponent<Animator>();
            this.m_EffectsParent = uiBehaviour.transform.Find("Effects").gameObject;
            this.m_UsingEffect = this.m_EffectsParent.transform.Find("skill_VFX_Activate_characters").gameObject;
            this.m_SelectEffect = this.m_EffectsParent.transform.Find("skill_VFX_Select_characters").gameObject;
            this.scrollRectSnap = uiBehaviour.m_BoxList.CachedTransform.GetComponent<ScrollRectSnap>();
            this.scrollRectSnap.StartScrollingEvent += new Action<int>(this.StartScrolling);
            this.scrollRectSnap.ScrollingEvent += new Action<int>(this.Scrolling);
            this.scrollRectSnap.EndScrollingEvent += new Action<int>(this.EndScrolling);
        }

        /// <summary>
        /// Rebuilds the preview models and icon list from scratch on each show. Prefab entries are
        /// copied before sorting so the database's own list keeps its order; earlier previews are
        /// destroyed and both lists cleared before new ones are made. Each model is parented under
        /// m_CurCharacter, placed at local z -100, scaled 200 on every axis, and has its Ball
        /// component disabled so that component's per-frame callbacks do not run for the preview.
        /// </summary>
        private void InitCharacterList()
        {
            Debuger.Log(LOGID.Old, "初始化");
            List<PrefabDatabase.BallPrefabEntry> list = new List<PrefabDatabase.BallPrefabEntry>(PrefabDatabase.Instance.ballPrefabEntries);
            list.Sort(new Comparison<PrefabDatabase.BallPrefabEntry>(this.BallEntrySort));
            List<Ball> balls = new List<Ball>();
            for (int i = 0; i < list.Count; i++)
            {
                balls.Add(list[i].prefab);
            }
            // screens doubles as the write position in OrderIdToCharacterId and ends equal to the
            // number of instantiated characters.
            this.scrollRectSnap.screens = 0;
            for (int j = 0; j < this.characterList.Count; j++)
            {
                UnityEngine.Object.Destroy(this.characterList[j].gameObject);
            }
            this.characterList.Clear();
            uiBehaviour.m_BoxList.Clear();
            // One slot per prefab; a slot keeps the default id when its character has no data row,
            // since only rows with data get a list item and an id.
            this.OrderIdToCharacterId = new CharacterId[balls.Count];
            for (int k = 0; k < balls.Count; k++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(balls[k].gameObject, uiBehaviour.m_CurCharacter.CachedTransform);
                gameObject.transform.localPosition = Vector3.forward * -100f;
                gameObject.transform.localScale = new Vector3(200f, 200f, 200f);
                gameObject.GetComponent<Ball>().enabled = false;
                // SampleCharacter carries the id, unlock state, rarity and unlock sources used by
                // the list and detail panel; the id comes from the prefab's MovableAccessories.
                SampleCharacter item = gameObject.AddComponent<SampleCharacter>();
                MovableAccessories component = gameObject.GetComponent<MovableAccessories>();
                item.id = component.thisCharacter;
                item.isUnlocked = SaveManager.Instance.HasOwnedCharacter(item.id);
                PrefabDatabase.BallPrefabEntry entry = PrefabDatabase.Instance.GetBallPrefabEntry(item.id);
                item.rarity = entry.rarity;
                item.unlockedByList = entry.unlockedBy;
                this.characterList.Add(item);
                item.Initialize();
                // Every model starts hidden; SetSelected activates only the one being viewed.
                gameObject.SetActive(false);
                Tweener tweener = null;
                // The model is moved to the Character layer through a delayed call 0.2 seconds
                // later, not at once.
                GameManager.singleton.AnimDelayCall(out tweener, () => XUITool.SetLayer(gameObject, LayerMask.NameToLayer("Character")), 0.2f);
                DataCharacter dataByCharacterId = DataCharacterManager.Instance.GetDataByCharacterId((int) component.thisCharacter);
                if (dataByCharacterId != null)
                {
                    IXUIListItem listItem = uiBehaviour.m_BoxList.AddListItem();
                    IXUISprite uIObject = listItem.GetUIObject("HeadIcon") as IXUISprite;
                    if (uIObject != null)
                    {
                        Sprite sprite = GameManager.singleton.LoadSprite(dataByCharacterId.Icon);
                        uIObject.SetSprite(sprite);
                    }
                    this.RefreshItemState(item, listItem);
                    this.OrderIdToCharacterId[this.scrollRectSnap.screens] = item.id;
                }
                // Incremented for every prefab, including ones without data, so the snap control
                // counts every model.
                this.scrollRectSnap.screens++;
            }
        }

        /// <summary>
        /// Colors the selected character's quality sprite and label and sets the localized quality
        /// name; values outside the three known qualities leave both as they were.
        /// </summary>
        private void InitCharQuality(int quality)
        {
            switch (((Client.GameMain.EQuality) quality))
            {
                case Client.GameMain.EQuality.eCommon:
                    uiBehaviour.m_SpriteQuality.Color = green;
                    uiBehaviour.m_LabelQuality.Color = green;
                    uiBehaviour.m_LabelQuality.SetText(GameManager.singleton.GetUniformString("Quality_Common"));
                    break;

                case Client.GameMain.EQuality.eRare:
                    uiBehaviour.m_SpriteQuality.Color = blue;
                    uiBehaviour.m_LabelQuality.Color = blue;
                    uiBehaviour.m_LabelQuality.SetText(GameManager.singleton.GetUniformString("Quality_Rare"));
                    break;

                case Client.GameMain.EQuality.eLegendary:
                    uiBehaviour.m_SpriteQuality.Color = purple;
                    uiBehaviour.m_LabelQuality.Color = purple;
                    uiBehaviour.m_LabelQuality.SetText(GameManager.singleton.GetUniformString("Quality_Legendary"));
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the detail panel for selectedCharId and does nothing when that id has no
        /// character data. A SpellId of 0 means no skill and shows the no-skill tip instead of the
        /// skill box. After name, skill, quality and item slots are filled, all state widgets are
        /// hidden and the state is then chosen: in use, owned but not in use, or locked with an
        /// unlock route picked by Source.
        /// </summary>
        private void InitCurSelectedInfo()
        {
            DataCharacter dataByCharacterId = DataCharacterManager.Instance.GetDataByCharacterId((int) this.selectedCharId);
            if (dataByCharacterId != null)
            {
                Debuger.Log(LOGID.Old, string.Concat(new object[] { "当前角色", GameManager.singleton.GetUniformString(dataByCharacterId.Name), "角色类型", dataByCharacterId.Source, "角色ID", dataByCharacterId.CharacterId, "角色名称", dataByCharacterId.Name }));
                uiBehaviour.m_LabelCharacterName.SetText(GameManager.singleton.GetUniformString(dataByCharacterId.Name));
                if (dataByCharacterId.SpellId == 0)
                {
                    uiBehaviour.m_LabelNoSkillTip.SetVisible(true);
                    uiBehaviour.m_SpriteSkill.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_LabelNoSkillTip.SetVisible(false);
                    uiBehaviour.m_SpriteSkill.SetVisible(true);
                    DataSpell dataBySpellId = DataSpellManager.Instance.GetDataBySpellId(dataByCharacterId.SpellId);
                    if (dataBySpellId != null)
                    {
                        uiBehaviour.m_LabelSkillName.SetText(GameManager.singleton.GetUniformString(dataBySpellId.Name));
                        uiBehaviour.m_LabelSkillDesc.SetText(GameManager.singleton.GetUniformString(dataBySpellId.Desc));
                    }
                    // The skill icon is loaded only when a non-empty icon name comes back for the
                    // spell; otherwise the sprite from the previous character stays.
                    string skillIconString = GameManager.singleton.GetSkillIconString(dataByCharacterId.SpellId);
                    if (!string.IsNullOrEmpty(skillIconString))
                    {
                        Sprite sprite = GameManager.singleton.LoadSprite(skillIconString);
                        uiBehaviour.m_SpriteSkillIcon.SetSprite(sprite);
                    }
                }
                this.InitCharQuality(dataByCharacterId.Quality);
                this.InitItems();
                uiBehaviour.m_SpriteUsingTip.SetVisible(false);
                uiBehaviour.m_BtnCheck.SetVisible(false);
                uiBehaviour.m_SpriteUnlockAchievement.SetVisible(false);
                uiBehaviour.m_SpriteUnlockChest.SetVisible(false);
                uiBehaviour.m_SpriteActivity.SetVisible(false);
                uiBehaviour.m_SpriteUnlockActivity.SetVisible(false);
                uiBehaviour.m_SpriteUnlockCash.SetVisible(false);
                uiBehaviour.m_LabelPriceCoin.SetVisible(false);
                uiBehaviour.m_LabelPriceGem.SetVisible(false);
                uiBehaviour.m_LabelPriceMoney.SetVisible(false);
                // The money tip label starts visible here, while the price labels stay hidden
                // until a source below shows one.
                uiBehaviour.m_LabelPriceMoneyTip.SetVisible(true);
                // The in-use check comes first, so the used character shows the using effect and
                // tip even though it is also unlocked.
                if (SaveManager.Instance.GetUsedCharacter() == this.selectedCharId)
                {
                    this.m_UsingEffect.SetActive(true);
                    this.m_SelectEffect.SetActive(false);
                    uiBehaviour.m_SpriteUsingTip.SetVisible(true);
                }
                else if (this.characterList[this.selectedCharIndex].isUnlocked)
                {
                    this.m_UsingEffect.SetActive(false);
                    this.m_SelectEffect.SetActive(true);
                    uiBehaviour.m_BtnCheck.SetVisible(true);
                }
                else
                {
                    this.m_UsingEffect.SetActive(false);
                    this.m_SelectEffect.SetActive(false);
                    // Source picks the unlock route for a locked character: 1 coin price, 2 gem
                    // price, 3 real-money price, 4 achievement, 5 chest, 6 unlock activity, 7
                    // activity. Any other value leaves every unlock widget hidden.
                    int source = dataByCharacterId.Source;
                    switch (source)
                    {
                        case 1:
                            uiBehaviour.m_SpriteUnlockCash.SetVisible(true);
                            uiBehaviour.m_LabelPriceCoin.SetVisible(true);
                            uiBehaviour.m_LabelPriceCoin.SetText(dataByCharacterId.CostValue.ToString());
                            break;

                        case 2:
                            uiBehaviour.m_SpriteUnlockCash.SetVisible(true);
                            uiBehaviour.m_LabelPriceGem.SetVisible(true);
                            uiBehaviour.m_LabelPriceGem.SetText(dataByCharacterId.CostValue.ToString());
                            break;

                        case 4:
                            uiBehaviour.m_SpriteUnlockAchievement.SetVisible(true);
                            break;

                        case 5:
                            uiBehaviour.m_SpriteUnlockChest.SetVisible(true);
                            break;

                        case 3:
                        {
                            uiBehaviour.m_SpriteUnlockCash.SetVisible(true);
                            uiBehaviour.m_LabelPriceMoney.SetVisible(true);
                            uiBehaviour.m_LabelPriceMoneyTip.SetVisible(true);
                            // For the real-money route the shop row is looked up by the
                            // character's RoleId; the text left in the price label is the price
                            // string ShopManager returns for that row's PurchaseID, with
                            // ShopManager's money sign in the tip label.
                            DataShop shop = DataShopManager.Instance.GetDataByItemId(dataByCharacterId.RoleId);
                            uiBehaviour.m_LabelPriceMoney.SetText((((float) dataByCharacterId.CostValue) / 10000f).ToString());
                            uiBehaviour.m_LabelPriceMoney.SetText(ShopManager.singleton.GetProductPrice(shop.PurchaseID));
                            uiBehaviour.m_LabelPriceMoneyTip.SetText(ShopManager.singleton.MoneySign);
                            break;
                        }
                        case 6:
                            uiBehaviour.m_SpriteUnlockActivity.SetVisible(true);
                            break;

                        case 7:
                            Debuger.Log(LOGID.Old, "活动");
                            uiBehaviour.m_SpriteActivity.SetVisible(true);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same quality mapping as InitCharQuality but for one equipment label; unknown qualities
        /// leave the label unchanged.
        /// </summary>
        private void InitItemQuality(int quality, IXUILabel label)
        {
            switch (((Client.GameMain.EQuality) quality))
            {
                case Client.GameMain.EQuality.eCommon:
                    label.Color = green;
                    label.SetText(GameManager.singleton.GetUniformString("Quality_Common"));
                    break;

                case Client.GameMain.EQuality.eRare:
                    label.Color = blue;
                    label.SetText(GameManager.singleton.GetUniformString("Quality_Rare"));
                    break;

                case Client.GameMain.EQuality.eLegendary:
                    label.Color = purple;
                    label.SetText(GameManager.singleton.GetUniformString("Quality_Legendary"));
                    break;
            }
        }

        /// <summary>
        /// Fills the hat and hand slots for the selected character. A character not owned has no
        /// save entry to read, so the customize button and image get the shared gray material, a
        /// tip text is shown, and the method returns before the slot code. For an owned character
        /// the equipped ids come from its save, and setting the materials to null removes the gray.
        /// </summary>
        private void InitItems()
        {
            HatId hatId = HatId.None;
            HandId handId = HandId.None;
            if (SaveManager.Instance.HasOwnedCharacter(this.selectedCharId))
            {
                GameSaveData.CharacterSave character = SaveManager.Instance.GetCharacter(this.selectedCharId);
                hatId = character.hatAccesory.hatId;
                handId = character.handAccesory.handId;
                uiBehaviour.m_LabelCustomizeTip.SetVisible(false);
                uiBehaviour.m_BtnCustomize.SetEnable(true);
                if (!SaveManager.Instance.HasNewHatOrHand())
                {
                    uiBehaviour.m_SpriteCustomizeNewTip.SetVisible(false);
                }
                uiBehaviour.m_BtnCustomize.SpriteImage.material = null;
                uiBehaviour.m_Image.SpriteImage.material = null;
                uiBehaviour.m_SpriteItem.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_SpriteItem.SetVisible(false);
                uiBehaviour.m_LabelCustomizeTip.SetVisible(true);
                uiBehaviour.m_LabelCustomizeTip.SetText(GameManager.singleton.GetUniformString("text_cha_cntCstmz"));
                uiBehaviour.m_BtnCustomize.SetEnable(false);
                uiBehaviour.m_SpriteCustomizeNewTip.SetVisible(false);
                uiBehaviour.m_BtnCustomize.SpriteImage.material = UnityGameEntry.Instance.grayMat;
                uiBehaviour.m_Image.SpriteImage.material = UnityGameEntry.Instance.grayMat;
                return;
            }
            // The hat slot uses the first equipment row for the hat id whose Position is 1; with
            // no such row the slot shows its none label.
            DataEquipment data = null;
            List<DataEquipment> dataListByCpEquipmentId = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int) hatId);
            for (int i = 0; i < dataListByCpEquipmentId.Count; i++)
            {
                if (dataListByCpEquipmentId[i].Position == 1)
                {
                    data = dataListByCpEquipmentId[i];
                    break;
                }
            }
            if (data != null)
            {
                uiBehaviour.m_SpriteHeadLight.SetVisible(true);
                uiBehaviour.m_LabelHeadNone.SetVisible(false);
                Sprite sprite = GameManager.singleton.LoadSprite(data.Icon);
                uiBehaviour.m_SpriteHatIcon.SetSprite(sprite);
                this.InitItemQuality(data.Quality, uiBehaviour.m_LabelHatQuality);
                string skillIconString = GameManager.singleton.GetSkillIconString(data.SpellId);
                if (!string.IsNullOrEmpty(skillIconString))
                {
                    Sprite skillSprite = GameManager.singleton.LoadSprite(skillIconString);
                    uiBehaviour.m_SpriteHatSkillIcon.SetSprite(skillSprite);
                    uiBehaviour.m_SpriteHatSkillIcon.SetVisible(true);
                }
                else
                {
                    uiBehaviour.m_SpriteHatSkillIcon.SetVisible(false);
                }
            }
            else
            {
                uiBehaviour.m_SpriteHeadLight.SetVisible(false);
                uiBehaviour.m_LabelHeadNone.SetVisible(true);
            }
            // The hand slot looks for rows with Position 3; this loop has no break, so when
            // several rows match, the last one is used.
            DataEquipment handData = null;
            List<DataEquipment> handList = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int) handId);
            for (int j = 0; j < handList.Count; j++)
            {
                if (handList[j].Position == 3)
                {
                    handData = handList[j];
                }
            }
            if (handData != null)
            {
                uiBehaviour.m_SpriteHandLight.SetVisible(true);
                uiBehaviour.m_LabelHandNone.SetVisible(false);
                Sprite handSprite = GameManager.singleton.LoadSprite(handData.Icon);
                uiBehaviour.m_SpriteHandIcon.SetSprite(handSprite);
                this.InitItemQuality(handData.Quality, uiBehaviour.m_LabelHandQuality);
                string handSkillIcon = GameManager.singleton.GetSkillIconString(handData.SpellId);
                if (!string.IsNullOrEmpty(handSkillIcon))
                {
                    Sprite handSkillSprite = GameManager.singleton.LoadSprite(handSkillIcon);
                    uiBehaviour.m_SpriteHandSkillIcon.SetSprite(handSkillSprite);
                    uiBehaviour.m_SpriteHandSkillIcon.SetVisible(true);
                }
                else
                {
                    uiBehaviour.m_SpriteHandSkillIcon.SetVisible(false);
                }
            }
            else
            {
                uiBehaviour.m_SpriteHandLight.SetVisible(false);
                uiBehaviour.m_LabelHandNone.SetVisible(true);
            }
        }

        /// <summary>
        /// Same close path as the back key listener added in OnShow.
        /// </summary>
        private bool OnButtonBackClick(IXUIObject uiObject)
        {
            this.CloseWin();
            return true;
        }

        /// <summary>
        /// Opening customization first saves the selected character as the used one, then swaps
        /// this dialog for the customize dialog. Characters not owned only get the negative sound
        /// and an error log.
        /// </summary>
        private bool OnButtonCustomizeClick(IXUIObject uiObject)
        {
            if (SaveManager.Instance.HasOwnedCharacter(this.selectedCharId))
            {
                AudioManager.singleton.PlayNetural();
                SaveManager.Instance.SetUsedCharacter(this.selectedCharId);
                SetVisible(false);
                DlgBase<DlgCustomize, DlgCustomizeBehaviour>.singleton.SetVisible(true);
            }
            else
            {
                AudioManager.singleton.PlayNegative();
                Logger.LogError("buy this character first!");
            }
            return true;
        }

        /// <summary>
        /// Down and up handlers only flip the press flags; the rotation itself happens in Update
        /// each frame.
        /// </summary>
        private bool OnButtonTurnLeftDown(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            this.isPressingRotateLeft = true;
            return true;
        }

        private bool OnButtonTurnLeftUp(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            this.isPressingRotateLeft = false;
            return true;
        }

        private bool OnButtonTurnRightDown(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            this.isPressingRotateRight = true;
            return true;
        }

        private bool OnButtonTurnRightUp(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            this.isPressingRotateRight = false;
            return true;
        }

        /// <summary>
        /// Hides this dialog and shows the achievements dialog, setting that dialog's openFormCP to
        /// true after Show.
        /// </summary>
        private bool OnButtonUnlockByAchievementClick(IXUIObject uiObject)
        {
            this.SetVisible(false);
            DlgBase<DlgAchievements, DlgAchievementsBehaviour>.singleton.Show(false);
            DlgBase<DlgAchievements, DlgAchievementsBehaviour>.singleton.openFormCP = true;
            return true;
        }

        /// <summary>
        /// Hides this dialog and shows the gift bag dialog, setting its type to the new-player gift
        /// bag before Show.
        /// </summary>
        private bool OnButtonUnlockByActivityClick(IXUIObject uiObject)
        {
            this.SetVisible(false);
            DlgBase<DlgGiftBag, DlgGiftBagBehaviour>.singleton.type = DlgGiftBag.EnumGiftBagType.giftBagType_newPlayer;
            DlgBase<DlgGiftBag, DlgGiftBagBehaviour>.singleton.Show(false);
            return true;
        }

        /// <summary>
        /// Starts buying the selected character. Returns false without buying while a login is in
        /// progress, or when not logged in, where a dialog offers to reconnect. The shop row is
        /// found through the character's RoleId; CostType 1 pays in coins, 2 in diamonds, 3 goes to
        /// the platform purchase flow and returns at once, and any other type does nothing. A
        /// completed purchase is reported later through onCharacterPurchased.
        /// </summary>
        private bool OnButtonUnlockByCashClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            if (GameNetManager.singleton.IsLoginning)
            {
                NotifyController.Instance.NotifyTip("正在登录中......", true);
                return false;
            }
            if (!GameNetManager.singleton.IsLogin)
            {
                NotifyController instance = NotifyController.Instance;
                string title = "title_global_networkFail";
                string content = "text_global_networkFail";
                // On OK the loading dialog is shown; a reconnect is tried only when still not
                // logged in and the network state is not Connected, otherwise a reconnect-success
                // tip is shown.
                instance.NotifyOKDlg(title, content, delegate {
                    DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(true);
                    if (!GameNetManager.singleton.IsLogin && (NetworkMgr.Instance.NetState != netState.Connected))
                    {
                        GameNetManager.singleton.ConnectToServerWithTips();
                    }
                    else
                    {
                        NotifyController.Instance.NotifyTip("text_global_tipRcnnctSucc", true);
                    }
                }, "WeakNetwork");
                return false;
            }
            DataCharacter dataByCharacterId = DataCharacterManager.Instance.GetDataByCharacterId((int) this.selectedCharId);
            if (dataByCharacterId == null)
            {
                return false;
            }
            int roleId = dataByCharacterId.RoleId;
            DataShop dataByItemId = DataShopManager.Instance.GetDataByItemId(roleId);
            if (dataByItemId == null)
            {
                return false;
            }
            int costValue = dataByItemId.CostValue;
            int ownedValue = 0;
            if (dataByItemId.CostType == 1)
            {
                ownedValue = SaveManager.Instance.coins;
            }
            else if (dataByItemId.CostType == 2)
            {
                ownedValue = SaveManager.Instance.diamonds;
            }
            else if (dataByItemId.CostType == 3)
            {
                JSData.type_bye = 3;
                ShopManager.singleton.ShowSuperSDkPurchase(dataByItemId);
                return false;
            }
            else
            {
                return false;
            }
            // Too little currency opens the shortfall dialog with the missing amount: a cost of
            // 500 with 320 owned passes 180. Enough currency asks for confirmation, and the
            // purchase request is sent only from the confirm callback.
            if (ownedValue < costValue)
            {
                DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.ShowUI(dataByItemId.CostType, costValue - ownedValue);
            }
            else
            {
                DlgBase<DlgSecondConfirmInPurchase, DlgSecondConfirmInPurchaseBehaviour>.singleton.Show(GameManager.singleton.GetUniformString("global_text_cha"), dataByItemId.CostType, costValue, delegate {
                    GameNetManager.singleton.SendPurchase(dataByItemId);
                }, null);
            }
            return true;
        }

        /// <summary>
        /// Hides this dialog and opens the shop, passing 2 to Show and setting its openFormCP to
        /// false.
        /// </summary>
        private bool OnButtonUnlockByChestClick(IXUIObject uiObject)
        {
            this.SetVisible(false);
            DlgBase<DlgShop, DlgShopBehaviour>.singleton.Show(false, 2);
            DlgBase<DlgShop, DlgShopBehaviour>.singleton.openFormCP = false;
            return true;
        }

        /// <summary>
        /// Use button: makes the selected character the used one and refreshes the list and detail
        /// panel.
        /// </summary>
        private bool OnButtonUseClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayPositive();
            this.SetUsedCharacter();
            return true;
        }

        /// <summary>
        /// Sets isOpenFromCP before showing, so OnShow disables the back button and CloseWin later
        /// returns to the previous panel.
        /// </summary>
        public void OpenDlgFromCP()
        {
            this.isOpenFromCP = true;
            this.SetVisible(true);
        }

        /// <summary>
        /// Handles a purchase result while the dialog is visible. The id is a role id, so the
        /// character row is looked up by role id and its CharacterId is then mapped to a list
        /// position. The PlayerCurrency child is hidden while the new-item notice is up and shown
        /// again from the notice's callback. The list item and, when needed, the detail panel are
        /// refreshed so the character appears unlocked without reopening the dialog.
        /// </summary>
        private void OnPurchasedCharacter(int id, string shopid)
        {
            Logger.LogError("get char " + id);
            DataCharacter dataByRoleId = DataCharacterManager.Instance.GetDataByRoleId(id);
            if (dataByRoleId != null)
            {
                ItemData d = new ItemData();
                d.ItemId = (uint) id;
                d.ItemNum = 1;
                GameObject playerCurrency = uiBehaviour.CachedTransform.Find("PlayerCurrency").gameObject;
                if (null != playerCurrency)
                {
                    playerCurrency.SetActive(false);
                }
                NotifyController.Instance.NotifyNewItem(d, delegate {
                    if (null != playerCurrency)
                    {
                        playerCurrency.SetActive(true);
                    }
                }, null);
                // Analytics event for a newly owned character, with its role id, source "1" and
                // the owned count at this moment.
                Dictionary<string, string> dic = new Dictionary<string, string> { { "CharacterId", id.ToString() }, { "from", "1" }, { "CharacterCount", SaveManager.Instance.OwnedCharactersCount.ToString() } };
                GameManager.singleton.ToggleUMengEvent("cha_getNew", dic, false);
                // GetCharacterIndex returns characterList.Count when the id is not found, which
                // the range check below skips.
                int characterIndex = this.GetCharacterIndex((CharacterId) dataByRoleId.CharacterId);
                if (characterIndex < this.characterList.Count)
                {
                    this.characterList[characterIndex].isUnlocked = true;
                    IXUIListItem listItem = uiBehaviour.m_BoxList.GetItemByIndex(characterIndex);
                    this.RefreshItemState(this.characterList[characterIndex], listItem);
                }
                // The detail panel is rebuilt only when the bought character is the one being
                // viewed, so its lock widgets give way to the use button.
                if (characterIndex == this.selectedCharIndex)
                {
                    this.InitCurSelectedInfo();
                }
            }
            else
            {
                Logger.LogError("some things wrong with the char id " + id);
            }
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Sets one list item's icons from three states, checked in this order: the used character
        /// shows the check and bottom light with no new mark; an unlocked one shows only the new
        /// mark, and only while the save flags it new; a locked one shows only the lock.
        /// </summary>
        private void RefreshItemState(SampleCharacter character, IXUIListItem listItem)
        {
            IXUISprite newTip = listItem.GetUIObject("NewTip") as IXUISprite;
            IXUISprite iconLock = listItem.GetUIObject("IconLock") as IXUISprite;
            IXUISprite iconCheck = listItem.GetUIObject("IconCheck") as IXUISprite;
            IXUISprite bottomLight = listItem.GetUIObject("BottomLight") as IXUISprite;
            if (SaveManager.Instance.GetUsedCharacter() == character.id)
            {
                newTip.SetVisible(false);
                iconLock.SetVisible(false);
                iconCheck.SetVisible(true);
                bottomLight.SetVisible(true);
            }
            else if (character.isUnlocked)
            {
                iconLock.SetVisible(false);
                iconCheck.SetVisible(false);
                bottomLight.SetVisible(false);
                if (SaveManager.Instance.IsNewCharacter(character.id))
                {
                    newTip.SetVisible(true);
                }
                else
                {
                    newTip.SetVisible(false);
                }
            }
            else
            {
                newTip.SetVisible(false);
                iconLock.SetVisible(true);
                iconCheck.SetVisible(false);
                bottomLight.SetVisible(false);
            }
        }

        /// <summary>
        /// Spins the shown model about its Y axis by rotationRate times the frame time: at 200
        /// degrees per second and a 0.02 s frame that is 4 degrees, negative for left. If both
        /// buttons are held, Update applies both turns and they cancel out.
        /// </summary>
        public void Rotate(bool right)
        {
            this.characterList[this.selectedCharIndex].transform.Rotate(0f, right ? ((1f * this.rotationRate) * Time.deltaTime) : ((-1f * this.rotationRate) * Time.deltaTime), 0f);
        }

        /// <summary>
        /// Switches the visible model: the model at the old selectedCharIndex is hidden before the
        /// index changes, the new one is shown with its rotation reset to 90 degrees about Y, which
        /// discards any spin the user applied, and the detail panel is rebuilt.
        /// </summary>
        private void SetSelected(int index)
        {
            Logger.Log(index, Color.red);
            this.characterList[this.selectedCharIndex].gameObject.SetActive(false);
            this.selectedCharIndex = index;
            this.selectedCharId = this.characterList[this.selectedCharIndex].id;
            this.characterList[index].gameObject.SetActive(true);
            this.characterList[index].transform.localEulerAngles = Vector3.up * 90f;
            this.InitCurSelectedInfo();
        }

        /// <summary>
        /// Finds the position of the given id in characterList and makes it both the selected and
        /// the used index, without touching models or panel; GoToUsedCharacter does that right
        /// after.
        /// </summary>
        private void SetUsed(CharacterId id)
        {
            int index = 0;
            foreach (SampleCharacter character in this.characterList)
            {
                if (character.id == id)
                {
                    break;
                }
                index++;
            }
            this.selectedCharId = id;
            this.selectedCharIndex = index;
            this.usedCharIndex = index;
        }

        /// <summary>
        /// Saves the selected character as used and clears its new flag, then refreshes the list
        /// items of both the newly used and the previously used character before usedCharIndex is
        /// overwritten, since the old item would otherwise keep its check icon. SetSelected then
        /// rebuilds the panel, which now takes the in-use branch, and an analytics event records
        /// the role id.
        /// </summary>
        private void SetUsedCharacter()
        {
            SaveManager.Instance.SetUsedCharacter(this.selectedCharId);
            SaveManager.Instance.UnNewCharacter(this.selectedCharId);
            IXUIListItem listItem = uiBehaviour.m_BoxList.GetItemByIndex(this.selectedCharIndex);
            this.RefreshItemState(this.characterList[this.selectedCharIndex], listItem);
            IXUIListItem item = uiBehaviour.m_BoxList.GetItemByIndex(this.usedCharIndex);
            this.RefreshItemState(this.characterList[this.usedCharIndex], item);
            this.usedCharIndex = this.selectedCharIndex;
            this.SetSelected(this.selectedCharIndex);
            DataCharacter dataByCharacterId = DataCharacterManager.Instance.GetDataByCharacterId((int) this.selectedCharId);
            if (dataByCharacterId != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string> { { "CharacterId", dataByCharacterId.RoleId.ToString() } };
                GameManager.singleton.ToggleUMengEvent("cha_select", data, false);
            }
        }

        /// <summary>
        /// The effects object is shown only while this dialog has focus and hidden when it loses
        /// focus.
        /// </summary>
        public override void GetFocus()
        {
            this.m_EffectsParent.SetActive(true);
        }

        public override void LostFocus()
        {
            this.m_EffectsParent.SetActive(false);
        }

        /// <summary>
        /// The rotate buttons use separate pointer-down and pointer-up handlers so rotation lasts
        /// as long as the press; the other buttons use click handlers.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnLeft.RegisterPointerDownHandler(new ButtonDownEventHandler(OnButtonTurnLeftDown));
            uiBehaviour.m_BtnLeft.RegisterPointerUpHandler(new ButtonUpEventHandler(OnButtonTurnLeftUp));
            uiBehaviour.m_BtnRight.RegisterPointerDownHandler(new ButtonDownEventHandler(this.OnButtonTurnRightDown));
            uiBehaviour.m_BtnRight.RegisterPointerUpHandler(new ButtonUpEventHandler(this.OnButtonTurnRightUp));
            uiBehaviour.m_BtnCheck.RegisterClickEventHandler(new ButtonClickEventHandler(OnButtonUseClick));
            uiBehaviour.m_BtnBack.RegisterClickEventHandler(new ButtonClickEventHandler(OnButtonBackClick));
            uiBehaviour.m_BtnUnlockByAchievement.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonUnlockByAchievementClick));
            uiBehaviour.m_BtnUnlockByChest.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonUnlockByChestClick));
            uiBehaviour.m_BtnUnlockByActivity.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonUnlockByActivityClick));
            uiBehaviour.m_BtnUnlockByCash.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonUnlockByCashClick));
            uiBehaviour.m_BtnCustomize.RegisterClickEventHandler(new ButtonClickEventHandler(OnButtonCustomizeClick));
        }

        /// <summary>
        /// The purchase handler is subscribed while visible and removed when hidden. Removing with
        /// a newly built delegate works because delegates for the same target and method compare
        /// equal.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                GameNetManager.singleton.onCharacterPurchased += new Action<int, string>(this.OnPurchasedCharacter);
            }
            else
            {
                GameNetManager.singleton.onCharacterPurchased -= new Action<int, string>(this.OnPurchasedCharacter);
            }
        }

        /// <summary>
        /// On each show: sets the back path from the CP flag, resets prevScrollingIndex, rebuilds
        /// the list and starts the coroutine that centers on the used character. When the save's
        /// equip tutorial value matches, the tutorial mask is moved to its equip step.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            if (isOpenFromCP)
            {
                uiBehaviour.m_BtnBack.SetEnable(false);
            }
            else
            {
                uiBehaviour.m_BtnBack.SetEnable(true);
                // The back key listener, keyed by fileName, runs CloseWin; it is not added when
                // opened from CP.
                UIInputController.Instance.AddInputListener(fileName, new UIInputController.InputListener(CloseWin));
            }
            this.prevScrollingIndex = -1;
            this.InitCharacterList();
            UnityGameEntry.Instance.StartCoroutine(this.GoToUsedCharacter());
            Debuger.Log(LOGID.Old, "展示完成");
            Debuger.Log(LOGID.Old, SaveManager.Instance.equipIndexTime + "执行的引导ID");
            if (SaveManager.Instance.equipIndexTime == 0x7c)
            {
                DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.setTutorialStep_Equip(0x7d, 0x7b);
            }
        }

        /// <summary>
        /// Does what the non-CP branch of OnShow does: enables the back button and adds the back
        /// key listener.
        /// </summary>
        public void EnableBack()
        {
            uiBehaviour.m_BtnBack.SetEnable(true);
            UIInputController.Instance.AddInputListener(fileName, new UIInputController.InputListener(CloseWin));
        }

        /// <summary>
        /// Acts only when the centered index changes, so repeated events for the same index are
        /// ignored. Order: select the model and details, update the arrows and the tip for new
        /// characters further along, consume the centered character's new mark, then the customize
        /// marker, which relies on InitItems having just set the button state.
        /// </summary>
        private void Scrolling(int index)
        {
            if (this.prevScrollingIndex != index)
            {
                this.prevScrollingIndex = index;
                Logger.Log("Scrolling: " + index);
                this.SetSelected(index);
                this.ShowBottomArraw(index);
                this.ShowNewCharacterTip(index);
                this.CheckNewCharacterTipVisible(index);
                this.CheckBtnCustomizeNewTip();
            }
        }

        /// <summary>
        /// With 10 icons and a count of 4: index 3 hides the left arrow (3 - 4 = -1) and shows the
        /// right one (7 &lt; 10); index 6 shows the left arrow and hides the right one (10 is not
        /// below 10).
        /// </summary>
        private void ShowBottomArraw(int CenterIndex)
        {
            if ((CenterIndex - this.BottomLeftCharacterCount) > -1)
            {
                uiBehaviour.m_BottomLeftArrow.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_BottomLeftArrow.SetVisible(false);
            }
            if ((CenterIndex + this.BottomLeftCharacterCount) < uiBehaviour.m_BoxList.Count)
            {
                uiBehaviour.m_BottomRightArrow.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_BottomRightArrow.SetVisible(false);
            }
        }

        /// <summary>
        /// Shows the new-character tip when any character from four positions past the center to
        /// the end is still flagged new; with center 2 and 10 characters, positions 6 to 9 are
        /// checked, and closer positions are not.
        /// </summary>
        private void ShowNewCharacterTip(int CenterIndex)
        {
            uiBehaviour.m_NewCharacterTip.SetVisible(false);
            for (int i = CenterIndex + 4; i < this.OrderIdToCharacterId.Length; i++)
            {
                if (SaveManager.Instance.IsNewCharacter(this.OrderIdToCharacterId[i]))
                {
                    uiBehaviour.m_NewCharacterTip.SetVisible(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Multiplying by 0 collapses the selection highlight under the list while the list moves.
        /// </summary>
        private void StartScrolling(int index)
        {
            uiBehaviour.m_SpriteSelectedBottom.CachedTransform.localScale *= 0f;
        }

        /// <summary>
        /// A scroll end runs the same path as a change during scrolling, so landing on the index
        /// already handled changes nothing, then restores the highlight.
        /// </summary>
        private void EndScrolling(int index)
        {
            Logger.Log("endscrolling: " + index);
            this.Scrolling(index);
            this.ZoomSpriteSelectedBottom();
        }

        /// <summary>
        /// Steps i from 0 by 0.01 while below 1, writing each value as the uniform scale; every
        /// step runs within this one call, so the scale left is the last step's value.
        /// </summary>
        private void ZoomSpriteSelectedBottom()
        {
            for (float i = 0f; i < 1f; i += 0.01f)
            {
                uiBehaviour.m_SpriteSelectedBottom.CachedTransform.localScale = new Vector3(i, i, i);
            }
        }

        /// <summary>
        /// Read-only access to the id of the character currently shown.
        /// </summary>
        public CharacterId SelectedCharId
        {
            get
            {
                return this.selectedCharId;
            }
        }

        /// <summary>
        /// Name of this dialog; OnShow and EnableBack also use it as the key for the back input
        /// listener.
        /// </summary>
        public override string fileName
        {
            get
            {
                return "DlgCharacters";
            }
        }

        /// <summary>
        /// Per-frame spin while a rotate button is held; Rotate gives the rate.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (this.isPressingRotateRight)
            {
                this.Rotate(true);
            }
            if (this.isPressingRotateLeft)
            {
                this.Rotate(false);
            }
        }

        /// <summary>
        /// Linear search of characterList; returns characterList.Count when the id is absent, which
        /// OnPurchasedCharacter tests for.
        /// </summary>
        private int GetCharacterIndex(CharacterId id)
        {
            int index = 0;
            foreach (SampleCharacter character in this.characterList)
            {
                if (character.id == id)
                {
                    return index;
                }
                index++;
            }
            return index;
        }
    }
}
