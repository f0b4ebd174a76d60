/*
 * Builds random localized comments for the results panel and the checkpoint prompt. Each Entry
 * names a key prefix and a count of variants; a comment key is the prefix plus a random number
 * from 1 to count, the localized text is uppercased, and each configured tag in it is replaced by
 * a random integer. Daily comments draw from lists that hold both the daily and the normal entry,
 * filled by Init. The instance comes from the scene, or failing that from a prefab in Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using System.Text.RegularExpressions;

public class SatiricCommentDatabase : MonoBehaviour
{

    [System.Serializable]
    public class Entry
    {
        public string key;
        public int count;
    }

    /// <summary>
    /// A tag is used as a regular expression pattern; min is inclusive and max exclusive, so min 1
    /// and max 4 yield 1, 2 or 3.
    /// </summary>
    [System.Serializable]
    public class Rng
    {
        public string tag;
        public int min;
        public int max;
    }

    public Entry normalStageFinished;
    public Entry dailyStageFinished;
    public Entry diedOnNormalStage;
    public Entry diedOnDailyStage;
    public Entry continueFromCheckpoint;

    [Header("TAGS USED IN SATIRIC COMMENTS")]
    public List<Rng> randomTags;

    private static SatiricCommentDatabase instance;

    public static SatiricCommentDatabase Instance
    {
        get
        {
            //try find object if not set as singleton
            if (ReferenceEquals(instance, null))
                instance = FindObjectOfType (typeof (SatiricCommentDatabase)) as SatiricCommentDatabase;

            //instantiate from resources folder
            if (ReferenceEquals(instance, null))
            {
                instance = Resources.Load<SatiricCommentDatabase>("SatiricCommentDatabase");
                instance = Instantiate(instance);
                instance.Init();
            }

            return instance;
        }

        set { instance = value; }
    }

    private List<Entry> dailyStageFinishedPossibleEntryList = new List<Entry>();
    private List<Entry> diedOnDailyStagePossibleEntryList = new List<Entry>();

    private void Awake()
    {
        instance = this;
        Init();
    }

    /// <summary>
    /// Clearing first keeps each list at two entries even when Init runs more than once, as it may
    /// when the prefab is instantiated and Awake runs before the explicit call.
    /// </summary>
    private void Init()
    {
        dailyStageFinishedPossibleEntryList.Clear();
        diedOnDailyStagePossibleEntryList.Clear();
        dailyStageFinishedPossibleEntryList.Add(dailyStageFinished);
        dailyStageFinishedPossibleEntryList.Add(normalStageFinished);
        diedOnDailyStagePossibleEntryList.Add(diedOnDailyStage);
        diedOnDailyStagePossibleEntryList.Add(diedOnNormalStage);
    }

    public string GetNormalStageComment(bool isFinished)
    {
        string s = string.Empty;
        if (isFinished)
        {
            s = normalStageFinished.key + Random.Range(1, normalStageFinished.count + 1);
        }
        else
        {
            s = diedOnNormalStage.key + Random.Range(1, diedOnNormalStage.count + 1);
        }

        string text = LanguageManager.Instance.GetTextValue(s).ToUpper();
        foreach (Rng rng in randomTags)
        {
            text = ReplaceTagInString(text, rng.tag, rng.min, rng.max);
        }
        return text;
    }

    public string GetDailyStageComment(bool isFinished)
    {
        string s = string.Empty;
        int r;
        if (isFinished)
        {
            // The entry is chosen first and then its variant, so the daily and the normal pool
            // each have a one-in-two chance whatever their counts.
            r = Random.Range(0, dailyStageFinishedPossibleEntryList.Count);
            s = dailyStageFinishedPossibleEntryList[r].key + Random.Range(1, dailyStageFinishedPossibleEntryList[r].count + 1);
        }
        else
        {
            r = Random.Range(0, diedOnDailyStagePossibleEntryList.Count);
            s = diedOnDailyStagePossibleEntryList[r].key + Random.Range(1, diedOnDailyStagePossibleEntryList[r].count + 1);
        }

        string text = LanguageManager.Instance.GetTextValue(s).ToUpper();
        foreach (Rng rng in randomTags)
        {
            text = ReplaceTagInString(text, rng.tag, rng.min, rng.max);
        }
        return text;
    }

    public string GetContinueFromCheckpointComment()
    {
        string s = string.Empty;

        s = continueFromCheckpoint.key + Random.Range(1, continueFromCheckpoint.count + 1);

        string text = LanguageManager.Instance.GetTextValue(s).ToUpper();
        foreach (Rng rng in randomTags)
        {
            text = ReplaceTagInString(@text, rng.tag, rng.min, rng.max);
        }
        return text;
    }

    /// <summary>
    /// Every match in the text gets the same number, since the random value is drawn once per call.
    /// The text is already uppercased, and the match is case-sensitive, so tags must be written to
    /// match uppercase text.
    /// </summary>
    public string ReplaceTagInString(string text, string tag, int min, int max)
    {
        return Regex.Replace(text, tag, Random.Range(min, max).ToString());
    }

}
