// Stand-in for the XPlugin SuperSDK bridge (SuperSDKImpl, RoleParams, BAPayParams): the channel SDK's events. Orders go out through
// JSData to the Android SDK, which this player lacks, so no pay result arrives unless the SDK's callback (msyandroidCallback) reports one.
using System;
using UnityEngine;
using XPlugin;

public static class SuperSDKImpl
{
    public static event Action InitSuccessEvent;
    public static event Action InitFailedEvent;
    public static event Action LoginSuccessEvent;
    public static event Action LoginFailedEvent;
    public static event Action LogoutEvent;
    public static event Action<string, string, string> PaySuccessEvent;
    public static event Action PayFailedEvent;
    public static event Action<int, string> ExceptionEvent;
    public static event Action<string> CallSpecialEvent;

    public static void BAPay(BAPayParams param)
    {
        Debug.Log("SuperSDK: BA pay report, no SDK on this player");
    }

    /// <summary>The SDK's pay-success callback: passes the order on to the game's handlers.</summary>
    public static void OnPaySuccesss(string orderId, string productId, string amount)
    {
        if (PaySuccessEvent != null) PaySuccessEvent(orderId, productId, amount);
    }

    /// <summary>The SDK's pay-failed or cancelled callback.</summary>
    public static void OnPayFailed()
    {
        if (PayFailedEvent != null) PayFailedEvent();
    }
}

namespace XPlugin
{
    public class RoleParams
    {
    }

    public class BAPayParams
    {
    }
}
