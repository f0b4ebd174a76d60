/*
 * Declares MainTime as an AbsBehaviour<MainTime> subclass that adds no members.
 */
using UnityEngine;
using Elvizo;
using Common;
using Client.UI;
using Client.GameMain;

public class MainTime : AbsBehaviour<MainTime> {
}
