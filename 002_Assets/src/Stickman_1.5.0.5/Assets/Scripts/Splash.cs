/*
 * Start waits half a second in scaled time and then loads the Init scene through SceneLoader. A
 * separate coroutine downloads the url field with WWW and logs the response size once the download
 * finishes.
 */
using RinoDebug.Base;
using RinoDebug.Module;
using Client;
using Client.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using SmartLocalization;
using Elvizo;
using AssetBundles;
using UnityEngine.Events;
using Client.GameMain;
using GameML;
using System.Net.Security;
using UnityEngine.EventSystems;
using Sapi;
using Jackpot;
using Timer;
using Common;
using pelvivel;

public class Splash : MonoBehaviour {

	public string url = "http://203.0.113.10/Android/updateinfo.xml?YOUR_UPDATE_KEY";
    // Use this for initialization
    void Start () {
        StartCoroutine(LoadInitSceneAfterDelay());

    }
    IEnumerator LoadInitSceneAfterDelay()
    {
        // WaitForSeconds follows Time.timeScale, so a time scale of 0 would hold the scene load.
        yield return new WaitForSeconds(0.5f);
        SceneLoader.LoadLevel((int)Scenes.Init, false);

    }

    IEnumerator FetchUpdateInfo()
    {
        WWW www = new WWW(url);
        yield return www;

        Debuger.Log(LOGID.Old, www.size);
    }

}
