/*
 * Shows a newly obtained character: Show looks up the character for an item, records it as owned,
 * spawns its model under the 3DCamera child and fills name and quality, keeping the confirm and
 * check callbacks for the buttons. Confirm plays the Close animation and, half a second later,
 * hides the dialog and runs the confirm callback; Check runs its callback and switches to the
 * character list; Share hides all three buttons while DlgShare runs, and OnShareEnd restores them.
 * Show relies on the animator, model parent and quality widgets that Init caches.
 */
using UnityEngine;
using Client.UI.UICommon;
using Client.GameMain;
using UnityEngine.UI;
using Game;
using Common;
using Elvizo;
using Client.Resource;
using System;
using Assets.Plugins.JSDataSDK;


namespace Client.UI
{
    public class DlgNewCharacter : DlgBase<DlgNewCharacter, DlgNewCharacterBehaviour>
    {
        public override string fileName
        {
            get { return "DlgNewCharacter"; }
        }
        
        private Animator m_BodyAnimator;

        private GameObject m_CharacterModel = null;
        private Transform m_ModelParent;
        private Image m_QualityImage;
        private Text m_QualityText;

        /// <summary>
        /// Callbacks kept from the last Show and run by the confirm and check buttons; null means
        /// nothing extra runs.
        /// </summary>
        private Action m_Confirm;
        private Action m_Check;

        /// <summary>
        /// Role id of the last shown item, read by OnShareEnd.
        /// </summary>
        private int m_nRoleId;
        private Game.DataItem m_ItemData;

        public override void Init()
        {
            m_BodyAnimator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
            m_ModelParent = uiBehaviour.transform.Find("3DCamera");
            m_QualityImage = uiBehaviour.transform.Find("Body/CharacterImage/Quality").GetComponent<Image>();
            m_QualityText = uiBehaviour.transform.Find("Body/CharacterImage/Quality/QualityText").GetComponent<Text>();

            // When shareOpen is 1 the share button is hidden except for one specific channel ID;
            // any other value shows it.
            if (JSData.shareOpen == 1)
            {
                uiBehaviour.m_ShareButton.SetVisible(false);

                if (msyandroidCallback.channelID == "gamegsappch009")
                {
                    uiBehaviour.m_ShareButton.SetVisible(true);
                }
            }
            else
            {
                uiBehaviour.m_ShareButton.SetVisible(true);
            }

        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ConfirmButon.RegisterClickEventHandler(
                delegate(IXUIObject sender)
                {
                    AudioManager.singleton.PlayNetural();

                    // Hiding and the confirm callback wait 0.5 seconds, giving the Close animation
                    // time to play.
                    this.m_BodyAnimator.Play("Close");
                    TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, delegate()
                    {
                        this.SetVisible(false);
                        if (null != m_Confirm)
                        {
                            m_Confirm.Invoke();
                        }
                    });
                    return true;
                }
            );

            uiBehaviour.m_CheckButton.RegisterClickEventHandler(
                delegate(IXUIObject sender)
                {
                    AudioManager.singleton.PlayNetural();

                    if (null != m_Check)
                    {
                        m_Check.Invoke();
                    }
                    // Check ends in the character list with its back button enabled; the confirm
                    // callback is not run on this path.
                    DlgNewCharacter.singleton.SetVisible(false);
                    DlgCharacters.singleton.SetVisible(true);
                    DlgCharacters.singleton.EnableBack();
                    return true;
                }
            );

            uiBehaviour.m_ShareButton.RegisterClickEventHandler(
                delegate(IXUIObject sender)
                {
                    // The buttons are hidden during sharing and brought back by OnShareEnd, which
                    // DlgShare receives as its callback.
                    uiBehaviour.m_CheckButton.SetVisible(false);
                    uiBehaviour.m_ShareButton.SetVisible(false);
                    uiBehaviour.m_ConfirmButon.SetVisible(false);
                    AudioManager.singleton.PlayNetural();

                    DlgShare.singleton.Show(SharedGameFunction.newCharacter, OnShareEnd, m_ItemData);
                    return true;
                }
            );
        }

        public void Show(Game.DataItem iData, Action confirm = null, Action check = null)
        {
            // Set before the lookup, so it changes even when the item has no character data.
            m_nRoleId = iData.ItemId;

            DataCharacter item = DataCharacterManager.Instance.GetDataByRoleId(iData.ItemId);
            // Items without character data hide the dialog, and nothing is recorded as owned.
            if (null == item)
            {
                SetVisible(false);
                return;
            }

            // 添加至拥有列表
            SaveManager.Instance.AddOwnedCharacter((CharacterId)item.CharacterId);

            this.SetVisible(true);

            // Destroys the model from a previous Show so only one stays under the model parent.
            if (this.m_CharacterModel != null)
            {
                GameObject.Destroy(this.m_CharacterModel);
                this.m_CharacterModel = null;
            }

            this.uiBehaviour.m_NameText.SetText(GameManager.singleton.GetUniformString(iData.Name));

            this.m_CharacterModel = PublicMethods.singleton.ShowCharacter(m_ModelParent, 1f,null,false,(CharacterId)item.CharacterId);

            PublicMethods.singleton.ShowQuality(item.Quality, m_QualityImage, m_QualityText);

            this.m_Confirm = confirm;
            this.m_Check = check;
            this.m_ItemData = iData;

            // The check button appears only once tutorial step 2 is complete.
            if (!SaveManager.Instance.IsTutorialCompleted(2))
            {
                this.uiBehaviour.m_CheckButton.SetVisible(false);
            }
            else
            {
                this.uiBehaviour.m_CheckButton.SetVisible(true);
            }
            PostRenderEffect.pelvivelEffect.Refresh();
        }

        private void OnShareEnd()
        {
            // Unlike Show, this also keeps the check button hidden for role 11005; the share and
            // confirm buttons always come back, whatever Init decided for share.
            if (SaveManager.Instance.IsTutorialCompleted(2) && (this.m_nRoleId != 11005))
            {
                this.uiBehaviour.m_CheckButton.SetVisible(true);
            }
            uiBehaviour.m_ShareButton.SetVisible(true);
            uiBehaviour.m_ConfirmButon.SetVisible(true);
        }

    }
}
