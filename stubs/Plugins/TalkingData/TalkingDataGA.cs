// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAVirtualCurrency): each call is logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType { ANONYMOUS, REGISTERED, SINA_WEIBO, QQ, QQ_WEIBO, ND91, TYPE1, TYPE2, TYPE3 }

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingData: start " + appId + " channel " + channelId);
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("TalkingData: event " + actionId + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}"));
    }
}

public class TDGAAccount
{
    public string accountId { get; private set; }

    public AccountType accountType { get; private set; }

    TDGAAccount(string accountId) { this.accountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData: account " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type)
    {
        accountType = type;
        Debug.Log("TalkingData: account " + accountId + " type " + type);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TalkingData: charge request " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " (" + virtualCurrencyAmount + ") via " + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        Debug.Log("TalkingData: charge success " + orderId);
    }
}
