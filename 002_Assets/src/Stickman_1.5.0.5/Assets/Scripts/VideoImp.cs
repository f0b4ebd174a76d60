/*
 * Three static delegates act as events, and each static method invokes its delegate only when it
 * has subscribers. VideoAPI attaches and detaches the handlers.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using Common;
using AssetBundles;
using Client.Task;

public class VideoImP
{
	public static Action showvideoEvent;
	public static Action closevideoEvent;
	public static Action getTimeEquieEvent;

	public VideoImP()
	{

	}

	public static void showVideo()
	{
		// A delegate with no subscribers is null, so invoking it without this check would throw
		// NullReferenceException.
		if (showvideoEvent != null)
		{
			showvideoEvent();
		}
	}

	public static void closeVideo()
	{
		if (closevideoEvent != null)
		{
			closevideoEvent();
		}
	
	}

	public static void getTimeEquie()
	{
		if (getTimeEquieEvent != null)
		{
			Debuger.Log(LOGID.Old,"啦啦");
			getTimeEquieEvent();
		}
	
	}


}
