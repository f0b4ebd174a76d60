/*
 * Loads and saves the game's persistent progress as one JSON document through FullSerializer.
 * SaveDataManager is a lazily created singleton: Initialiaze parses SaveManager's stored string
 * once into a SaveDataToServer, falling back to a fresh default object when the string is empty or
 * the parse yields null. SaveLocalData writes the object back as compressed JSON. The section
 * properties return the parts of that object directly, so callers change the live data that the
 * next save writes.
 */
using FullSerializer;

public class SaveDataManager
{
    private static SaveDataManager mSingleton;

    private bool mInitialiazed = false;

    private SaveDataToServer mLocalData;

    private fsSerializer mSerializer = new fsSerializer();
    private string mLocalDataJsonStr = string.Empty;

    public static SaveDataManager singleton
    {
        get
        {
            if (null == mSingleton)
            {
                mSingleton = new SaveDataManager();
            }

            return mSingleton;
        }
    }

    public int reviveCount
    {
        get
        {
            return this.PVESave.reviveInPVECount + this.PVPSave.reviveInPVPCount;
        }
    }

    /// <summary>
    /// Like the other section getters, this dereferences mLocalData, so calling it before
    /// Initialiaze or DeserializeData has run throws NullReferenceException.
    /// </summary>
    public ItemsSave itemsSave
    {
        get
        {
            return mLocalData.itemsSave;
        }
    }



    public MissionsSave missionsSave
    {
        get
        {
            return mLocalData.missionsSave;
        }
    }



    public AchievementsSave achievementsSave
    {
        get
        {
            return mLocalData.achievementsSave;
        }
    }



    public PVESave PVESave
    {
        get
        {
            return mLocalData.PVESave;
        }
    }

    public PVPSave PVPSave
    {
        get
        {
            return mLocalData.PVPSave;
        }
    }

    public void Initialiaze()
    {
        if (mInitialiazed) return;

        DeserializeData(SaveManager.Instance.SaveString);
        mInitialiazed = true;
    }

    /// <summary>
    /// Does nothing until data has been loaded. SaveItemsData and SaveMissionsData run before
    /// serialization so that whatever they update ends up in the JSON, and hasSaved is true in the
    /// written copy.
    /// </summary>
    public void SaveLocalData()
    {
        if (null == mLocalData)
            return;

        itemsSave.SaveItemsData();
        missionsSave.SaveMissionsData();

        mLocalData.hasSaved = true;

        fsData serializedData;
        fsResult result = mSerializer.TrySerialize(mLocalData, out serializedData);
        mLocalDataJsonStr = fsJsonPrinter.CompressedJson(serializedData);
        SaveManager.Instance.SaveSaveString(mLocalDataJsonStr);
    }

    /// <summary>
    /// The empty-string path and a parse that leaves mLocalData null both create defaults and call
    /// DataCoverManager.OnLocalSaveLoaded; a successful parse skips that call. OnDataInited runs on
    /// every path.
    /// </summary>
    public void DeserializeData(string dataString)
    {
        Debuger.Log(LOGID.Old, dataString + "数据JSON串1");
        if (string.IsNullOrEmpty(dataString))
        {
            Debuger.Log(LOGID.Old, dataString + "数据JSON串2");
            mLocalData = new SaveDataToServer();
            DataCoverManager.singleton.OnLocalSaveLoaded();
        }
        else
        {
            Debuger.Log(LOGID.Old, dataString + "数据JSON串3");
            fsData data;
            fsResult result = fsJsonParser.Parse(dataString, out data);
            result = mSerializer.TryDeserialize(data, ref mLocalData);
            if (null == mLocalData)
            {
                Debuger.Log(LOGID.Old, dataString + "数据JSON串4");
                mLocalData = new SaveDataToServer();
                DataCoverManager.singleton.OnLocalSaveLoaded();
            }
        }

        OnDataInited();
    }

    void OnDataInited()
    {
        itemsSave.OnSaveInitialiazed();
        PVESave.OnSaveInitialiazed();
    }

}

/// <summary>
/// The field initializers give every section a default value, so a newly created instance has no
/// null section.
/// </summary>
public class SaveDataToServer
{
    public bool hasSaved = false;
    public ItemsSave itemsSave = new ItemsSave();
    public MissionsSave missionsSave = new MissionsSave();
    public AchievementsSave achievementsSave = new AchievementsSave();
    public PVESave PVESave = new PVESave();
    public PVPSave PVPSave = new PVPSave();
}
