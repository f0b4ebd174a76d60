/*
 * Drives a tutorial overlay. For a main step and step index it looks up one tutorial data row and
 * lays out mask pieces, a hand animation, a pointer, a tip bubble, a head sprite and a continue
 * marker, all read from comma- and semicolon-separated strings in that row. Init has to run before
 * SetTutorialStep, because it caches the mask children that the mask layout loop walks by index.
 * setTutorialStep_Equip is a separate path that places the same widgets at hard-coded coordinates
 * for a fixed set of main steps. The next button ties both paths together: it runs and clears the
 * queued click callbacks, then hides the overlay and asks XTutorialManager for the following step,
 * or hides it, or leaves it shown, depending on the flags the last data row set.
 */
using System;
using System.Collections.Generic;
using Client.UI.UICommon;
using Common;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Client;
using Elvizo;
using Random = UnityEngine.Random;
using Client.GameMain;
namespace   Client.UI
{
    public class DlgTutorialMask : DlgBase<DlgTutorialMask,DlgTutorialMaskBehaviour>{

        /// <summary>
        /// Set to true by setTutorialStep_Equip for main steps 124 to 126 and to false for 127 and
        /// 128. Nothing in this class reads it.
        /// </summary>
        public bool equipToNext = false;
        /// <summary>
        /// Last main step passed to SetTutorialStep, and -1 before the first call. The next button
        /// uses it to request the following step. setTutorialStep_Equip does not update it.
        /// </summary>
        public int mainStep = -1;

        /// <summary>
        /// Multicast callback that the next button runs once and then sets to null, so each queued
        /// action fires on one click only.
        /// </summary>
        public System.Action onNextClicked;

        /// <summary>
        /// Copied from the current data row. When true, the next click hides the overlay and
        /// requests stepIndex + 1 instead of only hiding.
        /// </summary>
        public bool tapToNext = false;
        /// <summary>
        /// Used only when tapToNext is false. True keeps the overlay visible after the next click.
        /// </summary>
        private bool clickNotHide = false;
        private int stepIndex;

        /// <summary>
        /// Mask piece transforms in hierarchy order. Entry i is laid out from the i-th
        /// ';'-separated entry of the row's Mask string.
        /// </summary>
        private List<Transform> spriteMaskTrans = new List<Transform>();

        public override string fileName
        {
            get { return "DlgTutorialMask"; }
        }

        public override uint Type
        {
            get { return 0xFFFFFF; }
        }

        public override ECanvasLayer CanvasLayer
        {
            get { return UICommon.ECanvasLayer.eTop;}
        }

        public override void Init()
        {
            // Captures only the children that exist when Init runs. The list size caps how many
            // Mask entries can ever take effect.
            for (int i = 0; i < uiBehaviour.m_Mask.CachedTransform.childCount; i++)
            {
                spriteMaskTrans.Add(uiBehaviour.m_Mask.CachedTransform.GetChild(i));
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Turns every specific effect off whenever OnShow runs. SetTutorialStep only switches
            // effects on, so this is where an effect from an earlier step is cleared.
            HideSpecificEffects();
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            // Routes next-button clicks to OnButtonNextClickHandler, which carries out both the
            // callback and the step-advance logic.
            uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClickHandler);
        }

        public void AddClickAction(System.Action action)
        {
            // Uses +=, so adding the same action twice makes it run twice on the next click.
            onNextClicked += action;
        }    

        /// <summary>
        /// Scans the rows of the given main step linearly and returns the first row whose StepIndex
        /// matches. It returns null when no row matches, and SetTutorialStep treats that as a
        /// missing step.
        /// </summary>
        public DataTutorial GetTutorialData(int mainStep, int stepIndex)
        {
            List<DataTutorial> dataList = DataTutorialManager.Instance.GetDataListByMainStep(mainStep);
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].StepIndex == stepIndex)
                {
                    return dataList[i];
                }
            }
            return null;
        }
        private void HideSpecificEffects()
        {
            // The count is read once before the loop. That holds because the loop only deactivates
            // children and never adds or removes them.
            int count = uiBehaviour.m_SpecificEffects.CachedTransform.childCount;
            for (int i = 0; i < count; i++)
            {
                uiBehaviour.m_SpecificEffects.CachedTransform.GetChild(i).gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Lays out an equipment walkthrough from fixed coordinates instead of data rows. It leaves
        /// this.mainStep, stepIndex, tapToNext and clickNotHide untouched, so a next click here
        /// acts on whatever the last SetTutorialStep left. A main step outside the listed branches
        /// gets only the rotation reset and the save write.
        /// </summary>
        public void setTutorialStep_Equip(int mainStep, int stepIndex )
        {
            SetVisible(true);
            // Clears rotations first, because data-driven steps may have mirrored the tip and head
            // 180 degrees about Y or turned the pointer. The hand is then set to a fixed 90-degree
            // Z rotation.
            uiBehaviour.m_SpriteTip001.CachedTransform.localEulerAngles = Vector3.zero;
            uiBehaviour.m_LabelTip001.CachedTransform.localEulerAngles = Vector3.zero;
            uiBehaviour.m_SpriteHead.CachedTransform.localEulerAngles = Vector3.zero;
            uiBehaviour.m_TutorialHandAnim.CachedTransform.localEulerAngles =  Vector3.forward*90;;
            uiBehaviour.m_SpritePointer.CachedTransform.localEulerAngles = Vector3.zero;
            // Stores the incoming main step in the save data before any branch runs, so it is
            // written even when no branch matches.
            SaveManager.Instance.equipIndexTime = mainStep;
            // This branch needs both arguments to equal 123. Every other branch tests mainStep
            // only and ignores stepIndex.
            if (stepIndex == 123&&mainStep==123)
            {
             
                Debuger.Log(LOGID.Old,"进入装备引导界面");
                uiBehaviour.m_SpritePointer.SetVisible(false);
               
                uiBehaviour.m_BtnNext.SetVisible(false);
                // Positions go through GetAdapted for x and GetAdaptedHeight for y. The sizes set
                // below are used as given.
                int x = GameManager.Instance.GetAdapted(220);
                int y = GameManager.Instance.GetAdaptedHeight(269);
                
                int px = GameManager.Instance.GetAdapted(415);
                int py = GameManager.Instance.GetAdaptedHeight(258);

                uiBehaviour.m_SpriteTip001.SetVisible(true);
                uiBehaviour.m_SpriteHead.SetVisible(true);
                uiBehaviour.m_TutorialHandAnim.SetVisible(true);
                (uiBehaviour.m_SpriteTip001.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                (uiBehaviour.m_SpriteTip001.CachedTransform as RectTransform).sizeDelta = new Vector2(558,216);
                (uiBehaviour.m_SpriteHead.CachedTransform as RectTransform).anchoredPosition = new Vector2(px, py);
                (uiBehaviour.m_SpriteHead.CachedTransform as RectTransform).sizeDelta = new Vector2(258,194);
                // Width over height picks the hand x offset. For example, 2340x1080 gives about
                // 2.17, which is at least 2, so -582 is used. 1920x1080 gives about 1.78, which
                // keeps -515.
                float fScale = (float)Screen.width / (float)Screen.height;
                int hx = GameManager.Instance.GetAdapted(-515);
                if (fScale >= 2f)
                {
                    hx = GameManager.Instance.GetAdapted(-582);
                }

                int hy = GameManager.Instance.GetAdaptedHeight(-299);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);
                uiBehaviour.m_LabelTip001.SetText("恭喜获得了时效性装备,让我们回到主界面穿戴上吧......");
            }
            else if (mainStep == 124)
            {
                Debuger.Log(LOGID.Old,"124");
                // Hides the mask, pointer, tip, head and button but does not set the hand's
                // visibility, so the hand keeps the state the previous step gave it.
                equipToNext = true;
                uiBehaviour.m_BtnNext.SetVisible(false);
                uiBehaviour.m_Mask.SetVisible(false);
                uiBehaviour.m_SpritePointer.SetVisible(false);
                uiBehaviour.m_SpriteTip001.SetVisible(false);
                uiBehaviour.m_SpriteHead.SetVisible(false);

                int hx = GameManager.Instance.GetAdapted(13);
                int hy = GameManager.Instance.GetAdaptedHeight(90);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);

            }
            else if (mainStep == 125)
            {
                // Same layout as 124 except that the next button is shown and the hand moves to
                // another spot.
                equipToNext = true;
                SetVisible(true);
                Debuger.Log(LOGID.Old,"125");
                uiBehaviour.m_BtnNext.SetVisible(true);
                uiBehaviour.m_Mask.SetVisible(false);
                uiBehaviour.m_SpritePointer.SetVisible(false);
                uiBehaviour.m_SpriteTip001.SetVisible(false);
                uiBehaviour.m_SpriteHead.SetVisible(false);

                int hx = GameManager.Instance.GetAdapted(372);
                int hy = GameManager.Instance.GetAdaptedHeight(-12);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);

            }
            else if (mainStep == 126)
            {
                // Like 124: the button is hidden and only the hand is repositioned.
                equipToNext = true;
                SetVisible(true);
                Debuger.Log(LOGID.Old,"126");
                uiBehaviour.m_BtnNext.SetVisible(false);
                uiBehaviour.m_Mask.SetVisible(false);
                uiBehaviour.m_SpritePointer.SetVisible(false);
                uiBehaviour.m_SpriteTip001.SetVisible(false);
                uiBehaviour.m_SpriteHead.SetVisible(false);

                int hx = GameManager.Instance.GetAdapted(447);
                int hy = GameManager.Instance.GetAdaptedHeight(-2);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);
            }
            else if (mainStep == 127)
            {
                // Clears equipToNext and shows the next button, so the player has a button to
                // press again.
                equipToNext = false;
                SetVisible(true);
                Debuger.Log(LOGID.Old,"127");
                uiBehaviour.m_BtnNext.SetVisible(true);
                uiBehaviour.m_Mask.SetVisible(false);
                uiBehaviour.m_SpritePointer.SetVisible(false);
                uiBehaviour.m_SpriteTip001.SetVisible(false);
                uiBehaviour.m_SpriteHead.SetVisible(false);

                int hx = GameManager.Instance.GetAdapted(103);
                int hy = GameManager.Instance.GetAdaptedHeight(-295);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);
            }
            else if (mainStep == 128)
            {
                // Clears equipToNext and places the hand by the same aspect-ratio rule used in the
                // 123 branch.
                equipToNext = false;
                SetVisible(true);
                Debuger.Log(LOGID.Old,"128");
                uiBehaviour.m_BtnNext.SetVisible(false);
                uiBehaviour.m_Mask.SetVisible(false);
                uiBehaviour.m_SpritePointer.SetVisible(false);
                uiBehaviour.m_SpriteTip001.SetVisible(false);
                uiBehaviour.m_SpriteHead.SetVisible(false);

                // Aspect check as above: ratios of 2 or more shift the hand further left.
                float fScale = (float)Screen.width / (float)Screen.height;
                int hx = GameManager.Instance.GetAdapted(-515);
                if (fScale >= 2f)
                {
                    hx = GameManager.Instance.GetAdapted(-582);
                }

                int hy = GameManager.Instance.GetAdaptedHeight(-299);
                (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(hx, hy);

            }
        }

        /// <summary>
        /// Lays out one data-driven step. It stores mainStep and stepIndex before the lookup, so a
        /// later next click advances from these values even if no row was found. The optional
        /// action is queued at the end whether or not the row exists.
        /// </summary>
        public void SetTutorialStep(int mainStep, int stepIndex, Action action = null)
        {
            Debuger.Log(LOGID.Old,"DORLEMEX============================================");
            SetVisible(true);
            this.mainStep = mainStep;
            this.stepIndex = stepIndex;
            Logger.Log("here step " + mainStep+"  "+ stepIndex);
            DataTutorial currentData = GetTutorialData(mainStep, stepIndex);
            // When the row is missing, the widgets keep the previous step's layout, and the
            // overlay is still made visible by the call above.
            if (currentData != null)
            {
                // Main step 2, index 2 does no widget layout. It grants a fixed character, reports
                // it to the server, shows a new-item notification, marks tutorial 2 as completed
                // and hides the overlay right away.
                if (mainStep == 2 && stepIndex == 2)
                {
                  
                    // Stays disabled until one of the two notification callbacks runs. Each
                    // callback re-enables it and refreshes the world map tutorial if that panel is
                    // loaded.
                    PlatformCoin.interactable=false;
                    ItemData old = new ItemData();
                    old.ItemId = 11005;
                    old.ItemNum = 1;
                    SaveManager.Instance.TutorialAddedCharacter = (int)old.ItemId;
                    GameNetManager.Instance.SendAddCharacter((int)old.ItemId);
                    NotifyController.Instance.NotifyNewItem(old, () => {
                        GameManager.Instance.ToggleUMengOnceEvent("newIn_newCha_confirm", true);
                        PlatformCoin.interactable=true;
                        if (ALLETOR.GuiManager.GuiPanelManager.Instance.IsLoadedPanel("WorldMapPanel"))
                        {
                            (ALLETOR.GuiManager.GuiPanelManager.Instance.GetLoadedPanelWithId("WorldMapPanel").panel as WorldMapPanel).RefreshTutorial();
                        }
                    }, ()=> {
                        GameManager.Instance.ToggleUMengOnceEvent("newIn_newCha_check", true);
                        PlatformCoin.interactable=true;
                        if (ALLETOR.GuiManager.GuiPanelManager.Instance.IsLoadedPanel("WorldMapPanel"))
                        {
                            (ALLETOR.GuiManager.GuiPanelManager.Instance.GetLoadedPanelWithId("WorldMapPanel").panel as WorldMapPanel).RefreshTutorial();
                        }
                    });
                           
                    // Analytics parameters for the grant. "from" is sent as the literal "2", and
                    // the owned-character count is read at this moment.
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param["CharacterId"] = 11005.ToString();
                    param["from"] = "2";
                    param["CharacterCount"] = SaveManager.Instance.OwnedCharactersCount.ToString();
                    GameManager.Instance.ToggleUMengEvent("cha_getNew", param, false);
                    GameManager.Instance.ToggleUMengOnceEvent("newIn_newChaPop", true);
                    SaveManager.Instance.RegisterTutorialCompleted(2, true);
                    SetVisible(false);
                }
                else
                {
                    // An empty Mask hides both the mask and the next button, so the button gives
                    // no way to leave that step.
                    if (string.IsNullOrEmpty(currentData.Mask))
                    {
                        uiBehaviour.m_BtnNext.SetVisible(false);
                        uiBehaviour.m_Mask.SetVisible(false);
                    }
                    else
                    {
                        uiBehaviour.m_BtnNext.SetVisible(true);
                        uiBehaviour.m_Mask.SetVisible(true);
                        int x = 0;
                        int y = 0;
                        int width = 0;
                        int height = 0;
                        // The format is "x,y,w,h" entries joined by ';'. For example,
                        // "100,50,200,80" puts piece 0 at adapted (100, 50) with a local scale of
                        // 200 by 80. Entries beyond the cached piece count are ignored, and pieces
                        // without an entry are deactivated.
                        string[] data = currentData.Mask.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < spriteMaskTrans.Count; i++)
                        {
                            if (i < data.Length)
                            {
                                string[] subData = data[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (subData.Length == 4)
                                {
                                    // int.Parse throws FormatException on a non-numeric field,
                                    // which stops the rest of the layout for this step.
                                    x = GameManager.Instance.GetAdapted(int.Parse(subData[0]));
                                    y = GameManager.Instance.GetAdaptedHeight(int.Parse(subData[1]));
                                    // Width and height go into localScale unadapted, not into
                                    // sizeDelta, so they scale the piece's own unit size.
                                    width = int.Parse(subData[2]);
                                    height = int.Parse(subData[3]);

                                    spriteMaskTrans[i].gameObject.SetActive(true);
                                    spriteMaskTrans[i].localPosition = new Vector3(x, y, 0);
                                    spriteMaskTrans[i].localScale = new Vector3(width, height, 0);
                                }
                                else if (subData.Length == 1 && currentData.Mask.Equals("0"))
                                {
                                    spriteMaskTrans[i].gameObject.SetActive(true);
                                    spriteMaskTrans[i].localPosition = Vector3.zero;
                                    spriteMaskTrans[i].localScale = Vector3.zero;
                                }
                                else
                                {
                                    // An entry with a field count other than 4 deactivates its
                                    // piece instead of failing.
                                    spriteMaskTrans[i].gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                spriteMaskTrans[i].gameObject.SetActive(false);
                            }
                        }
                    }

                    // Both flags are copied on every non-special step, so a step always replaces
                    // the previous step's click behaviour.
                    tapToNext = currentData.TapToNext;
                    clickNotHide = currentData.ClickNotHide;
                    if (currentData.SpecificEffect)
                    {
                        // The child name comes from mainStep * 100 + stepIndex. For example, main
                        // step 3, index 5 looks for "SpecificEffect305". Names stay distinct only
                        // while stepIndex is below 100. A missing child is silently skipped.
                        Transform effectTrans = uiBehaviour.m_SpecificEffects.CachedTransform.Find("SpecificEffect" + (mainStep * 100 + stepIndex));
                        if (null != effectTrans)
                        {
                            effectTrans.gameObject.SetActive(true);
                        }
                    }
                    if (!string.IsNullOrEmpty(currentData.TapContinue))
                    {
                        // The format is "x,y" in design coordinates. Any other field count hides
                        // the continue marker.
                        string[] posInfo = currentData.TapContinue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (posInfo.Length == 2)
                        {
                            int x = GameManager.Instance.GetAdapted(int.Parse(posInfo[0]));
                            int y = GameManager.Instance.GetAdaptedHeight(int.Parse(posInfo[1]));
                            (uiBehaviour.m_SpriteContinue.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                            uiBehaviour.m_SpriteContinue.SetVisible(true);
                        }
                        else
                        {
                            uiBehaviour.m_SpriteContinue.SetVisible(false);
                        }
                    }
                    else
                    {
                        uiBehaviour.m_SpriteContinue.SetVisible(false);
                    }
                    if (currentData.ShowHand)
                    {
                        uiBehaviour.m_TutorialHandAnim.SetVisible(true);
                        // HandPos is "x,y" or "x,y,angle". With three fields the hand is rotated
                        // about Z by that many degrees, for example "300,-120,45"; otherwise the
                        // rotation is reset. With any other count the hand is shown wherever it
                        // last was.
                        string[] posInfo = currentData.HandPos.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (posInfo.Length == 2 || posInfo.Length == 3)
                        {
                            int x = GameManager.Instance.GetAdapted(int.Parse(posInfo[0]));
                            int y = GameManager.Instance.GetAdaptedHeight(int.Parse(posInfo[1]));
                            (uiBehaviour.m_TutorialHandAnim.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                            if (posInfo.Length == 3)
                            {
                                int eulerZ = int.Parse(posInfo[2]);
                                uiBehaviour.m_TutorialHandAnim.CachedTransform.localEulerAngles = Vector3.forward * eulerZ;
                            }
                            else
                            {
                                uiBehaviour.m_TutorialHandAnim.CachedTransform.localEulerAngles = Vector3.zero;
                            }
                        }
                    }
                    else
                    {
                        uiBehaviour.m_TutorialHandAnim.SetVisible(false);
                    }
                    if (!string.IsNullOrEmpty(currentData.HeadPos))
                    {
                        // HeadPos is "dir;x,y,w,h". A dir of 0 gives the default facing and any
                        // other integer mirrors the head about Y. Non-numeric dir counts as 0.
                        string[] headInfo = currentData.HeadPos.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (headInfo.Length == 2)
                        {
                            int headDir;
                            if (int.TryParse(headInfo[0], out headDir))
                            {
                                if (headDir == 0)
                                {
                                    uiBehaviour.m_SpriteHead.CachedTransform.localEulerAngles = Vector3.zero;
                                }
                                else
                                {
                                    uiBehaviour.m_SpriteHead.CachedTransform.localEulerAngles = Vector3.up * 180;
                                }
                            }
                            else
                            {
                                uiBehaviour.m_SpriteHead.CachedTransform.localEulerAngles = Vector3.zero;
                            }
                            string[] posInfo = headInfo[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // If the position part does not have exactly 4 fields, the head's
                            // facing is still set but its visibility and position keep their
                            // previous values.
                            if(posInfo.Length == 4)
                            {
                                int x = GameManager.Instance.GetAdapted(int.Parse(posInfo[0]));
                                int y = GameManager.Instance.GetAdaptedHeight(int.Parse(posInfo[1]));
                                int width = int.Parse(posInfo[2]);
                                int height = int.Parse(posInfo[3]);
                                (uiBehaviour.m_SpriteHead.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                                (uiBehaviour.m_SpriteHead.CachedTransform as RectTransform).sizeDelta = new Vector2(width, height);
                                uiBehaviour.m_SpriteHead.SetVisible(true);
                            }
                        }
                        else
                        {
                            uiBehaviour.m_SpriteHead.SetVisible(false);
                        }
                    }
                    else
                    {
                        uiBehaviour.m_SpriteHead.SetVisible(false);
                    }

                    if(!string.IsNullOrEmpty(currentData.PointerInfo))
                    {
                        // Same format as HandPos: "x,y" or "x,y,angle". Any other field count
                        // hides the pointer.
                        string[] pointerInfo = currentData.PointerInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (pointerInfo.Length == 2 || pointerInfo.Length == 3)
                        {
                            int x = GameManager.Instance.GetAdapted(int.Parse(pointerInfo[0]));
                            int y = GameManager.Instance.GetAdaptedHeight(int.Parse(pointerInfo[1]));
                            (uiBehaviour.m_SpritePointer.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                            if (pointerInfo.Length == 3)
                            {
                                int eulerZ = int.Parse(pointerInfo[2]);
                                uiBehaviour.m_SpritePointer.CachedTransform.localEulerAngles = Vector3.forward * eulerZ;
                            }
                            else
                            {
                                uiBehaviour.m_SpritePointer.CachedTransform.localEulerAngles = Vector3.zero;
                            }
                            uiBehaviour.m_SpritePointer.SetVisible(true);
                        }
                        else
                        {
                            uiBehaviour.m_SpritePointer.SetVisible(false);
                        }
                    }
                    else
                    {
                        uiBehaviour.m_SpritePointer.SetVisible(false);
                    }

                    if (string.IsNullOrEmpty(currentData.Tips))
                    {
                        uiBehaviour.m_SpriteTip001.SetVisible(false);
                    }
                    else
                    {
                        // Tips is "dir;key,x,y,w,h". For example, "1;someKey,-200,150,500,180"
                        // mirrors the bubble and label, resolves the key through GetUniformString,
                        // and places a 500 by 180 bubble at adapted (-200, 150). If the string
                        // does not split into exactly two parts, the tip's visibility stays as it
                        // was.
                        string[] subData = currentData.Tips.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (subData.Length == 2)
                        {
                            int tipDir;
                            if (int.TryParse(subData[0], out tipDir))
                            {
                                if (tipDir == 0)
                                {
                                    uiBehaviour.m_SpriteTip001.CachedTransform.localEulerAngles = Vector3.zero;
                                    // The label is flipped together with the bubble, so that its
                                    // text stays readable inside the mirrored bubble.
                                    uiBehaviour.m_LabelTip001.CachedTransform.localEulerAngles = Vector3.zero;
                                }
                                else
                                {
                                    uiBehaviour.m_SpriteTip001.CachedTransform.localEulerAngles = Vector3.up * 180;
                                    uiBehaviour.m_LabelTip001.CachedTransform.localEulerAngles = Vector3.up * 180;
                                }
                            }
                            else
                            {
                                uiBehaviour.m_SpriteTip001.CachedTransform.localEulerAngles = Vector3.zero;
                                uiBehaviour.m_LabelTip001.CachedTransform.localEulerAngles = Vector3.zero;
                            }
                            string[] posInfo = subData[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if(posInfo.Length == 5)
                            {
                                string tip = GameManager.Instance.GetUniformString(posInfo[0]);
                                uiBehaviour.m_LabelTip001.SetText(tip);
                                int x = GameManager.Instance.GetAdapted(int.Parse(posInfo[1]));
                                int y = GameManager.Instance.GetAdaptedHeight(int.Parse(posInfo[2]));
                                int width = int.Parse(posInfo[3]);
                                int height = int.Parse(posInfo[4]);
                                (uiBehaviour.m_SpriteTip001.CachedTransform as RectTransform).anchoredPosition = new Vector2(x, y);
                                (uiBehaviour.m_SpriteTip001.CachedTransform as RectTransform).sizeDelta = new Vector2(width, height);
                                uiBehaviour.m_SpriteTip001.SetVisible(true);

                            }
                            else
                            {
                                // Unlike the head, a wrong field count here hides the tip
                                // explicitly.
                                uiBehaviour.m_SpriteTip001.SetVisible(false);
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.LogError("There is no this step ");
            }
            // The action is queued even when the row was missing or when the special main step 2
            // path has already hidden the overlay.
            if (action != null)
            {
                AddClickAction(action);
            }
        }

        /// <summary>
        /// Queued callbacks run before any hiding or advancing. The delegate is then set to null,
        /// so actions added earlier do not fire on a later click.
        /// </summary>
        bool OnButtonNextClickHandler(IXUIObject obj)
        {
            if (onNextClicked != null)
            {
                onNextClicked();
                onNextClicked = null;
            }
            if (tapToNext)
            {
                // Cleared before the next step is requested, so a value set by any SetTutorialStep
                // call made during that request is not overwritten.
                tapToNext = false;
                SetVisible(false);
                // Always advances within the same main step. For example, main step 3, index 4
                // requests (3, 5), and it is up to XTutorialManager whether that step exists.
                XTutorialManager.Instance.ProcessTutorialStep(mainStep, stepIndex + 1);
            }
            else if (!clickNotHide)
            {
                // Reached only when tapToNext is false. With clickNotHide set, the overlay stays
                // up and the click only runs the callbacks.
                SetVisible(false);
            }

            return true;
        }

    }
}
