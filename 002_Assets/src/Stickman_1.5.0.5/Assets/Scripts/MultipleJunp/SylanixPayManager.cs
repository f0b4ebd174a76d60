/*
 * Static wrappers that forward payment, role reporting, order-id requests and quitting to
 * JSData.inst. sylanixPay also reports the charge request to TDGAVirtualCurrency.
 */
using UnityEngine;
using Assets.Plugins.JSDataSDK;
using SmartLocalization;

public  class PayManager 
{


  public static void sylanixPay(sylanixPayInfo sylanixPayInfo,sylanixRoleInfo sylanixRoleInfo)
    {
		// Every pay and role field is passed by position, so the order here must match the
		// parameter list of onPay.
		JSData.inst.onPay(sylanixPayInfo.count,sylanixPayInfo.orice,sylanixPayInfo.orderID,sylanixPayInfo.productDesc,sylanixPayInfo.oroductName,sylanixPayInfo.extendData,
			sylanixPayInfo.pointRate,sylanixPayInfo.moneyName, sylanixRoleInfo.gameName, sylanixRoleInfo.roleID, sylanixRoleInfo.roleName,sylanixRoleInfo.roleCreateTime,sylanixRoleInfo.gender,
			sylanixRoleInfo.zoneID, sylanixRoleInfo.zoneName, sylanixRoleInfo.roleLevel,
		sylanixRoleInfo.roleCapacity, sylanixRoleInfo.vcBalance, sylanixRoleInfo.vipLevel, sylanixRoleInfo.Power, sylanixRoleInfo.guildID, sylanixRoleInfo.guildName, sylanixRoleInfo.guildLevel, sylanixRoleInfo.guildLeaderID, sylanixRoleInfo.professionid,
			sylanixRoleInfo.Profession, sylanixRoleInfo.partyroleID, sylanixRoleInfo.partyroleName);
	// orice/10 is integer division on a long, so 605 becomes 60. The order id comes from
	// msyandroidCallback.orderIDs, not from sylanixPayInfo.orderID.
	TDGAVirtualCurrency.OnChargeRequest(msyandroidCallback.orderIDs,sylanixPayInfo.oroductName,sylanixPayInfo.orice/10, "CNY", sylanixPayInfo.orice/10, msyandroidCallback.channelName + "充值SDK");
		// Here the undivided orice is passed, with a fixed currency, a quantity of 1 and fixed
		// item strings.
		JSData.inst.sylanix_calljspay(sylanixPayInfo.orderID, sylanixPayInfo.productDesc, sylanixPayInfo.orice, "CNY", 1, "1", "钻石");

	}

    public static void sylanixGetOrderId()
    {
     
		JSData.inst.getOrderIDUnity();
 }

    /// <summary>
    /// 角色信息接口
    /// </summary>
    /// <param name="msyroleInfo"></param>

	public static void sylanixBARoleInfo(sylanixRoleInfo msyroleInfo, sylanixBaType msybyType)
    {
		Common.Debuger.Log(LOGID.Old,"通知Android调用");
		JSData.inst.callRePortRoleInfo( msyroleInfo.gameName, msyroleInfo.roleID, msyroleInfo.roleName,msyroleInfo.roleCreateTime,
		msyroleInfo.gender,msyroleInfo.zoneID, msyroleInfo.zoneName, msyroleInfo.roleLevel,msyroleInfo.roleCapacity, msyroleInfo.vcBalance,
		msyroleInfo.vipLevel, msyroleInfo.Power, msyroleInfo.guildID, msyroleInfo.guildName, msyroleInfo.guildLevel, msyroleInfo.guildLeaderID, 
		msyroleInfo.professionid, msyroleInfo.Profession, msyroleInfo.partyroleID, msyroleInfo.partyroleName, msybyType.ROLE_TYPE
		);

    }


    /// <summary>
    /// 退出接口
    /// </summary>
    public static void sylanixQuit()
    {
		// The client exit runs before the SDK exit call.
		Client.ClientMain.singleton.Exits();
		JSData.inst.exit();
    }

 
}
