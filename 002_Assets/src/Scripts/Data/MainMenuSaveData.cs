/*
 * Keeps main-menu state: voice maker settings, selected and owned music, owned hats, hands and
 * characters, and gift bag timing. As in the other sections, each public field is serialized and
 * wrapped by a property that fills it on first access, and several of those properties seed
 * starting items instead of leaving the list empty.
 */
using System.Collections.Generic;
using FullSerializer;

[fsObject("1")]
public class MainMenuSaveData : GameSaveData
{
    public VoiceMakerSave voiceMakerSettingsSave;

    public VoiceMakerSave VoiceMakerSettingsSave
    {
        get
        {
            if (voiceMakerSettingsSave == null)
            {
                voiceMakerSettingsSave = new VoiceMakerSave();
            }
            // Also covers a loaded object whose list came back null, which the constructor alone
            // does not handle.
            if (voiceMakerSettingsSave.existsVoiceType == null)
            {
                voiceMakerSettingsSave.existsVoiceType = new List<VoiceType>();
            }
            return voiceMakerSettingsSave;
        }
    }

    public SelectedMusicSave selectedMusic;
    public List<MusicSave> ownedMusicList;

    public SelectedMusicSave SelectedMusic
    {
        get
        {
            if (selectedMusic == null)
            {
                selectedMusic = new SelectedMusicSave();
            }
            return selectedMusic;
        }
    }

    public List<MusicSave> OwnedMusicList
    {
        get
        {
            if (ownedMusicList == null)
            {
                ownedMusicList = new List<MusicSave>();
            }
            return ownedMusicList;
        }
    }

    public bool newMusicAvailable;

    public List<Hat> ownedHats;
    public List<Hat> OwnedHats
    {
        get
        {
            if (ownedHats == null)
            {
                ownedHats = new List<Hat>();
                // A newly created list starts with the None hat, so the empty hat choice is owned
                // from the start.
                ownedHats.Add(new Hat(HatId.None));
            }
            return ownedHats;
        }
    }

    public List<Hand> ownedHands;
    public List<Hand> OwnedHands
    {
        get
        {
            if (ownedHands == null)
            {
                ownedHands = new List<Hand>();
                // Likewise seeds the None hand.
                ownedHands.Add(new Hand(HandId.None));
            }
            return ownedHands;
        }
    }

    public List<CharacterSave> ownedCharacters;
    public List<CharacterSave> OwnedCharacters
    {
        get
        {
            if (ownedCharacters == null)
            {
                ownedCharacters = new List<CharacterSave>();
                // A newly created list starts with Blob, matching PlayerSave's default selected
                // character.
                ownedCharacters.Add(new CharacterSave(CharacterId.Blob));
            }
            return ownedCharacters;
        }
    }

    public GiftBagSave giftBagSave;
    public GiftBagSave GiftBagSave
    {
        get
        {
            if (giftBagSave == null)
            {
                giftBagSave = new GiftBagSave();
            }
            return giftBagSave;
        }
    }

    public static MainMenuSaveData CreateEmpty()
    {
        return new MainMenuSaveData();
    }
}
