/*
 * Declares the behaviour type DlgArenaMain is bound to; it adds no members.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;


[System.Serializable]
public class DlgArenaMainBehaviour : DlgBehaviourBase
{

}
