/// <summary>
/// Data holder read by PayManager.sylanixPay. Fields marked Not null are expected to be filled
/// before the call.
/// </summary>
public class sylanixPayInfo
{
    public int count;          //数量┋Not null
    /// <summary>
    /// Unit price in fen, so 100 means one yuan.
    /// </summary>
    public long orice;             //单价（单位：分）  ┋Not null
    public string orderID;         //订单号           ┋Not null
    public string productDesc;     //物品详情 ┋Not null
    public string oroductName;     //物品名称   ┋Not null
    public string extendData;      //自定义
    public int pointRate;          // 兑换比例 钻石为1
    public string moneyName;       //兑换币名称
}
/// <summary>
/// 角色信息类
/// </summary>
public class sylanixRoleInfo
{
    public string gameName;      //游戏名┋Not null
    public long roleID;          //角色标识  ┋Not null
    public string roleName;      //角色名 ┋Not null
    public long roleCreateTime;  //角色创建时间  ┋Not null
    public string gender;        //角色性别 ┋Not null
    public long zoneID;          //区服ID ┋Not null
    public string zoneName;      //区服Name   ┋Not null
    public int roleLevel;          //角色级别  ┋Not null
    public long roleCapacity;    //角色战力┋Not null
    public long vcBalance;       //角色游戏币余额┋Not null
    public int vipLevel;           //玩家的vip等级
    public int Power;              //成长值
    public long guildID;         //公会的ID
    public string guildName;     //公会的name
    public int guildLevel;         //公会的等级
    public long guildLeaderID;   //公会会长的id
    public long professionid;    //职业的id
    public string Profession;    //职业的name
    public long partyroleID;     //帮派的id
    public string partyroleName; //帮派的name

}
/// <summary>
/// 角色类型类
/// </summary>
public class sylanixBaType
{
    public string ROLE_TYPE; //角色类型（角色在游戏的位置，例取值：进入游戏权）┋Not null

}
