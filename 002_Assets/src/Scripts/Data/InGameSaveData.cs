/*
 * Keeps in-game progress: the player record, per-level and per-tutorial-section progress, daily
 * challenge state and records, and milestones. Each collection is a public serialized field paired
 * with a property that creates it on first access, so a save whose JSON left the field null still
 * works. The Get methods look up an entry and, on a miss, insert a default one, so reading
 * progress also adds it to what the next save writes.
 */
using System.Collections.Generic;
using FullSerializer;

[fsObject("1")]
public class InGameSaveData : GameSaveData
{
    public PlayerSave mPlayer;
    public PlayerSave Player
    {
        get
        {
            // Checks the field, not the property, so a null player is replaced by a default
            // PlayerSave on first read.
            if(mPlayer == null)
            {
                mPlayer = new PlayerSave();
            }
            return mPlayer;
        }
    }
    public Dictionary<LevelId, LevelProgressSave> progress;

    public Dictionary<LevelId, LevelProgressSave> Progress
    {
        get
        {
            if (progress == null)
            {
                progress = new Dictionary<LevelId, LevelProgressSave>();
            }
            return progress;
        }
    }

    public DailyChallengeSave dailyChallenge;

    public DailyChallengeSave DailyChallenge
    {
        get
        {
            if (dailyChallenge == null)
            {
                dailyChallenge = new DailyChallengeSave();
            }
            return dailyChallenge;
        }
    }

    public Dictionary<DailyChallengeDifficulty, DailyChallengeRecord> dailyChallengeRecords;

    public Dictionary<DailyChallengeDifficulty, DailyChallengeRecord> DailyChallengeRecords
    {
        get
        {
            if (dailyChallengeRecords == null)
            {
                dailyChallengeRecords = new Dictionary<DailyChallengeDifficulty, DailyChallengeRecord>();
            }
            return dailyChallengeRecords;
        }
    }

    public Dictionary<int, TutorialProgressSave> tutorialProgress;

    public Dictionary<int, TutorialProgressSave> TutorialProgress
    {
        get
        {
            if (tutorialProgress == null)
            {
                tutorialProgress = new Dictionary<int, TutorialProgressSave>();
            }
            return tutorialProgress;
        }
    }

    public MileStoneRecord milestoneRecord;
    public MileStoneRecord MilestoneRecord
    {
        get 
        {
            if(milestoneRecord == null)
            {
                milestoneRecord = new MileStoneRecord();
            }
            return milestoneRecord;
        }
    }

    /// <summary>
    /// Example: the first call for pack 2, level 5 adds an unfinished entry with 0 points and 0
    /// tries; later calls return that same object, so changes made to it stay in the dictionary.
    /// </summary>
    public LevelProgressSave GetProgressForLevel(int levelPackNumber, int levelNumber)
    {
        LevelProgressSave progress = null;

        if (!Progress.TryGetValue(new LevelId(levelPackNumber, levelNumber), out progress))
        {
            progress = new LevelProgressSave();
            Progress.Add(new LevelId(levelPackNumber, levelNumber), progress);
        }

        return progress;
    }

    /// <summary>
    /// Same lookup-or-insert pattern keyed by tutorial section number; a new entry has 0 tries and
    /// is unfinished.
    /// </summary>
    public TutorialProgressSave GetTutorialProgress(int tutorialSection)
    {
        TutorialProgressSave tutorialProgress = null;

        if (!TutorialProgress.TryGetValue(tutorialSection, out tutorialProgress))
        {
            tutorialProgress = new TutorialProgressSave();
            TutorialProgress.Add(tutorialSection, tutorialProgress);
        }

        return tutorialProgress;
    }

    /// <summary>
    /// Returns the stored record, or adds one with totalScore 0 for that difficulty.
    /// </summary>
    public DailyChallengeRecord GetDailyChallangeRecordForDifficulty(DailyChallengeDifficulty difficulty)
    {
        DailyChallengeRecord record = null;
        if (DailyChallengeRecords.TryGetValue(difficulty, out record))
        {
            return record;
        }


        record = new DailyChallengeRecord();
        DailyChallengeRecords.Add(difficulty, record);

        return record;
    }

    /// <summary>
    /// Leaves every field null; the properties fill them lazily.
    /// </summary>
    public static InGameSaveData CreateEmpty()
    {
        return new InGameSaveData();
    }
}
