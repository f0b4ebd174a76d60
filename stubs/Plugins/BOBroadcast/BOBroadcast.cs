// Stand-in for the BOBroadcast ReplayKit plugin (iOS screen broadcasting): native only, so here it is unavailable and never broadcasts.
using System;
using UnityEngine;

public class BOBroadcast
{
    static BOBroadcast instance;

    public static BOBroadcast Instance { get { return instance ?? (instance = new BOBroadcast()); } }

    /// <summary>ReplayKit broadcasting exists only on iOS devices.</summary>
    public static bool Available { get { return false; } }

    public bool Broadcasting { get; private set; }

    public bool BroadcastStreaming { get; private set; }

    public bool UseCam { get; set; }

    public bool UseMic { get; set; }

    public Rect? CamViewRect { get; set; }

    public Action OnServiceSelected;

    public Action OnServiceSeletedFailed;

    string error = "";

    /// <summary>The bundle id of the selected broadcast service: none is ever selected here.</summary>
    public string ServiceBundleID() { return null; }

    public string GetError() { return error; }

    public void SelectService()
    {
        error = "ReplayKit broadcasting is not available";
        if (OnServiceSeletedFailed != null) OnServiceSeletedFailed();
    }

    public void BroadcastStart() { error = "ReplayKit broadcasting is not available"; }

    public void BroadcastFinish() { Broadcasting = false; BroadcastStreaming = false; }

    public void BroadcastPause() { BroadcastStreaming = false; }

    public void BroadcastResume() { error = "ReplayKit broadcasting is not available"; }

    public void ShowBroadcastCam() { }

    public void HideBroadcastCam() { }
}
