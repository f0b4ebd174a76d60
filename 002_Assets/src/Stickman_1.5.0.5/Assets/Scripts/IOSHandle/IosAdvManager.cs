using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using Elvizo;
using Client.UI;
using Client.GameMain;
using DG.Tweening;
using Client.UI.UICommon;
using AssetBundles;
using System;

public class IosAdvManager : AbsBehaviour<IosAdvManager>
{
    private string gameId = "gamegsapp003";
    private string version = "4.0.0";
    private string channelId = "gamegsappch026";
    private string spacing = "below";


    System.TimeSpan oneDay = new System.TimeSpan(1, 0, 0, 0);

    public static bool videoIsLoad = false;
    public static bool insterstitIsLoad = false;
    public static bool bannerIsShow = false;
    public static bool nativeIsShow = false;
    public static bool videoClose = false;
    public static bool videoShow = false;
    public static bool insterstitsShow = false;
    public static bool insterstitsClose = false;
    public static bool clearancecheckpoint = false;
    //mac恢复所需要的数据
    public static List<string> macRecovery = new List<string>();




    
    void Awake()
    {
      
        setObjName(gameObject.name);
        initAdv(gameId, version, channelId, spacing);
    }
    /// <summary>
    /// 对比是否超过24小时
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public bool isOneDay(DateTime startTime, DateTime endTime)
    {
        Debug.Log(startTime - endTime + "计算出来的差值");
        Debug.Log((startTime - endTime) >= oneDay);

        return (startTime - endTime) >= oneDay;
    }
    
    /// <summary>
    /// 调用公告
    /// </summary>
    public void macNotice()
    {
        Debug.Log("调用公告");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

	/// <summary>
	/// 初始化统计
	/// </summary>
	public void macInitTD()
	{
		Debug.Log("初始化统计");

#if UNITY_EDITOR
		Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
		Debug.Log( "ios 设备");
#endif
	}
    
    /// <summary>
    /// 设置当前对象
    /// </summary>
    /// <param name="currentObjName"></param>
    public void setObjName(string currentObjName)
    {
		Debug.Log("设置当前对象的名称");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void initAdv(string gameId, string version, string channelId,string sapcing)
    {
		Debug.Log("初始化调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void showInterstit()
    {
		Debug.Log("插屏广告调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    /// <summary>
    /// 展示视频广告
    /// </summary>
    public void showVedio()
    {
		Debug.Log("视频广告调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    /// <summary>
    /// 展示广告条
    /// </summary>
    public void showBanner()
    {
		Debug.Log("广告条调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    //关闭广告条

    public void closeBanner()
    {
		Debug.Log("广告条调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }

    /// <summary>
    /// 展示原生广告
    /// </summary>
    public void showNative()
    {
		Debug.Log("原生调用日志");

#if UNITY_EDITOR
        Debug.Log("pc 设备");
#elif UNITY_ANDROID
		Debug.Log("android 设备");
#elif UNITY_IPHONE
        Debug.Log( "ios 设备");
#endif
    }



    #region 广告平台回调
    public void videoRequstSuc(string str)
    {
        if (str == "v_suc")
        {
            videoIsLoad = true;
            Debug.Log("v_suc");
        }
    }
    public void videoRequseFinish(string str)
    {

        if (str == "v_finish")
        {
            videoShow = true;
            
        }
        else {
            videoShow = false;
        }
    }
    public void videoRequestClose(string str)
    {

        if (str == "v_clsoe")
        {
            videoClose = true;
            Debug.Log("v_close");
        }
        else {
            videoClose = false;
        }
    } 
    public void videoRequstFaild(string str)
    {
        if (str == "v_faild")
        {
            Debug.Log("v_faild");
        }
    }
    public void videoRequstWill(string str)
    {
        if (str == "v_will")
        {
        }
    } 
    public void videoRequstClick(string str)
    {
        if (str == "v_click")
        {
            Debug.Log("v_click");
        }
    }
    //bannner 
    public void bannerRequstStart(string str)
    {
        if (str == "b_start")
        {
            Debug.Log("b_start");
        }

    } 
    public void bannerRequstSuc(string str)
    {
        if (str == "b_suc")
        {
            bannerIsShow = true;
            Debug.Log("b_suc");
        }
    } 
    public void bannerRequstFail(string str)
    {
        if (str == "b_fail")
        {
            Debug.Log("b_fail");
        }
    } 
    public void bannerRequstClick(string str)
    {
        if (str == "b_click")
        {
            Debug.Log("b_click");
        }
    } 
    public void bannerRequstClose(string str)
    {
        if (str == "b_close")
        {
            Debug.Log("b_close");
        }
    }

    //插屏
    public void intertitRequstFail(string str)
    {
        if (str == "c_fail")
        {
            Debug.Log("c_fail");
        }
    }
    public void intertitRequstSuc(string str)
    {
        
        if (str == "c_suc")
        {
            insterstitIsLoad = true;
            Debug.Log("c_suc");
        }

    } 
    public void intertitRequstFinish(string str)
    {
        if (str == "c_finish")
        {
        }
        else {
            insterstitsShow = false;
        }
    } 
    public void intertitRequstClose(string str)
    {
        if (str == "c_close")
        {
        }
        else {
            insterstitsClose = false;
        }
    } 
    public void intertitRequstClick(string str)
    {
        if (str == "c_click")
        {
            Debug.Log("c_click");
        }
    }

    /// <summary>
    /// 原生广告success
    /// </summary>
    /// <param name="str"></param>
    public void nativeSuc(string str)
    {
        if (str == "Y_suc")
        {
            Debug.Log("Y_suc");
            nativeIsShow = true;
        }
    }

    /// <summary>
    /// 原生广告fail
    /// </summary>
    /// <param name="str"></param>
    public void nativeFail(string str)
    {
        if (str == "Y_fail")
        {
            Debug.Log("Y_fail");
        }
    }

    /// <summary>
    /// 用来清空恢复列表
    /// </summary>
    /// <param name="str"></param>
    public void clearmacRecovery(string str)
    {
        Debug.Log("清空列表"+str);
        macRecovery.Clear();
    }


    /// <summary>
    /// 取消加载界面
    /// </summary>
    /// <param name="str"></param>
    public void loadingmacRecovery(string str)
    {
        Debug.Log("取消加载界面"+str);
        //取消加载界面
        DlgCommonLoading.singleton.SetVisible(false);

        NotifyController.Instance.NotifyTip("恢复成功", true);

        PlayerPrefs.SetInt("recoveryType", 1);

        string recoveyStr = string.Empty;

        foreach (string recoveryId in IosAdvManager.macRecovery)
        {
            recoveyStr = recoveyStr + iosiap.Instance.getShopName(recoveryId) + " ";
        }

        Debug.Log("需要恢复的东西"+ recoveyStr);
        NotifyController.Instance.NotifyOKDlg("恢复成功", "成功恢复 " + recoveyStr, null, "Normal");
    }


    /// <summary>
    /// 获取mac中己购买列表
    /// </summary>
    /// <param name="str"></param>
    public void getMacRecovery(string str) {
        Debug.Log("收到了已经购买的非消耗性装备ID"+str);
        macRecovery.Add(str);
        Debug.Log("添加的数量"+ macRecovery.Count);
    }


    /// <summary>
    /// 用来判断引导页中是否购买过传递过来的装备id
    /// </summary>
    /// <param name="shopname"></param>
    /// <returns></returns>
    public bool getbuy(string shopname)
    {
        Debug.Log("添加的数量"+ macRecovery.Count+"传递过来的ID"+shopname);

        bool isBuy = false;

        if (macRecovery.Count > 0)
        {
            foreach (string shopName in IosAdvManager.macRecovery)
            {
                if (shopName == shopname)
                {
                    isBuy = true;
                    break;
                }
            }
        }
        else {
            isBuy = false;
        }

       

        return isBuy;
    }
    /// <summary>
    /// 获取时间戳
    /// </summary>
    /// <returns></returns>
    public static string  GetTimeStamp(bool bflag)
    {
        System.TimeSpan cha = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        string t = string.Empty;
        if (bflag)
        {
            long minutes = System.Convert.ToInt64(cha.TotalMinutes);
            t = minutes.ToString();
        }
        else {
            t = System.Convert.ToInt64(cha.TotalMilliseconds).ToString();
        }

        Debug.Log("获取的当前分钟"+t);

        return t;
    }
    #endregion

}
