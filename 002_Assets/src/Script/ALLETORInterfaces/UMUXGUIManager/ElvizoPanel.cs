using UnityEngine;
using ALLETOR.GuiManager;
using System.Collections.Generic;

public class ElvizoPanel : GuiAnimatorControlledByPanel {

	// The camera the audio listener follows while this panel is open (none: it stays where it is).
	public GameObject audioListenerCamera { get; set; }

	protected virtual void Awake()
	{
		Init();
	}

	protected internal override void OnOpened(Dictionary<object, object> messages = null)
	{
		base.OnOpened(messages);
		AudioListenerManager listener = AudioListenerManager.Instance;
		if (audioListenerCamera != null && listener != null) {
			listener.lastAudioListenerCamera = listener.transform.parent != null ? listener.transform.parent.gameObject : null;
			listener.SetTargetCam(audioListenerCamera);
		}
	}

	protected internal override void OnWillClosed(string id)
	{
		base.OnWillClosed(id);
		AudioListenerManager listener = AudioListenerManager.Instance;
		if (audioListenerCamera != null && listener != null && listener.lastAudioListenerCamera != null) {
			listener.SetTargetCam(listener.lastAudioListenerCamera);
		}
	}
}
