/*
 * Decides, once per run, whether to offer replacing local progress with the server copy, and
 * applies that copy on request. Login, achievements, the character list and the server save data
 * each arrive through their own On... method, which sets a flag and calls CheckCover. Only when
 * all four are in does CheckCover compare server and local progress and possibly show
 * DlgAccountTips. ApplyServerData then writes the cached server saves, characters, equipment,
 * language and currencies into SaveManager, saves locally and to the server, and loads the main
 * menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using LuaInterface;
using Client.UI;
using Client.UI.UICommon;

public class DataCoverManager
{
    private bool mLocalDataInitialiazed = false;
    private bool mIsNewLocalData = false;

    private bool mLoginDataInitialiazed = false;
    private bool mAchievementsDataInitialiazed = false;
    private bool mCharactersDataInitialiazed = false;
    private bool mAvatarsDataInitialiazed = false;
    private bool mSaveDataInited = false;

    /// <summary>
    /// Set at the end of the first CheckCover that passes the readiness gate, even when no popup is
    /// shown, so the comparison happens only once.
    /// </summary>
    private bool mDataHasChecked = false;

    public int charactersCount
    {
        get 
        {
            // Returns 0 when the list is null; otherwise it is the count from the last character
            // response.
            if (mCharacters == null) return 0;
            return mCharacters.Count; 
        }
    }

    private string mLanguageCode = string.Empty;
    /// <summary>
    /// Role ids and equipment ids from the last OnCharactersDataInitialiazed, replaced whole on
    /// each call.
    /// </summary>
    private List<int> mCharacters = new List<int>();
    private List<int> mEquipments = new List<int>(); 

    /// <summary>
    /// Keyed by save type, so a later entry of the same type overwrites an earlier one.
    /// </summary>
    private Dictionary<SaveDataType, GameSaveData> saveDataOnServer = new Dictionary<SaveDataType, GameSaveData>();

    /// <summary>
    /// 用于检查数据是否需要进行数据恢复的逻辑
    /// </summary>
    void CheckCover()
    {
        Logger.LogError(mDataHasChecked + "  " + mLocalDataInitialiazed + "   " + mIsNewLocalData + "  " +
                                    mLoginDataInitialiazed + "   " + mAchievementsDataInitialiazed + "   " + mCharactersDataInitialiazed + "   " + mAvatarsDataInitialiazed
                );

        if (mDataHasChecked) return; //只进行一次

        // The readiness gate. The local-save and avatar flags are not part of it, so those
        // callbacks only retry the check.
        if (!mLoginDataInitialiazed || !mAchievementsDataInitialiazed || !mCharactersDataInitialiazed || !mSaveDataInited) return;

        if (saveDataOnServer.ContainsKey(SaveDataType.InGameSaveData))
        {
            // In the condition below, && binds tighter than ||. It reads as: the server save is
            // present and its unlockedLevelIndex is above the local one, or the server has more
            // characters than are owned, or more equipment than is owned. For example, server
            // level 12 against local 9 shows the tips even with equal counts.
            InGameSaveData serverInGameSave = (InGameSaveData)(saveDataOnServer[SaveDataType.InGameSaveData]);

            //只有服务器上的关卡比本地的高，或者服务器上的角色或装备比本地的多才弹窗
            if (serverInGameSave != null && serverInGameSave.Player.unlockedLevelIndex > SaveManager.Instance.GetUnlockedLevelIndex()
                ||
                mCharacters.Count > SaveManager.Instance.OwnedCharactersCount
                ||
                mEquipments.Count > SaveManager.Instance.OwnedAccessoriesCount)
            {
                DlgBase<DlgAccountTips, DlgAccountTipsBehaviour>.singleton.SetVisible(true);
            }
        }

        mDataHasChecked = true;
    }

    public void OnLocalSaveLoaded()
    {
        mLocalDataInitialiazed = true;
        mIsNewLocalData = true;

        CheckCover();
    }

    public void OnLoginSuccess(String languageCode)
    {
        mLoginDataInitialiazed = true;
        mLanguageCode = languageCode;
        CheckCover();
    }

    public void OnAchievementsDataInitialiazed()
    {
        mAchievementsDataInitialiazed = true;
        CheckCover();
    }

    public void OnCharactersDataInitialiazed(Elvizo.CharacterEquipListS res)
    {
        // Clearing first means a repeated response replaces the lists rather than appending to
        // them.
        mCharacters.Clear();
        mEquipments.Clear();

        for (int i = 0; i < res.Characters.Count; i++)
        {
            mCharacters.Add((int)res.Characters[i].CharacterId);
        }

        for (int i = 0; i < res.Equips.Count; i++)
        {
            mEquipments.Add((int)res.Equips[i]);
        }
        mCharactersDataInitialiazed = true;
        CheckCover();
    }

    public void OnAvatarsDataInitialiazed()
    {
        mAvatarsDataInitialiazed = true;
        CheckCover();
    }

    public void OnGetSaveDataOnServer(string saveData)
    {
        // RemoveEmptyEntries drops empty pieces, so "A##########B" yields just A and B.
        string[] dataList = saveData.Split(new string[] { "#####" }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < dataList.Length; i++)
        {
            SaveDataType sdt = SaveDataType.InGameSaveData;
            GameSaveData gsd = SaveManager.Instance.ParseData(dataList[i], out sdt);
            // Entries that ParseData returns null for are skipped.
            if (gsd != null)
            {
                saveDataOnServer[sdt] = gsd;
            }
        }

        // Marked ready even if nothing parsed; CheckCover then finds no InGameSaveData and shows
        // nothing.
        mSaveDataInited = true;
        CheckCover();
    }

    /// <summary>
    /// Avatars are reset before the server saves are applied, and owned characters and equipment
    /// are added on top. SaveAll runs only after coins, diamonds and the no-ads flag are set, and
    /// it comes before SaveToServer and the scene load.
    /// </summary>
    public void ApplyServerData()
    {
        SaveDataManager.singleton.PVESave.ResetAvatars();
        SaveManager.Instance.ApplyServerData(saveDataOnServer);

        for (int i = 0; i < mCharacters.Count; i++)//遍历所有拥有的角色
        {
            Game.DataCharacter charData = Game.DataCharacterManager.Instance.GetDataByRoleId(mCharacters[i]);
            // Ids without a DataCharacter entry are skipped.
            if (charData == null) continue;
            SaveManager.Instance.AddOwnedCharacter((CharacterId)charData.CharacterId);
        }

        for (int i = 0; i < mEquipments.Count; i++)
        {
            Game.DataEquipment equData = Game.DataEquipmentManager.Instance.GetDataByEquipmentId(mEquipments[i]);
            if (equData == null) continue;
            // Position 1 is added as a HatId and position 3 as a HandId; any other position is
            // ignored.
            if (equData.Position == 1)
            {
                SaveManager.Instance.AddOwnedAccesory((HatId)equData.CpEquipmentId);
            }
            else if (equData.Position == 3)
            {
                SaveManager.Instance.AddOwnedAccesory((HandId)equData.CpEquipmentId);
            }
        }

        // The language code from OnLoginSuccess is applied to both SaveManager and
        // SmartLocalization only when that culture is supported.
        if (SmartLocalization.LanguageManager.Instance.IsCultureSupported(mLanguageCode))
        {
            SaveManager.Instance.ChangeLanguage(mLanguageCode);
            SmartLocalization.LanguageManager.Instance.ChangeLanguage(mLanguageCode);
        }

        SaveManager.Instance.ResetNotSavedCoin();

        SaveManager.Instance.SetCoins((Int32)AccountDataManager.singleton.coinsFromServer);
        SaveManager.Instance.SetDiamonds((Int32)AccountDataManager.singleton.diamondsFromServer);
       
        SaveManager.Instance.SetBroughtNoAds(AccountDataManager.singleton.broughtNoAds);
        SaveManager.Instance.SaveAll();

        SaveManager.Instance.SaveToServer();

        Debuger.Log(LOGID.GoToMain, "回到主界面");
        SceneLoader.LoadLevel((int)Scenes.MainMenu, true);
    }

    private static DataCoverManager mSingleton;
    /// <summary>
    /// Creates the instance on first access.
    /// </summary>
    public static DataCoverManager singleton
    {
        get
        {
            if (mSingleton == null)
                DataCoverManager.mSingleton = new DataCoverManager();
            return mSingleton;
        }
    }
}
