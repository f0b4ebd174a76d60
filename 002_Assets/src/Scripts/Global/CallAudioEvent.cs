using UnityEngine;
using System;

/// <summary>
/// On a character: the actions through which AudioEvents is asked to play, stop and pause its sounds.
/// </summary>
public class CallAudioEvent : MonoBehaviour {

	public static Action<SoundType, Transform> OnPlaySound = (type, trans) => { };
	public static Action<SoundType> OnStopSound = (type) => { };
	public static Action<SoundType> OnPauseSound = (type) => { };
}
