/*
 * Shows a popup that explains how a locked character can be unlocked, and passes a purchase back
 * to whoever opened it. OnOpened reads the character id, its unlock requirement and an optional
 * purchase callback from the message dictionary. It then fills the localized title and description
 * and picks which buttons to show from the unlock type. The yes button and, in debug builds, the
 * debug unlock button both pass the stored characterId to that callback and then close the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using ALLETOR;

public class CharacterInformationPopup : ElvizoPanel
{
    public Text titleText;
    public Text descriptionText;
    public Button yesButton;
    public Button noButton;
    public Button okButton;
	[Tooltip ("FOR DEBUG PURPOSE ONLY" )]
	public Button debugUnlockButton;

    private CharacterId characterId;
    /// <summary>
    /// Purchase callback supplied by the opener; OnOpened sets it to null before each lookup, so a
    /// callback from an earlier opening is not kept.
    /// </summary>
    Action<CharacterId> OnCharacterBuying = (a) => { };

	protected override void Awake()
	{
		base.Awake();
		// The debug unlock button is only visible while DebugMode.IsDebug is true.
		debugUnlockButton.gameObject.SetActive( DebugMode.IsDebug );
	}

    protected override internal void OnOpened(Dictionary<System.Object, System.Object> messages = null)
    {
        base.OnOpened(messages);
		debugUnlockButton.onClick.RemoveAllListeners();
        this.OnCharacterBuying = null;
        if (messages != null)
        {
            System.Object cb;
            // The callback is optional: TryGetValue leaves cb null when the key is absent, the is
            // check then fails, and no listeners are rewired.
            messages.TryGetValue(UnlockedByButton.CALLBACK, out cb);
            
            if (cb is Action<CharacterId>)
            {
                this.OnCharacterBuying = cb as Action<CharacterId>;
                yesButton.onClick.RemoveAllListeners();
				debugUnlockButton.onClick.RemoveAllListeners();
                // The delegates read the characterId field when clicked, not now, so the id
                // assigned further down is the one passed.
                yesButton.onClick.AddListener(delegate ()
                {
                    OnCharacterBuying(characterId);
                    this.Close();
                });
				debugUnlockButton.onClick.AddListener(delegate()
				{
					OnCharacterBuying(characterId);
					this.Close();
				});
            }
            
            cb = null;

            // This entry and CHARACTER_ID are read with the indexer, so a non-null message
            // dictionary must contain both or a KeyNotFoundException is thrown.
            PrefabDatabase.BallUnlokcedBy unlockReq = (PrefabDatabase.BallUnlokcedBy)messages[UnlockedByButton.BALL_UNLOKCED_BY];
            
            characterId = (CharacterId) messages[UnlockedByButton.CHARACTER_ID];
            // The name key is Character.Name. followed by the enum member's name, and the
            // formatted title is uppercased.
            this.titleText.text = string.Format(LanguageManager.Instance.GetTextValue("Popup.InformationPopup.Locked"),
                LanguageManager.Instance.GetTextValue("Character.Name." + characterId.ToString())
                ).ToUpper();

            this.descriptionText.text = string.Format(
                LanguageManager.Instance.GetTextValue("Popup.CharacterInformationPopup.YouCantUseThisCharacter"),
                LanguageManager.Instance.GetTextValue("Character.Name." + characterId.ToString())
                ).ToUpper();

            this.descriptionText.text += "\n";
            
            string colorizedAmount = string.Empty;

            // Only Coin and Diamond offer a purchase by showing yes and hiding ok; every other
            // listed type shows only ok. An unlock type not listed here adds no text and leaves
            // the buttons as they were.
            switch (unlockReq.type)
            {
                case UnlockType.UnlockedByDefault:
                    this.descriptionText.text += RichTextUtils.ColorizeString("IF YOU SEE THIS HIDE UNDER A TABLE AND CALL THE POLICE!",
                    Color.red);
                    ShowButtons(false, false, true);
                    break;

                case UnlockType.Achievement:
                    // For achievements, the string form of the achi value is the highlighted text
                    // inserted into the localized format.
                    colorizedAmount = unlockReq.achi.ToString();
                    this.descriptionText.text += string.Format(
                        LanguageManager.Instance.GetTextValue("Popup.InformationPopup.YouCanGetItByAchievement"),
                        RichTextUtils.ColorizeString(colorizedAmount, Color.yellow)
                    ).ToUpper();
                    ShowButtons(false, false, true);
                    break;
                case UnlockType.Coin:
                    colorizedAmount = unlockReq.coinValue.ToString();
                    this.descriptionText.text += "YOU CAN GET IT FOR " + RichTextUtils.ColorizeString(colorizedAmount + " COIN!", Color.yellow);
                    this.descriptionText.text += "\n\nDO YOU WANT TO BUY IT?";
                    ShowButtons(true, true, false);
                    break;
                case UnlockType.Diamond:
                    colorizedAmount = unlockReq.diamondValue.ToString();
                    this.descriptionText.text += "YOU CAN GET IT FOR " + RichTextUtils.ColorizeString(colorizedAmount + " DIAMOND!", Color.yellow);
                    this.descriptionText.text += "\n\nDO YOU WANT TO BUY IT?";
                    ShowButtons(true, true, false);
                    break;
                case UnlockType.Box:
                    this.descriptionText.text += LanguageManager.Instance.GetTextValue("Popup.InformationPopup.YouCanGetItFromBox").ToUpper();
                    ShowButtons(false, false, true);
                    break;
                case UnlockType.VideoAd:
                    this.descriptionText.text += LanguageManager.Instance.GetTextValue("Popup.InformationPopup.YouCanGetItByVideo").ToUpper();
                    ShowButtons(false, false, true);
                    break;

            }
            // The whole description, including the text appended by the cases above, is uppercased
            // once more.
            this.descriptionText.text = this.descriptionText.text.ToUpper();
        }
    }

    private void ShowButtons(bool yes, bool no, bool ok)
    {
        yesButton.gameObject.SetActive(yes);
        okButton.gameObject.SetActive(ok);
    }

    /// <summary>
    /// The player has just decided to buy the character
    /// </summary>
    private void OnClicked_YesButton()
    {

        this.OnCharacterBuying(characterId);        
        Close();
    }
	/// <summary>
	/// Follows the same path as the yes button: passes characterId to the purchase callback, then
	/// closes.
	/// </summary>
	private void OnClicked_DebugUnlockButton()
	{
		this.OnCharacterBuying(characterId);        
		Close();
	}
}
