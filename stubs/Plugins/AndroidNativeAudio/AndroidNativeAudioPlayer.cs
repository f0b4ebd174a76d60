// Stand-in for the Android native audio player plugin (low-latency sound pools, one per audio type): nothing is heard;
// it keeps the loaded clips with their sound ids, their volume and whether each is playing or paused.
using System.Collections.Generic;

public static class AndroidNativeAudioPlayer
{
	class Sound
	{
		public int id;
		public string path;
		public float volume = 1f;
		public float rate = 1f;
		public int loop;
		public bool playing;
		public bool paused;
	}

	class Pool
	{
		public int streams;
		public readonly Dictionary<string, Sound> sounds = new Dictionary<string, Sound>();
	}

	static readonly Dictionary<NativeAudioType, Pool> pools = new Dictionary<NativeAudioType, Pool>();
	static int nextId = 1;

	static Pool Get(NativeAudioType type)
	{
		Pool pool;
		if (!pools.TryGetValue(type, out pool))
			pools[type] = pool = new Pool();
		return pool;
	}

	static Sound Find(string id, NativeAudioType type)
	{
		Sound sound;
		return Get(type).sounds.TryGetValue(id, out sound) ? sound : null;
	}

	public static void Initialize(int soundNumber, NativeAudioType type)
	{
		Get(type).streams = soundNumber;
	}

	public static void Load(string id, string directory, NativeAudioType type)
	{
		if (Find(id, type) == null)
			Get(type).sounds[id] = new Sound { id = nextId++, path = directory };
	}

	public static void Load(string id, string path, string file, NativeAudioType type)
	{
		Load(id, path + file, type);
	}

	public static bool IsLoaded(string id, NativeAudioType type)
	{
		return Find(id, type) != null;
	}

	/// <summary>The sound id of a loaded clip; 0 when it is not loaded.</summary>
	public static int GetSoundIdByClipName(string id, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		return sound != null ? sound.id : 0;
	}

	public static void Unload(string id, NativeAudioType type)
	{
		Get(type).sounds.Remove(id);
	}

	public static void UnLoadAll(NativeAudioType type)
	{
		Get(type).sounds.Clear();
	}

	public static void SetVolume(string id, float volume, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		if (sound != null) sound.volume = volume;
	}

	/// <summary>Plays a loaded clip (loop: 0 once, -1 for ever) at a volume and a rate (pitch).</summary>
	public static void Play(string id, float volume, int priority, int loop, float rate, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		if (sound == null) return;
		sound.volume = volume;
		sound.loop = loop;
		sound.rate = rate;
		sound.playing = true;
		sound.paused = false;
	}

	public static void Pause(string id, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		if (sound != null && sound.playing) sound.paused = true;
	}

	public static void Resume(string id, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		if (sound != null) sound.paused = false;
	}

	public static void Stop(string id, NativeAudioType type)
	{
		Sound sound = Find(id, type);
		if (sound != null) sound.playing = sound.paused = false;
	}

	public static void PauseAll(NativeAudioType type)
	{
		foreach (Sound s in Get(type).sounds.Values) if (s.playing) s.paused = true;
	}

	public static void ResumeAll(NativeAudioType type)
	{
		foreach (Sound s in Get(type).sounds.Values) s.paused = false;
	}
}
