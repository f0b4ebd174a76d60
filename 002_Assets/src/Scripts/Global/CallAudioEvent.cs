using UnityEngine;
using System;

/// <summary>
/// On a character: its animation events play, stop and pause sounds through AudioEvents. Only an enabled one sends them,
/// so that only the character in front makes sounds.
/// </summary>
public class CallAudioEvent : MonoBehaviour {

	public static Action<SoundType, Transform> OnPlaySound = (type, trans) => { };
	public static Action<SoundType> OnStopSound = (type) => { };
	public static Action<SoundType> OnPauseSound = (type) => { };

	public void PlaySound (SoundType type) {
		if (enabled)
			OnPlaySound (type, transform);
	}

	public void StopSound (SoundType type) {
		if (enabled)
			OnStopSound (type);
	}

	public void PauseSound (SoundType type) {
		if (enabled)
			OnPauseSound (type);
	}
}
