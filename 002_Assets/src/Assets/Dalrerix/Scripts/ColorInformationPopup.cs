/*
 * Shows why a character color is locked and how it can be unlocked. OnOpened reads the character
 * id, the color and its unlock requirement from the message dictionary, using keys defined on
 * CharacterSelectionPanelController. It shows the color in colorImage and builds an uppercased
 * title and description. In debug builds, an optional delegate from the same dictionary is wired
 * to the debug button, which passes the character and color to it and closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using ALLETOR;

public class ColorInformationPopup : ElvizoPanel
{
    public Text titleText;
    public Image colorImage;
    public Text descriptionText;
    public Button okButton;
	[Tooltip ("FOR DEBUG PURPOSE ONLY" )]
	public Button debugUnlockButton;

    private CharacterId characterId;
    private ColorDatabase.ColorUnlockedBy unlockedBy;

    /// <summary>
    /// Debug unlock callback taken from the open messages; OnOpened resets it to null before each
    /// lookup.
    /// </summary>
    Action<CharacterId, Color> On_DEBUG_UNLOCK_COLOR = (a, b) => { };

    protected override void Awake()
    {
		base.Awake();
		debugUnlockButton.gameObject.SetActive( DebugMode.IsDebug );
    }

    protected override internal void OnOpened(Dictionary<System.Object, System.Object> messages = null)
    {
        base.OnOpened(messages);
		debugUnlockButton.onClick.RemoveAllListeners();
        this.On_DEBUG_UNLOCK_COLOR = null;
        if (messages != null)
        {
            // The character, color and requirement entries are read with the indexer, so a
            // non-null dictionary must contain all three.
            characterId = (CharacterId) messages[CharacterSelectionPanelController.POPUP_CHARACTER];

            // The raw enum name is used in the title and description, not a localized name.
            string nameOfCharacter = characterId.ToString();
            
            titleText.text = (nameOfCharacter + " COLOR LOCKED.").ToUpper();
            
            this.descriptionText.text = "THIS " + nameOfCharacter + " COLOR IS LOCKED.\n";
            Color c = (Color)messages[CharacterSelectionPanelController.POPUP_COLOR];
            colorImage.color = c;
            unlockedBy = (ColorDatabase.ColorUnlockedBy)messages[CharacterSelectionPanelController.POPUP_UNLOCK_REQUIREMENT];

            // colorizeWord is the name of the unlock type itself, so the Achievement case
            // highlights the word Achievement.
            string colorizeWord = unlockedBy.unlock.ToString();
            switch(unlockedBy.unlock)
            {
                case UnlockType.UnlockedByDefault:
                    {
                        this.descriptionText.text += RichTextUtils.ColorizeString("IF YOU SEE THIS HIDE UNDER A TABLE AND CALL THE POLICE!", Color.red);
                    }break;

                case UnlockType.Achievement:
                    {
                        this.descriptionText.text += "YOU CAN GET IT BY UNLOCKING " + RichTextUtils.ColorizeString(colorizeWord, Color.yellow) + " ACHIEVEMENT!";
                    }break;
                case UnlockType.Coin:
                    {
                        this.descriptionText.text += RichTextUtils.ColorizeString("IF YOU SEE THIS HIDE UNDER A TABLE AND CALL THE POLICE!", Color.red);
                    }break;
                    
                case UnlockType.Diamond:
                    {
                        this.descriptionText.text += RichTextUtils.ColorizeString("IF YOU SEE THIS HIDE UNDER A TABLE AND CALL THE POLICE!", Color.red);
                    }break;
                case UnlockType.Box:
                    {
                        this.descriptionText.text += "YOU CAN GET IT IN A " + RichTextUtils.ColorizeString("BOX!", Color.yellow);
                    }break;
                case UnlockType.VideoAd:
                    {
                        this.descriptionText.text += "YOU CAN GET IT BY " + RichTextUtils.ColorizeString("WATCHING VIDEO AD!", Color.yellow);
                    }break;

            }
            this.descriptionText.text = this.descriptionText.text.ToUpper();

            System.Object cb;
            // The debug delegate is optional; without it the debug button has no listener, because
            // OnOpened cleared them all above.
            messages.TryGetValue(CharacterSelectionPanelController.POPUP_DEBUG_UNLOCK_COLOR_DELEGATE, out cb);

            if (cb is Action<CharacterId, Color>)
            {
                this.On_DEBUG_UNLOCK_COLOR = cb as Action<CharacterId, Color>;
				debugUnlockButton.onClick.AddListener(delegate()
				{
                    // c is the local value read from POPUP_COLOR, captured by this delegate.
                    On_DEBUG_UNLOCK_COLOR(characterId, c);
					this.Close();
				});
            }
            cb = null;
        }
    }
}
