#region using

using DG.Tweening;
using Client.DataModel;
using Elvizo;
using Common;
using pelvivel.sound;
using Service;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Client.GameMain;

#endregion using

namespace Client.UI
{
    /// <summary>
    /// 竞技模式开始UI
    /// </summary>
    public class DlgArenaMain :  UICommon.DlgBase<DlgArenaMain, DlgArenaMainBehaviour>
    {
    }
}
