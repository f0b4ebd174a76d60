/*
 * Connects game, menu and scripted audio events to the NativeSourceManager player. Start
 * instantiates the audio database, preloads a few sounds and subscribes to static events, and
 * OnDestroy removes those subscriptions. Menu start rebuilds the players and plays the stored menu
 * track. Game initialization preloads the chosen track, character sounds and recorded voices
 * through coroutines. Wherever a sound has an equivalent voice entry that the player has recorded,
 * listed in SaveManager.ExistsVoiceMakers, the voice plays in place of the sound.
 */
using UnityEngine;
using System.Collections;

using System.IO;
using System;
using System.Collections.Generic;
public partial class AudioEvents : MonoBehaviour {
	
	public AudioDatabase audioDatabasePrefab;
	[HideInInspector]
	public AudioDatabase audioDatabase;
	
	public NativeSourceManager player;

	public CharacterSoundsManager characterSoundsManager;

	MusicType ingameEasyMusic = MusicType.Laboratory001;

	private static MusicType menuMusic;
	public static MusicType MenuMusic
	{
		get { return menuMusic; }
	}

	// Use this for initialization
	void Start () {
		Initialize ();
	}
	
	void OnDestroy() {
		Release ();
	}

	void Initialize(){

        if (audioDatabasePrefab != null) {
			// Awake on the new copy assigns the static AudioDatabase instance, so later
			// AudioDatabase.Instance calls refer to this child copy.
			audioDatabase = Instantiate(audioDatabasePrefab);
			audioDatabase.transform.parent = transform;
		}

		player.Initialize (3, NativeAudioType.Sound);
		player.Load (SoundType.Game_StartAnim);
		player.Load (SoundType.Game_EndAnim);
		player.Load (SoundType.Game_Blob_Reveal);
		player.Load (SoundType.Game_Checkpoint);

		// Each subscription here is undone in Release. Both methods reach MenuController.Instance,
		// so it must exist at start and at destroy.
		MenuController.Instance.onMenuStarted += OnMenuStarted;
		ResultsPanel.onCoinDoubledAnimation += OnCoinDoubledAnimation;
		// Event call audioEvents
		CallAudioEvent.OnPlaySound += OnPlaySoundCallAudioEvent;
		CallAudioEvent.OnStopSound += OnStopSoundCallAudioEvent;
		CallAudioEvent.OnPauseSound += OnPauseSoundCallAudioEvent;
    }

	void OnPauseSoundCallAudioEvent (SoundType obj) {
		player.Pause (obj);
	}

	void OnStopSoundCallAudioEvent (SoundType obj) {
		player.Stop (obj);
	}

	void OnPlaySoundCallAudioEvent (SoundType obj, Transform trans) {
			
		// The sound is loaded on every request before playing, so callers need not preload it.
		player.Load(obj);

		// The pitch stays at the default 4f unless the entry enables randomPitch. For example,
		// with bounds (0.8, 1.2) the pitch is drawn from that range. If the database has no entry
		// for the type, nothing plays even though the sound was loaded.
		float pitch = 4f;
		AudioDatabase.SoundEntry data = AudioDatabase.Instance.GetAudioData (obj);
		if (data != null) {
			if (data.randomPitch) {
				pitch = UnityEngine.Random.Range(data.minMaxPitch.x, data.minMaxPitch.y);
			}
			player.Play(obj, trans, pitch);
		}
	}

	void Release(){
        
		// The panels are null until InitializeMenuAudio has found them, so their handlers are
		// detached only when they exist.
		if( musicSelectPanel != null ){
			musicSelectPanel.OnPlaySample -= OnPlaySample;
			musicSelectPanel.OnStopSample -= OnStopSample;
			musicSelectPanel.onMusicSelectOpened -= OnMusicSelectOpened;
			musicSelectPanel.onMusicSelectClosed -= OnMusicSelectClosed;
		}

		if( voicemakerPanel != null ){
			voicemakerPanel.onVoicemakerOpened -= OnMusicSelectOpened;
			voicemakerPanel.onVoicemakerClosed -= OnMusicSelectClosed;
		}
       
		MenuController.Instance.onMenuStarted -= OnMenuStarted;
		ResultsPanel.onCoinDoubledAnimation -= OnCoinDoubledAnimation;
		// Event call audioEvents
		CallAudioEvent.OnPlaySound -= OnPlaySoundCallAudioEvent;
		CallAudioEvent.OnStopSound -= OnStopSoundCallAudioEvent;
		CallAudioEvent.OnPauseSound -= OnPauseSoundCallAudioEvent;
    }
	
  
	public void InitializeMenuAudio()
	{
        ALLETOR.GuiManager.GuiPanel panel;
		// The panels are looked up by id only on the first call and cached after that. Both must
		// be loaded before this runs, because the subscriptions below dereference them.
		if( musicSelectPanel == null ){
			panel = ALLETOR.GuiManager.GuiPanelManager.Instance.GetLoadedPanelWithId("MusicSelectPanel").panel;
			if( panel != null ){
				musicSelectPanel = panel.GetComponent<MusicSelectPanel>();
			}
		}
		if( voicemakerPanel == null ){
			panel = ALLETOR.GuiManager.GuiPanelManager.Instance.GetLoadedPanelWithId("Voicemaker Panel").panel;
			if( panel != null ){
				voicemakerPanel = panel.GetComponent<VoicemakerPanelController>();
			}
		}


		musicSelectPanel.OnPlaySample += OnPlaySample;
		musicSelectPanel.OnStopSample += OnStopSample;
		musicSelectPanel.onMusicSelectOpened += OnMusicSelectOpened;
		musicSelectPanel.onMusicSelectClosed += OnMusicSelectClosed;
		voicemakerPanel.onVoicemakerOpened += OnMusicSelectOpened;
		voicemakerPanel.onVoicemakerClosed += OnMusicSelectClosed;

		// Every music, sound and voice is unloaded before the players are re-initialized, so the
		// menu starts with only the menu track loaded.
		player.UnloadAll(NativeAudioType.Music);
		player.UnloadAll(NativeAudioType.Sound);
		player.UnloadAll(NativeAudioType.Voice);

		player.Initialize (1, NativeAudioType.Music);
		player.Initialize (3, NativeAudioType.Sound);
		player.StopAllMusic ();
		player.Load(new MusicType[] { MusicType.Menu001 });

		string key = "Audio.MenuMusic";
		// The stored int is cast to MusicType. When the key is absent, enum value 1 is used.
		menuMusic = (MusicType)PlayerPrefs.GetInt (key, 1);
		// 음악 재생.
		player.Play (menuMusic, 1, false);
		PlayerPrefs.SetInt(key,menuMusic == MusicType.Menu001 ? 1 : 1);
		PlayerPrefs.Save();
    }

	public void InitializeGameAudio(MusicType selectedMusic, bool isRestarted = false)
	{
		if (!isRestarted) {
			// Subscriptions happen only on the first start, so a restart does not attach each
			// handler a second time.
			GameController.Instance.onGameStarted += OnGameStarted;
			GameController.Instance.onCheckpoint += OnCheckpoint;
			GameController.Instance.onGameEnded += OnGameEnded;
			GameController.Instance.onInitialized += OnGameInitialized;
			Debuger.Log (LOGID.Old, "GameController.Instance.ballController.onBallAction");
			GameController.Instance.ballController.onBallAction += OnBallAction;
			GameController.Instance.onBallAppeared += OnBallAppeared;
			GameController.Instance.onPickup += OnPickUp;
			GameController.Instance.onMusicSelected += OnChangeIngameMusicType;
		}

		ingameEasyMusic = selectedMusic;
		// The music fade lasts one beat of the current timeline.
		player.musicFadeTime = BeatController.Instance.Timeline.GetBeatLength ();
	}

	private bool IsActiveSlotMachinePanel(){

		return false;
	}
    #region Play To SoundType

    /// <summary>
    /// resulte가 음성이 있을경우 음성, 기존 사운드 타입을 실행 할수 있다.
    /// </summary>
    /// <param name="type"></param>
    void PlaySoundOrVoice(SoundType type, float pitchIn = 4f)
    {
        float pitch;
        VoiceType? voiceType = (VoiceType?)GetEqualsVoice(type, out pitch);

        if (voiceType != null && ExitsVoice((VoiceType)voiceType))
        {
            player.Play(voiceType, pitch);
        }
        else
        {
            player.Play(type, null, pitchIn);
        }
    }

    /// <summary>
    /// resulte가 음성이 있을경우 음성, 기존 사운드 타입을 중지 할수 있다.
    /// </summary>
    /// <param name="type"></param>
    void StopSoundOrVoice(SoundType type)
    {
        float pitch;
        VoiceType? voiceType = (VoiceType?)GetEqualsVoice(type, out pitch);

        // The voice is stopped only if it is actually playing. Otherwise the sound type is
        // stopped, which covers the case where the sound played instead of the voice.
        if (voiceType != null && ExitsVoice((VoiceType)voiceType) && player.IsPlaying((VoiceType)voiceType))
        {
            player.Stop((VoiceType)voiceType);
        }
        else
        {
            player.Stop(type);
        }
    }

    /// <summary>
    /// 음성이 팩에있는지 체크
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    bool ExitsVoice(VoiceType type)
    {
        return SaveManager.Instance.ExistsVoiceMakers.Contains(type);
    }

    /// <summary>
    /// 음성파일이 정상적으로 들어있는지 체크
    /// </summary>
    void CkeckVoiceFiles()
    {
        string path = Application.persistentDataPath + "/Voice/";

        string nameWAV;

        foreach (VoiceType type in Enum.GetValues(typeof(VoiceType)))
        {
            nameWAV = type.ToString() + ".wav";
            if ( !File.Exists(path + nameWAV) && ExitsVoice(type))
            {
                while (SaveManager.Instance.ExistsVoiceMakers.Remove(type));
                continue;
            }


            if (File.Exists(path + nameWAV) && !ExitsVoice(type))
            {
                SaveManager.Instance.ExistsVoiceMakers.Add(type);
                continue;
            }
        }
    }


    /// <summary>
    /// 팩안에 음성정보가 있는지 체크
    /// </summary>
    /// <param name="soundType"></param>
    /// <param name="pitch"></param>
    /// <returns></returns>
    VoiceType? GetEqualsVoice(SoundType soundType, out float pitch)
    {
        VoiceType? voiceType = null;

        foreach (var i in AudioDatabase.Instance.voiceEntrties)
        {
            if (i.eqvivalentSoundType == soundType)
            {
                voiceType = i.type;
                break;
            }
        }
        

        if (voiceType != null)
        {
            foreach (VoiceType type in SaveManager.Instance.ExistsVoiceMakers)
            {
                if (type == (VoiceType)voiceType)
                {
                    AudioDatabase.VoiceEntry entry = AudioDatabase.Instance.GetAudioData(type);

                    pitch = UnityEngine.Random.Range(entry.minPitch, entry.maxPitch);
                    return voiceType;
                }
            }
        }

        pitch = 4;

        return null;
    }

    #endregion
}

/* ===============================================================
AudioEvents_Menu
*/
public partial class AudioEvents {
	
	/// <summary>
	/// Cached by InitializeMenuAudio and read by Release to detach handlers.
	/// </summary>
	MusicSelectPanel musicSelectPanel;
	VoicemakerPanelController voicemakerPanel;

	void OnSkipAnimations(){

		player.Stop (SoundType.Game_StartAnim);
		player.Stop (SoundType.Game_EndAnim);
	}

	void OnSavedVoice(VoiceType type){
		
		// Unloading first makes the player read the newly saved voice file again instead of
		// keeping the old clip.
		player.Unload (type);
		player.Load(type);
		player.Load(type);
    }
	
	void OnWillCloseMusicSelectGUI(){
		
		player.StopAllMusic ();
		player.Play (MusicType.Menu001, 1, false);
		
		StartCoroutine(LoadAllVoice(true));
	}
	
	void OnPlaySample(MusicType t){
		// Stopping first makes a repeated request start the sample over.
		player.Stop (t);
		player.Play (t, 1);
	}
	
	void OnStopSample(MusicType t){
		player.Stop (t);
	}
	
	void OnMenuStarted()
	{
        InitializeMenuAudio ();
	}
	
	/// <summary>
	/// Shared by the music-select and voicemaker panels: opening either one stops the menu track.
	/// </summary>
	void OnMusicSelectOpened(){
		player.Stop(menuMusic);
	}
	
	/// <summary>
	/// Closing either panel stops all music and starts the stored menu track again.
	/// </summary>
	void OnMusicSelectClosed(){
		player.StopAllMusic ();
		player.Play (menuMusic, 1, false);
	}
	
}


/* ===============================================================
 AudioEvents_Game
 */
public partial class AudioEvents {
	
	bool endGame;
	bool successEndGame;
	bool laneChange;
	bool gameStarted;
	/// <summary>
	/// When this list is null or empty, OnBallAction falls back to the plain character sound.
	/// </summary>
	List<VoiceType> jumpVoiceList;

	void OnCoinDoubledAnimation(){

		StartCoroutine(CoinsUp());
	}
	
	void OnGameInitialized()
	{
		endGame = false;

		// Voice files are synced before LoadAllVoice starts, so loading sees the current recorded
		// list.
		CkeckVoiceFiles();
        GameController.Instance.onGameWillExit += OnGameWillExit;
	
		MusicType[] types;
		GetIngameMusicType (out types);
        
		// Cut Music Load
		try{
            if(AudioDatabase.Instance.GetAudioData(types[0]) != null){
                    int number = 0;
                    if (AudioDatabase.Instance.GetAudioData(types[0]) != null)
                    {
                        number += AudioDatabase.Instance.GetAudioData(types[0]).androidMusicCutsNumber;
                    }
          
                player.Initialize (1, NativeAudioType.Music); //1
                player.Load(types[0], true);
            }
        }catch(Exception e){
            Logger.LogException(e);
        }
        
        // The three coroutines run concurrently and spread loading across frames and short delays.
        StartCoroutine (LoadAllVoice ());
        StartCoroutine(LoadAllCharacterAndGameSound());
        StartCoroutine (PlayStartMachineSound());

	}

	System.Collections.IEnumerator LoadAllCharacterAndGameSound() {
		// Each load is followed by a 0.15 s wait. For example, four character sounds plus the
		// three game sounds take about 1.05 s to finish loading.
		float delay = 0.15f;
		foreach(var sound in characterSoundsManager.GetAllSoundForCharacter(SaveManager.Instance.GetUsedCharacter())) 
		{
			player.Load (sound);
			yield return new WaitForSeconds(delay);
		}

		yield return new WaitForSeconds(delay);
		player.Load (SoundType.SuccessEnd);

		yield return new WaitForSeconds(delay);
		player.Load (SoundType.Game_Die);

		yield return new WaitForSeconds(delay);
		player.Load (SoundType.Game_PickUp_Coin);
	}

	System.Collections.IEnumerator PlayStartMachineSound(){
		// The start sound or voice waits half a second and is skipped on restarts.
		yield return new WaitForSeconds (0.5f);
        if (!GameController.Instance.IsRestarted) {
			PlaySoundOrVoice (SoundType.Game_StartAnim);
		}
    }
	
	void OnGameStarted()
	{
		MusicType[] types;
		GetIngameMusicType (out types);
		
		player.Play (types[0], 0, false);
		
		// Stops whichever of the start voice or start sound is actually playing.
		StopSoundOrVoice( SoundType.Game_StartAnim );

		// gameStarted becomes true 0.1 s after start, so a checkpoint reached in that window makes
		// no sound.
		StartCoroutine (StartSlowGameEvent ());
	}
	
	void OnGameWillExit()
	{
		player.Stop (SoundType.Game_StartAnim);
	}
	
	IEnumerator StartSlowGameEvent(){

		yield return new WaitForSeconds (0.1f);
		gameStarted = true;
	}
	
	void OnCheckpoint(TileData tile){
        if (gameStarted)
        {
			player.Play (SoundType.Game_Checkpoint, null, 4f);
		}
	}

	void OnBallAction(BallAction action)
	{
		// A SpringNow action while laneChange is set only clears the flag and plays nothing.
		if (action.action == BallActionType.SpringNow && laneChange) {
			laneChange = false;
			return;
		}

		#region NewFunction
        CharacterId usedCharacter = SaveManager.Instance.GetUsedCharacter();

        float charactorVolume;
        SoundType? soundType = characterSoundsManager.GetSoundType(usedCharacter, action, out charactorVolume, SoundPlayMode.Normal);
		
		if( soundType != null )
		{
			float pitch;
			VoiceType? voiceType = (VoiceType?)GetEqualsVoice((SoundType)soundType, out pitch);
			// A recorded voice that is in the jump list plays through PlaySoundOrVoice. Otherwise,
			// if the jump list has entries, a random one is picked; its entry pitch is used only
			// when it is recorded, and the earlier pitch is kept otherwise. With no jump list, the
			// plain sound plays with charactorVolume as the third argument.
			if(voiceType != null && jumpVoiceList != null && jumpVoiceList.Contains((VoiceType)voiceType) && ExitsVoice((VoiceType)voiceType)){
				PlaySoundOrVoice ((SoundType)soundType, pitch);
				
			}else if(jumpVoiceList != null && jumpVoiceList.Count > 0){

				voiceType = (VoiceType)jumpVoiceList[UnityEngine.Random.Range(0,jumpVoiceList.Count)];
				foreach(VoiceType type in SaveManager.Instance.ExistsVoiceMakers){
					if(type == voiceType && voiceType != null){

						AudioDatabase.VoiceEntry entry = AudioDatabase.Instance.GetAudioData(type);
						pitch = UnityEngine.Random.Range(entry.minPitch, entry.maxPitch);
						break;
					}
				}

				player.Play(voiceType,pitch);
			}else{
				player.Play(soundType, null, charactorVolume);
			}
		}
		#endregion
	}

    void PlayPitchedRevealSound(CharacterId characterId) {

        float charactorVolume;
        SoundType? soundType = characterSoundsManager.GetSoundType(characterId, new BallAction(BallActionType.Appear), out charactorVolume, SoundPlayMode.Normal);
        PlaySoundOrVoice((SoundType)soundType, charactorVolume);
    }
	
    void OnBallAppeared(CharacterId characterId)
    {
        // The start-animation sound is cut before the reveal plays.
        player.Stop(SoundType.Game_StartAnim);
        PlayPitchedRevealSound(characterId);
    }
	
	void OnPickUp(TileData data) {

		// Coins use the native player. Point pickups make a sound only in relay game mode, and
		// they go through AudioManager instead.
		if (data.pickupData.type == PickupType.Coin) {
			player.Play (SoundType.Game_PickUp_Coin, null, 4f);
		}
        else if (data.pickupData.type == PickupType.Point && Common.Singleton<Client.GameMain.GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
        {
			AudioManager.singleton.PlayPickPoint();
		}
	}
	void OnGameEnded(bool success) {

		gameStarted = false;
        endGame = true;
		successEndGame = success;
       
		// Music stops on every game end. Success plays the end animation sound, and failure plays
		// the death sound or its recorded voice.
		player.StopAllMusic ();
       
		if (success){
	
			player.Play (SoundType.Game_EndAnim, null, 4f);
		}else{
		
			PlaySoundOrVoice( SoundType.Game_Die, 4f );
		}
	}

	void OnCoinAnimationFinishedEvent()
	{
		StartCoroutine (CoinsUp ());
	}

	/// <summary>
	/// Outside the tutorial, the music player is emptied and reloaded with only the new track. If
	/// the database has no entry for the track, the method returns and the current music stays
	/// loaded.
	/// </summary>
	void OnChangeIngameMusicType(MusicType type)
	{
		ingameEasyMusic = type;

		if (!GameController.Instance.IsTutorial) {
			MusicType[] types;
			GetIngameMusicType (out types);
			
			// Cut Music Load
			try{
                if(AudioDatabase.Instance.GetAudioData(types[0]) == null) {
                    return;
                }
                int number = 0;
                number += AudioDatabase.Instance.GetAudioData(types[0]).androidMusicCutsNumber;
                player.UnloadAll(NativeAudioType.Music);
				player.Initialize (1, NativeAudioType.Music); //1
				player.Load (types[0], true);
			}catch(Exception e){
				Logger.LogException(e);
			}
		}
	}

	IEnumerator CoinsUp(){

		// The first coin sound waits one frame, then six sounds play 21/126 s, about 0.167 s,
		// apart, so the sequence spans roughly one second.
		yield return null;

		for( int i = 0; i < 6; i++ )
		{
			player.Play (SoundType.Game_PickUp_Coin, null, 4f);
			yield return new WaitForSeconds (21f/126f);
		}
		
	}
	
	/// <summary>
	/// Always produces a one-element array holding the currently selected in-game track.
	/// </summary>
	void GetIngameMusicType(out MusicType[] types){
		
		types = new MusicType[1];
		try{
			types[0] = ingameEasyMusic;
		}catch(Exception e){
			types[0] = MusicType.Laboratory001;
			Logger.LogException(e);
		}
	}
}

/* ===============================================================
 AudioEvents_Voice
 */
public partial class AudioEvents {
	// 스테이지 시작일 경우에만, 음성을 로딩 시켜야 한더.
	// 로딩이 되지 않았을 경우에 음성을 호출 하게 되면 base가 플레이 되어야 한다.
	IEnumerator LoadAllVoice(bool reloaded = false)
	{
		// Every recorded voice except the four appear voices is reloaded, one per frame. The four
		// appear voices are then loaded whether or not they were recorded.
		foreach( VoiceType t in Enum.GetValues(typeof(VoiceType)) )
		{
			if(ExitsVoice( t ))
			{
                if(t != VoiceType.ia_appear && t != VoiceType.leia_appear && t != VoiceType.lenido_appear && t != VoiceType.pablo_am_appear)
                {
                    player.Unload(t);
                    player.Load(t);
                    yield return null;
                }
			}
        }
        player.Load(VoiceType.ia_appear);
        player.Load(VoiceType.leia_appear);
        player.Load(VoiceType.lenido_appear);
        player.Load(VoiceType.pablo_am_appear);
    }
    
    
    public void OnDeathInPVP()
    {
        // Pauses the in-game track rather than stopping it.
        player.Pause(ingameEasyMusic);
    }
}
