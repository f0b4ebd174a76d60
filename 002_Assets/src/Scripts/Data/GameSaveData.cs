/*
 * Defines the base type for every save section and the nested record types those sections hold,
 * which FullSerializer writes to and reads from JSON. Each section subclass keeps these records in
 * public fields, and the record constructors supply the values a brand-new save starts with.
 * Several records pin short JSON keys with fsProperty, so the key strings, not the field names,
 * decide whether existing save files still fill those fields. The value-type records
 * PositionForSave and LevelId serve as set members and dictionary keys and rely on default struct
 * equality over their fields.
 */
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// Base of the save sections; fsObject marks the type for FullSerializer with version string "1".
/// </summary>
[fsObject("1")]
public class GameSaveData
{
    /// <summary>
    /// Suffix added to a section's file name to form its backup path, so InGameSaveData is backed
    /// up as InGameSaveData_backup.
    /// </summary>
    public const string backupName = "_backup";

    /// <summary>
    /// Returns a bare base instance with no section data; each section type has its own
    /// CreateEmpty.
    /// </summary>
    public static GameSaveData GetCreateEmpty()
    {
        return new GameSaveData();
    }

    [fsObject]
    public class SettingsSave
    {
        public float masterVolume;
        public float musicVolume;
        public float soundVolume;

        public string language;
        public bool tapIndicator;
        public bool IsShowReplayKit;

        public QualityPreset qualityPreset;

        /// <summary>
        /// A new save starts with all three volumes at 1, the tap indicator on, an empty language
        /// string, Low quality and the replay kit option off.
        /// </summary>
        public SettingsSave()
        {
            masterVolume = 1f;
            musicVolume = 1f;
            soundVolume = 1f;
            tapIndicator = true;
            language = string.Empty;
            qualityPreset = QualityPreset.Low;
            IsShowReplayKit = false;
        }
    }

    [fsObject]
    public class SelectedMusicSave
    {
        public MusicType music;

        /// <summary>
        /// A new save selects Laboratory001 as its music.
        /// </summary>
        public SelectedMusicSave()
        {
            music = MusicType.Laboratory001;
        }
    }

    [fsObject]
    public class MusicSave
    {
        public MusicType type;

        public MusicSave(MusicType musicType)
        {
            type = musicType;
        }
    }

    [fsObject]
    public class Hat
    {
        public HatId hatId;
        /// <summary>
        /// Starts true for each hat created.
        /// </summary>
        public bool isNew = true;
        public Hat(HatId hatId)
        {
            this.hatId = hatId;
        }
    }

    [fsObject]
    public class Hand
    {
        public HandId handId;
        public bool isNew = true;
        public Hand(HandId handId)
        {
            this.handId = handId;
        }
    }

    [fsObject]
    public class CharacterSave
    {
        public CharacterId character;
        public Hat hatAccesory;
        public Hand handAccesory;
        public bool isNew = true;
        /// <summary>
        /// Gives the character accessory slots holding HatId.None and HandId.None objects rather
        /// than null.
        /// </summary>
        public CharacterSave(CharacterId characterId)
        {
            character = characterId;
            isNew = true;
            hatAccesory = new Hat(HatId.None);
            handAccesory = new Hand(HandId.None);
        }


        /// <summary>
        /// Runs the one-argument constructor first, so isNew is set, then replaces both accessories
        /// with the given ones; passing null leaves a slot null instead of a None accessory.
        /// </summary>
        public CharacterSave(CharacterId characterId, Hat hat, Hand hand) : this(characterId)
        {
            hatAccesory = hat;
            handAccesory = hand;
        }
    }

    [fsObject]
    public class PlayerSave
    {
        public int coins;
        public bool tutorialCompleted;
        public CharacterId selectedCharacter;

        public int lastPlayedPack;
        public int lastPlayedLevel;

        public int tutorialSection;
        public int diamonds;
        public uint flag;

		public bool firstPvpArena;

        public bool hasBroughtNoAds;

        public int notSavedCoin;
        public int tutorialAddedCharacter;
        public int unlockedLevelIndex;

        public Dictionary<int, bool> tutorialChecker;
        public Dictionary<string, int> umengStatChecker;
        public string saveString;

        public string gameCenterId;

        public bool isCreatedRole;
        public string localPlayerId;
        /// <summary>
        /// A new player has Blob selected, every counter and index at 0, firstPvpArena true, empty
        /// strings, and both dictionaries empty so callers can add to them without null checks.
        /// </summary>
        public PlayerSave()
        {
            selectedCharacter = CharacterId.Blob;
            coins = 0;
            tutorialCompleted = false;
            lastPlayedPack = 0;
            lastPlayedLevel = 0;
            tutorialSection = 0;
            diamonds = 0;
            flag = 0;
            firstPvpArena = true;
            hasBroughtNoAds = false;
            saveString = string.Empty;
            gameCenterId = string.Empty;
            unlockedLevelIndex = 0;
            notSavedCoin = 0;
            tutorialAddedCharacter = 0;
            isCreatedRole = false;
            localPlayerId = string.Empty;

            tutorialChecker = new Dictionary<int, bool>();
            umengStatChecker = new Dictionary<string, int>();

        }
    }

    [fsObject]
    public class VoiceMakerSave
    {
        public List<VoiceType> existsVoiceType;

        /// <summary>
        /// Starts with an empty voice type list.
        /// </summary>
        public VoiceMakerSave()
        {
            if (existsVoiceType == null)
            {
                existsVoiceType = new List<VoiceType>();
            }
        }
    }

    [fsObject]
    public struct PositionForSave
    {
        /// <summary>
        /// These one-letter keys are what the JSON holds, so the field can be renamed freely but
        /// changing a key string stops existing files from filling it.
        /// </summary>
        [fsProperty("i")]
        public int index;
        [fsProperty("h")]
        public int height;

        /// <summary>
        /// Copies index and height out of a Position; ToPosition builds the reverse.
        /// </summary>
        public PositionForSave(Position position) : this(position.index, position.height)
        {
        }

        public PositionForSave(int index, int height)
        {
            this.index = index;
            this.height = height;
        }

        public Position ToPosition()
        {
            return new Position(index, height);
        }
    }


    [fsObject]
    public class LevelProgressSave
    {
        [fsProperty("f")]
        public bool finished;
        [fsProperty("p")]
        public int pointsCollected;
        [fsProperty("t")]
        public int tries;
        [fsProperty("c")]
        public HashSet<PositionForSave> pickedUpCoins;
        [fsProperty("d")]
        public PositionForSave lastDeathPosition;
        [fsProperty("r")]
        public Dictionary<int, Position> recordsPerLane;

        [fsProperty("ac")]
        public bool allCoinsCollected;
        [fsProperty("percent")]
        public float percent;

        [fsProperty("re")]
        public int recordRunNumberOfBeats;

        [fsProperty("unl")]
        public bool unlockedAndNotShown;

        /// <summary>
        /// Chains to the three-argument constructor, so a fresh level is unfinished with 0 points
        /// and 0 tries.
        /// </summary>
        public LevelProgressSave() : this(false, 0, 0)
        {
        }

        public LevelProgressSave(bool finished, int pointsCollected, int tries)
        {
            this.finished = finished;
            this.pointsCollected = pointsCollected;
            this.tries = tries;
            allCoinsCollected = false;
            pickedUpCoins = new HashSet<PositionForSave>();
            lastDeathPosition = new PositionForSave(-1, -1);
            // Starting at int.MaxValue means any real beat count compares smaller than the initial
            // value.
            recordRunNumberOfBeats = int.MaxValue;
            unlockedAndNotShown = false;
        }
    }

    /// <summary>
    /// Dictionary key for level progress; default struct equality compares pack and number, so
    /// LevelId(2, 5) built twice finds the same entry.
    /// </summary>
    [fsObject]
    public struct LevelId
    {
        [fsProperty("p")]
        public int levelPack;
        [fsProperty("n")]
        public int levelNumber;

        public LevelId(int levelPack, int levelNumber)
        {
            this.levelPack = levelPack;
            this.levelNumber = levelNumber;
        }
    }

    [fsObject]
    public class DailyChallengeSave
    {
        public long lastLaunchTime;

        public LevelProgressSave progress;
        public int totalTries;
        public int percent;
        public int winStreak;

        public long lastWinTime;

        public DailyChallengeDifficulty difficulty;

        public int numberOfEasyCompleted;
        public int numberOfMediumCompleted;
        public int numberOfHardCompleted;

        public bool isMediumDifficultyUnlocked;
        public bool needToShowMediumUnlockedNotification;
        public bool isHardDifficultyUnlocked;
        public bool needToShowHardUnlockedNotification;
        public bool isMediumDifficultyFreshlyUnlocked;
        public bool isHardDifficultyFreshlyUnlocked;

        public bool itsANewDay;
        public int collectedCoinsOnThisDay;

        /// <summary>
        /// A fresh daily challenge has no difficulty chosen, its own empty LevelProgressSave, zero
        /// counters, no unlocks and itsANewDay set true; winStreak, lastWinTime and the two
        /// needToShow flags keep their type defaults.
        /// </summary>
        public DailyChallengeSave()
        {
            totalTries = 0;
            lastLaunchTime = 0;
            percent = 0;
            difficulty = DailyChallengeDifficulty.Unselected;
            progress = new LevelProgressSave();
            numberOfEasyCompleted = 0;
            numberOfMediumCompleted = 0;
            numberOfHardCompleted = 0;
            isMediumDifficultyUnlocked = false;
            isHardDifficultyUnlocked = false;
            itsANewDay = true;
            collectedCoinsOnThisDay = 0;
            isMediumDifficultyFreshlyUnlocked = false;
            isHardDifficultyFreshlyUnlocked = false;
        }
    }

    [fsObject]
    public class DailyChallengeRecord
    {
        public int totalScore;

        public DailyChallengeRecord()
        {
            totalScore = 0;
        }
    }

    [fsObject]
    public class MileStoneRecord
    {
        public List<RelayMileStoneDataManager.MileStoneData> datas;

        /// <summary>
        /// Starts with an empty milestone list.
        /// </summary>
        public MileStoneRecord()
        {
            datas = new List<RelayMileStoneDataManager.MileStoneData>();
        }
    }

    [fsObject]
    public class TutorialProgressSave
    {
        [fsProperty("t")]
        public int tries;
        [fsProperty("f")]
        public bool finished;

        /// <summary>
        /// Chains to the two-argument constructor: zero tries, unfinished.
        /// </summary>
        public TutorialProgressSave() : this(0, false)
        {
        }

        public TutorialProgressSave(int tries, bool finished)
        {
            this.tries = tries;
            this.finished = finished;
        }
    }

    [fsObject]
    public class GiftBagSave
    {
        public bool isNewPlayerGiftGet;
        public long lastGetCoinGiftTime;
        public long lastGetFreeCoinGiftTime;
        public int newPlayerGiftGetState;
        public int firstChargeGiftGetState;

        public long lastGetCoinGiftTimeFail;
        public long lastGetFreeCoinGiftTimeDeath;

        public long SettingCoin;
        public long SettingDiamons;

        public int equipIndexTime;
        public long SystemTime;
        /// <summary>
        /// Every counter, state and timestamp starts at zero and the new-player gift as not taken.
        /// </summary>
        public GiftBagSave()
        {
            isNewPlayerGiftGet = false;
            lastGetCoinGiftTime = 0;
            lastGetFreeCoinGiftTime = 0;
            newPlayerGiftGetState = 0;
            firstChargeGiftGetState = 0;

            lastGetCoinGiftTimeFail = 0;
            lastGetFreeCoinGiftTimeDeath = 0;
            SettingCoin = 0;
            SettingDiamons = 0;

            equipIndexTime = 0;
            SystemTime = 0;
        }
    }

    [fsObject]
    public class EquipTime
    {
        public long lastGetGiftTimeEquie1;
        /// <summary>
        /// Starts the timestamp at zero.
        /// </summary>
        public EquipTime()
        {
            lastGetGiftTimeEquie1 = 0;
        }
    }
}
