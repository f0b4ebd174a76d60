/*
 * Translates between in-game shop IDs and product IDs that carry a _CN suffix, and looks up
 * Chinese display names for product IDs. getProductID and geShopID are inverse switches over the
 * same seventeen items, so a shop ID sent through getProductID comes back unchanged through
 * geShopID. reCoverys hands NotifyController a restore title, a message about which purchases are
 * restored, and reCoveryNotif as the OK callback. No state is kept between calls.
 */
using UnityEngine;
using Client.UI;
using Common;
using Client.UI.UtilityDialog;
using Elvizo;

public class iosiap : AbsBehaviour<iosiap>
{

    public iosiap()
    {

    }
   #region IOS引用库方法

    public void iosbuyshop(string productID, string shopID)
    {

    }
    public void payTDs(string orderid, string iapid, double amount, string currencyType, double virtualAmount, string paymentType)
    {
    }
    public void reCoverys()
    {
            // The message says purchased avatars, characters and the newbie pack are restored,
            // while gold, gems and other consumables already bought are not, and that the player
            // should check the matching screen afterwards.
            NotifyController.Instance.NotifyOKCancelDlg( "内购恢复", "恢复已经购买的头像，角色，新手礼包。已经购买的金币，钻石，等消耗性装备不会被恢复，恢复成功之后，请前往对应界面查看。", reCoveryNotif, null);

    }
    public void reCoveryNotif()
    {

    }


  //返回iapID
    public string getProductID(string shopID)
    {
        // Any shopID that matches no case, null included, falls through the switch and returns the
        // placeholder "iospaytest".
        string iapID = "iospaytest";
        switch (shopID)
        {
            case "elvizo3_gem_20":
                iapID = "elvizo3_gem_20_CN";
                break;
            case "elvizo3_gem_45":
                iapID = "elvizo3_gem_45_CN";
                break;
            case "elvizo3_gem_120":
                iapID = "elvizo3_gem_120_CN";
                break;
            case "elvizo3_gem_300":
                iapID = "elvizo3_gem_300_CN";
                break;
            // This pair is not name-for-name: elvizo3_gem_600 becomes elvizo3_gem_750_CN, and
            // geShopID maps that product ID back to elvizo3_gem_600, so the round trip still
            // holds.
            case "elvizo3_gem_600":
                iapID = "elvizo3_gem_750_CN";
                break;
            case "elvizo3_cha_pikachu":
                iapID = "elvizo3_cha_pikachu_CN";
                break;
            case "elvizo3_cha_mouse":
                iapID = "elvizo3_cha_mouse_CN";
                break;
            case "elvizo3_cha_tiger":
                iapID = "elvizo3_cha_tiger_CN";
                break;
            case "elvizo3_cha_bunny":
                iapID = "elvizo3_cha_bunny_CN";
                break;
            case "elvizo3_cha_pumpkin":
                iapID = "elvizo3_cha_pumpkin_CN";
                break;
            case "elvizo3_cha_snowman":
                iapID = "elvizo3_cha_snowman_CN";
                break;
            case "elvizo3_cha_puffer":
                iapID = "elvizo3_cha_puffer_CN";
                break;
            case "elvizo3_avatar_wizard_r":
                iapID = "elvizo3_avatar_wizard_r_CN";
                break;
            case "elvizo3_avatar_loli_r":
                iapID = "elvizo3_avatar_loli_r_CN";
                break;
            case "elvizo3_avatar_naruto_r":
                iapID = "elvizo3_avatar_naruto_r_CN";
                break;
            // Bundles change prefix as well as suffix, e.g. elvizo3_bundle_newbie becomes
            // elvizo3_package_newbie_CN, and geShopID undoes both changes.
            case "elvizo3_bundle_newbie":
                iapID = "elvizo3_package_newbie_CN";
                break;
            case "elvizo3_bundle_dailycoin":
                iapID = "elvizo3_package_dailycoin_CN";
                break;

        }

        return iapID;

    }

    //返回shopid
    public string geShopID(string shopID)
    {
        // Despite the parameter name, shopID here takes a _CN product ID and the result is the
        // shop ID; unmatched or null input returns "iospaytest".
        string iapID = "iospaytest";
        switch (shopID)
        {

            case "elvizo3_gem_20_CN":
                iapID = "elvizo3_gem_20";
                break;
            case "elvizo3_gem_45_CN":
                iapID = "elvizo3_gem_45";
                break;
            case "elvizo3_gem_120_CN":
                iapID = "elvizo3_gem_120";
                break;
            case "elvizo3_gem_300_CN":
                iapID = "elvizo3_gem_300";
                break;
            case "elvizo3_gem_750_CN":
                iapID = "elvizo3_gem_600";
                break;
            case "elvizo3_cha_pikachu_CN":
                iapID = "elvizo3_cha_pikachu";
                break;
            case "elvizo3_cha_mouse_CN":
                iapID = "elvizo3_cha_mouse";
                break;
            case "elvizo3_cha_tiger_CN":
                iapID = "elvizo3_cha_tiger";
                break;
            case "elvizo3_cha_bunny_CN":
                iapID = "elvizo3_cha_bunny";
                break;
            case "elvizo3_cha_pumpkin_CN":
                iapID = "elvizo3_cha_pumpkin";
                break;

            case "elvizo3_cha_snowman_CN":
                iapID = "elvizo3_cha_snowman";
                break;
            case "elvizo3_cha_puffer_CN":
                iapID = "elvizo3_cha_puffer";
                break;
            case "elvizo3_avatar_wizard_r_CN":
                iapID = "elvizo3_avatar_wizard_r";
                break;
            case "elvizo3_avatar_loli_r_CN":
                iapID = "elvizo3_avatar_loli_r";
                break;
            case "elvizo3_avatar_naruto_r_CN":
                iapID = "elvizo3_avatar_naruto_r";
                break;
            case "elvizo3_package_newbie_CN":
                iapID = "elvizo3_bundle_newbie";
                break;
            case "elvizo3_package_dailycoin_CN":
                iapID = "elvizo3_bundle_dailycoin";
                break;
        }

        return iapID;


    }

    //返回getShopName
    public string getShopName(string shopID)
    {
        // Only character, avatar and newbie-package product IDs have names here; gem IDs and
        // elvizo3_package_dailycoin_CN fall through like unknown input, e.g. elvizo3_gem_20_CN
        // yields "iospaytest".
        string iapID = "iospaytest";
        switch (shopID)
        {

            case "elvizo3_cha_pikachu_CN":
                iapID = "墨丘丘";
                break;
            case "elvizo3_cha_mouse_CN":
                iapID = "墨米米";
                break;
            case "elvizo3_cha_tiger_CN":
                iapID = "墨糊糊";
                break;
            case "elvizo3_cha_bunny_CN":
                iapID = "墨屠屠";
                break;
            case "elvizo3_cha_pumpkin_CN":
                iapID = "墨杰克";
                break;

            case "elvizo3_cha_snowman_CN":
                iapID = "墨雪雪";
                break;
            case "elvizo3_cha_puffer_CN":
                iapID = "墨刺头";
                break;
            case "elvizo3_avatar_wizard_r_CN":
                iapID = "大魔导师";
                break;
            case "elvizo3_avatar_loli_r_CN":
                iapID = "偶像少女";
                break;
            case "elvizo3_avatar_naruto_r_CN":
                iapID = "迷你忍者";
                break;
            case "elvizo3_package_newbie_CN":
                iapID = "新手礼包";
                break;


        }

        return iapID;


    }
#endregion


}
