/*
 * Holds the signed-in player's account state as a lazily created shared instance. OnLogin stores
 * the profile and wallet values, and UpdateAvatarsList stores the owned-avatar list. Each one
 * clears and then sets its own loaded flag, so initialiazed becomes true only after both have run.
 * Name, avatar and unlock changes are announced to UI listeners through the public Action fields.
 * Avatar ownership comes from the server list when it has entries, and otherwise from the local
 * PVESave.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Elvizo;

public class AccountDataManager
{
    /// <summary>
    /// Created on first read of singleton and then reused.
    /// </summary>
    private static AccountDataManager mSingleton;

    /// <summary>
    /// playerId, avatarId and flagId keep these defaults until OnLogin overwrites them.
    /// </summary>
    public ulong playerId = 123456;
    public uint avatarId = 20000;
    public uint flagId = 21012;
    public string playerName = string.Empty;
    /// <summary>
    /// Filled by UpdateAvatarsList; while it is empty, HasAvatar uses the local save instead.
    /// </summary>
    public List<int> avatars = new List<int>();

    public uint coinsFromServer;
    public uint diamondsFromServer;
    public bool broughtNoAds;
    uint lastRewardTime = 0;

    uint adsRewardBoxCount = 0;

    bool mLoginDataLoaded = false;
    bool mAvatarsDataLoaded = false;

    public Action onFBConnected;
    public Action onGCConnected;
    public Action onAvatarModified;
    public Action onNameModified;
    public Action<int> onAvatarUnlocked;
    /// <summary>
    /// Receives true from UnlockAvatar when the unlock was not a purchase, and receives the save's
    /// avatarAlert from CheckAvatar.
    /// </summary>
    public Action<bool> alert;

    public static AccountDataManager singleton
    {
        get
        {
            if (mSingleton == null)
            {
                mSingleton = new AccountDataManager();
            }
            return mSingleton;
        }
    }

    public int avatarIndex
    {
        get
        {
            // Avatar ids are offset from 20000, so 20003 gives index 3; any id below 20000 clamps
            // to 0.
            return Mathf.Max(0, (int)avatarId - 20000);
        }
    }

    public uint LastRewardTime
    {
        set { lastRewardTime = value; }
        get { return lastRewardTime; }
    }

    public uint AdsRewardBoxCount
    {
        get
        {
            return adsRewardBoxCount;
        }

        set
        {
            adsRewardBoxCount = value;
        }
    }

    public bool HasAvatar(int avatarId)
    {
        // A null or empty server list falls through to the locally saved avatars.
        if (avatars != null && avatars.Count > 0)
        {
            return avatars.Contains(avatarId);
        }
        else
        {
            return SaveDataManager.singleton.PVESave.avatars.Contains(avatarId);
        }
    }

    public bool initialiazed
    {
        get
        {
            return mLoginDataLoaded && mAvatarsDataLoaded;
        }
    }

    public void OnLogin(ulong id, uint avatar, uint flag, uint coins, uint diamonds, string name, string languageCode, bool noAds = false, uint lastRewardTime = 0, uint adsRewardBoxCount = 0)
    {
        // Cleared first so that initialiazed reads false while the login data is being applied.
        mLoginDataLoaded = false;
        Debuger.Log((object)LOGID.Old, (object)("*************login id:" + id + " **********"));

        playerId = id;
        flagId = flag;
        ModifyNameAvatar res = new ModifyNameAvatar();
        res.Name = name;
        // An avatar of 0 is replaced by the avatar from GetDataBySource(0); a nonzero avatar is
        // also unlocked in the local save, flagged as from a purchase.
        if (avatar == 0)
        {
            avatar = (uint)Game.DataAvatarManager.Instance.GetDataBySource(0).AvatarId;
        }
        else
        {
            SaveDataManager.singleton.PVESave.UnlockAvatar((int)avatar, true);
        }
        res.Avatar = avatar;
        // Routed through ModifyNameAvatar so that the name and avatar listeners fire.
        ModifyNameAvatar(res);

        coinsFromServer = coins;
        diamondsFromServer = diamonds;
        broughtNoAds = noAds;

        // Can only turn the local no-ads flag on; a login with noAds false never clears it.
        if (noAds == true && SaveManager.Instance.HasBroughtNoAds() == false)
        {
            SaveManager.Instance.SetBroughtNoAds(true);
        }

        mLoginDataLoaded = true;
        this.lastRewardTime = lastRewardTime;
        this.adsRewardBoxCount = adsRewardBoxCount;

        DataCoverManager.singleton.OnLoginSuccess(languageCode);
    }

    public void ModifyNameAvatar(ModifyNameAvatar res)
    {
        // Both listeners fire on every call, whether or not the name or avatar actually changed.
        playerName = res.Name;
        avatarId = res.Avatar;

        if (onAvatarModified != null)
        {
            onAvatarModified();
        }
        if (onNameModified != null)
        {
            onNameModified();
        }
    }

    public void UpdateAvatarsList(AvatarListS res)
    {
        mAvatarsDataLoaded = false;
	    // The whole list is replaced and ids are copied in server order; duplicates are kept.
	    avatars.Clear();
        for(int i =0;i < res.AvatarIds.Count;i++)
        {
            avatars.Add((int)res.AvatarIds[i]);
        }
        mAvatarsDataLoaded = true;
        DataCoverManager.singleton.OnAvatarsDataInitialiazed();
    }

    public void UnlockAvatar(int avatarId, bool fromPurchase = false)
    {
        // The local save is updated before listeners are told, so handlers that read the save see
        // the new unlock.
        SaveDataManager.singleton.PVESave.UnlockAvatar(avatarId, fromPurchase);

        if (alert != null)
        {
            alert(!fromPurchase);
        }
        if (onAvatarUnlocked != null)
        {
            onAvatarUnlocked(avatarId);
        }
    }

    public void CheckAvatar(int avatarId)
    {
        // The save updates its state for this avatar first; the alert then forwards the save's
        // resulting avatarAlert value.
        SaveDataManager.singleton.PVESave.CheckAvatar(avatarId);
        if (alert != null)
        {
            alert(SaveDataManager.singleton.PVESave.avatarAlert);
        }
    }
}
