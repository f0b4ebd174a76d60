using UnityEngine;

// The sound effects of the menus and dialogs: each Play* plays its clip (Resources "Sounds/UI/<name>") once.
public class AudioManager : MonoBehaviour
{
	static AudioManager s_instance;

	AudioSource m_source;

	public static AudioManager singleton
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<AudioManager>();
			}
			return s_instance;
		}
	}

	void Awake()
	{
		m_source = gameObject.AddComponent<AudioSource>();
	}

	public void PlayNetural() { Play("Neutral"); }

	public void PlayNegative() { Play("Negative"); }

	public void PlayPositive() { Play("Positive"); }

	public void PlayRevieCount() { Play("ReviveCount"); }

	public void PlayPickPoint() { Play("PickPoint"); }

	public void PlayLeagueRelay() { Play("LeagueRelay"); }

	public void PlayItemAppear() { Play("ItemAppear"); }

	public void PlayChestOpen() { Play("ChestOpen"); }

	public void PlayArenaGameWin() { Play("ArenaGameWin"); }

	public void PlayArenaGameLose() { Play("ArenaGameLose"); }

	void Play(string clipName)
	{
		m_source.clip = Resources.Load<AudioClip>("Sounds/UI/" + clipName);
		m_source.volume = NativeAudioSource.GetGameSoundVolume();
		m_source.Play();
	}
}
