/*
 * Voice recorder panel. Each `VoiceType` can hold a user recording stored as `<type>.wav` under
 * `persistentDataPath/Voice/`, and `SaveManager.Instance.ExistsVoiceMakers` lists the types that
 * have a file. Choosing a category button sets the current type, file path and clip length, and
 * plays an existing recording. Play, stop, record and delete all go through `ButtonPressed`, which
 * tracks a shared `state`, starts the coroutines and schedules `CheckAllCategryButton` to bring
 * files, list and button events back in line. Stop ends any activity; a stop during recording
 * saves the clip and plays it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
using ALLETOR.GuiManager;
using System.IO;
using System;

public class VoicemakerPanelController : ElvizoPanel
{
    public enum State
    {
        NullClip,
        Recording,
        Playing,
        Stopped,
        Deleted,
        Wait,
    }

    /// <summary>
    /// These start as empty lambdas, so they can be invoked with no subscribers without a null
    /// check.
    /// </summary>
    public Action<VoiceType> onSavedVoice = (VoiceType a) => { };
    public Action onVoicemakerOpened = () => { };
    public Action onVoicemakerClosed = () => { };

    public const float minPitchValue = 0.5f;
    public const float maxPitchValue = 3f;

    public VoiceType defaultVoiceType;
    public AudioSource audioSource;
    public Text categoryNameText;
    public VoiceMakerCategoryButton[] selectorButtons;

    /// <summary>
    /// Both stay empty until `ButtonChangeVoicemakerTypePressed` runs; together they give the
    /// current WAV file's location.
    /// </summary>
    string path = string.Empty;
    string fileName = string.Empty;

    /// <summary>
    /// Recording length in seconds; each category change replaces it with the selected entry's
    /// `clipSize`.
    /// </summary>
    float clipSize = 5f;
    float silence = 0.015f;
    float volumeUp = 3f;
    [HideInInspector]
    public int recordNumber;

    List<Coroutine> runningCoroutines;
    Coroutine autoCheckButtonsCouroutine;
    AudioClip audioClip;
    State state;

    [HideInInspector]
    public HashSet<VoiceType> overrideVoices;
    int buttonIndex;
    int selectedIndex;
    /// <summary>
    /// While false, the next `PlayVoice` exits at once and sets it true. This blocks the auto-play
    /// caused by the first category selection after opening; `OnWillClosed` clears it again.
    /// </summary>
    bool setFirst;

    public TimeEvent onRecordAudioBegin;
    public Event onRecordAudioEnd;
    public TimeEvent onPlayAudioBegin;
    public Event onPlayAudioEnd;
    public VoiceEvent onChangeCategory;
    public Event onExistsSelectedVoice;
    public Event onNotExistsSelectedVoice;
    public Event onButtonsLock;
    public Event onButtonsUnlock;

    [Serializable]
    public class TimeEvent : UnityEvent<float> { }

    [Serializable]
    public class VoiceEvent : UnityEvent<int, VoiceType> { }

    [Serializable]
    public class Event : UnityEvent { }

    public void ButtonPlayOrStopSelectedVoice()
    {
        // While busy, the play button acts as stop.
        if (state == State.Playing || state == State.Recording || state == State.Wait)
        {
            ButtonPressed(ActionType.Stop);
        }
        else
        {
            ButtonPressed(ActionType.Play);
        }
    }

    public void ButtonRecordSelectedVoice()
    {
        ButtonPressed(ActionType.Record);
    }

    public void ButtonRemoveVoiceFile()
    {
        ButtonPressed(ActionType.Delete);
    }

    public void ButtonInteractableCategoryButtons(bool interactable)
    {
        for (int i = 0; i < selectorButtons.Length; i++)
        {
            selectorButtons[i].button.interactable = interactable;
        }
    }

    /// <summary>
    /// Collects four localized lines, keys "VoiceMaker.Message1" to "VoiceMaker.Message4", for the
    /// info popup.
    /// </summary>
    public void ButtonVoiceMakerInfoPopup()
    {
        List<string> messages = new List<string>();

        for (int i = 1; i <= 4; i++)
        {
            messages.Add(LanguageManager.Instance.GetTextValue("VoiceMaker.Message" + i));
        }

        GuiPanelManager.Instance.OpenPopup(
        "GenericPopup",
        GenericMessageData.New()
        .Header(LanguageManager.Instance.GetTextValue("VoiceMaker.Info").ToUpper())
        .Message(messages[0], messages[1], messages[2], messages[3])
        .Closeable()
        .ToDictionary());
    }

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        // Runs in order: clear the session set, reconcile the list with the files on disk, update
        // each button's exists event, then check the microphone permission.
        this.overrideVoices = new HashSet<VoiceType>();
        this.recordNumber = 0;

        this.CkeckVoiceFiles();
        this.CheckExistsVoiceWithAllCategoryButton();
        this.CheckMirophonePermission();
    }

    protected internal override void OnWillClosed(string id)
    {
        setFirst = false;

        base.OnWillClosed(id);
    }

    void ClosedInfoPopup()
    {
        StartCoroutine(ClosedInfoPopupEnumerator());
    }

    void SetFirstCategory()
    {
        StartCoroutine(SetFirstCategoryEnumerator());
    }

    IEnumerator ClosedInfoPopupEnumerator()
    {
        // Waits two frames after the generic popup closes before refreshing the selected voice's
        // events.
        yield return null;
        yield return null;
        CheckSelectedVoice();
    }

    IEnumerator SetFirstCategoryEnumerator()
    {
        // Clicking the first button in code runs the whole category change through
        // `onChangeCategory`; one frame later the selected voice's events are refreshed.
        selectorButtons[0].button.onClick.Invoke();
        yield return null;
        CheckSelectedVoice();
    }

    protected override void Awake()
    {
        base.Awake();

        // The coroutine list is still null on the first `Awake`, so nothing is stopped then.
        if (runningCoroutines != null)
        {
            StopMyCoroutines();
        }

        this.runningCoroutines = new List<Coroutine>();
        audioListenerCamera = FindObjectOfType<GuiCamera>().gameObject;

        this.onChangeCategory.AddListener(OnChangedCategory);

        this.onPreOpenedAction.AddListener(() => { this.onVoicemakerOpened(); });
        this.onPreWillClosedAction.AddListener(() => { this.onVoicemakerClosed(); });

        // Closing the panel stops any activity; if it was recording, that stop also saves the
        // clip.
        this.onPreWillClosedAction.AddListener(() => { this.ButtonPressed(ActionType.Stop); });
        this.onPostOpenedAction.AddListener(SetFirstCategory);

        ((GuiAnimatorControlledByPanel)GuiPanelManager.Instance.GetLoadedPopupWithId("GenericPopup").panel)
            .onPostWillClosedAction.AddListener(ClosedInfoPopup);

        for (int i = 0; i < selectorButtons.Length; i++)
        {
            // Each button receives its array index, which `OnChangedCategory` later uses as
            // `selectedIndex`.
            selectorButtons[i].Initialize(i, ref onChangeCategory);
        }
    }

    /// <summary>
    /// Returns true when permission exists; otherwise shows the warning popup, whose OK button asks
    /// for the permission, and returns false.
    /// </summary>
    bool CheckMirophonePermission()
    {
        if (ApplicationPermissions.CheckPermission(PermissionType.RECORD_AUDIO))
        {
            return true;
        }

        ButtonVoicemakerMirophonePermissionWarning();
        return false;
    }

    void ButtonVoicemakerMirophonePermissionWarning()
    {
        GuiPanelManager.Instance.OpenPopup(
            "GenericPopup",
            GenericMessageData.New()
            .Header(LanguageManager.Instance.GetTextValue("VoiceMaker.MicrophonePermission").ToUpper())
            .Message(LanguageManager.Instance.GetTextValue("VoiceMaker.MicrophonePermissionMessage").ToUpper())
            .Okay(MicrophonePermissionRequest)
            .Closeable()
            .ToDictionary());
    }

    void MicrophonePermissionRequest()
    {
        if (!ApplicationPermissions.CheckPermission(PermissionType.RECORD_AUDIO))
        {
            ApplicationPermissions.RequestPermissions(PermissionType.RECORD_AUDIO);
        }
    }

    void OnChangedCategory(int index, VoiceType type)
    {
        // The type settings are applied before `selectedIndex` changes. Any refresh that play
        // schedules runs 0.25 s later, after the index is updated.
        this.ButtonChangeVoicemakerTypePressed(type, index);
        selectedIndex = index;

        CheckSelectedVoice();
    }

    void CheckSelectedVoice()
    {
        // Uses the selected button's type, not `defaultVoiceType`.
        if (ExitsVoice(selectorButtons[selectedIndex].voiceType))
        {
            onExistsSelectedVoice.Invoke();
        }
        else
        {
            onNotExistsSelectedVoice.Invoke();
        }
    }

    /// <summary>
    /// Restarts a single timer; each new non-stop action pushes the forced stop back.
    /// </summary>
    void StartAutoCheckButtons()
    {
        if (this.autoCheckButtonsCouroutine != null)
        {
            StopCoroutine(this.autoCheckButtonsCouroutine);
        }

        this.autoCheckButtonsCouroutine = StartCoroutine(AutoCheckButtons());
        this.runningCoroutines.Add(this.autoCheckButtonsCouroutine);
    }

    IEnumerator AutoCheckButtons()
    {
        // Forces a stop after twice the current type's clip length; a 3 s entry stops after 6 s.
        yield return new WaitForSeconds(AudioDatabase.Instance.GetAudioData(this.defaultVoiceType).clipSize * 2);
        ButtonPressed(ActionType.Stop);
    }

    IEnumerator PlayVoice()
    {
        if (runningAnimation || !setFirst)
        {
            setFirst = true;
            yield break;
        }

        AudioDatabase.VoiceEntry entry = null;
        WWW www = null;
        try
        {
            entry = AudioDatabase.Instance.GetAudioData(this.defaultVoiceType);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }

        yield return null;

        try
        {
            this.state = State.Playing;
            // Reads the saved file through a local file URL made of the `path` and `fileName`
            // fields.
            string filePath = "file:///" + this.path + this.fileName;
            www = new WWW(filePath);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }

        if (www != null) yield return www;

        try
        {
            audioClip = www.GetAudioClip(false, false, AudioType.WAV);
            audioSource.clip = this.audioClip;
            // Each playback uses a random pitch inside the entry's range.
            audioSource.pitch = UnityEngine.Random.Range(entry.minPitch, entry.maxPitch);
            // Real duration is the clip length divided by pitch; a 2 s clip at pitch 2 lasts 1 s.
            onPlayAudioBegin.Invoke(this.audioClip.length * (1f / audioSource.pitch));
            audioSource.Play();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }

        yield return new WaitForSeconds(this.audioClip.length * (1f / audioSource.pitch));

        // If recording began during playback, it must not be stopped here.
        if (this.state == State.Recording)
        {
            yield break;
        }

        ButtonPressed(ActionType.Stop);
    }

    IEnumerator RecordVoice()
    {
        // Without permission, the warning is shown and the method falls through to stop at once.
        if (CheckMirophonePermission())
        {
            yield return null;
            
            this.recordNumber += 1;
            int currentRecord = this.recordNumber;
            audioSource.pitch = 1f;
            state = State.Recording;

            try
            {
                // Default device, no looping, buffer of `clipSize + 2` seconds cut to an int,
                // 48000 Hz. A 3.5 s clip gets a 5 s buffer.
                this.audioClip = Microphone.Start(null, false, (int)clipSize + 2, 48000);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            yield return new WaitForSeconds(0.6f);
            // Listeners get the time left after the 0.6 s lead-in. Auto-stop comes at `clipSize +
            // 0.6` s, so with 5 s they are told 4.4 s and the stop comes at 5.6 s, inside the 7 s
            // buffer.
            onRecordAudioBegin.Invoke(this.clipSize - 0.6f);
            yield return new WaitForSeconds(this.clipSize);

            // A newer recording replaced this one, so stopping here would cut the newer one short.
            if (this.recordNumber != currentRecord)
            {
                yield break;
            }
        }

        ButtonPressed(ActionType.Stop);
    }

    private void Delete()
    {
        try
        {
            // Buttons are locked during the removal. The unlock is outside the try, so it also
            // runs after an exception.
            onButtonsLock.Invoke();
            this.ButtonPressed(ActionType.Stop);
            this.state = State.Deleted;
            this.audioClip = null;

            if (ExitsVoice(this.defaultVoiceType))
            {
                // `Remove` is repeated until it returns false, so no duplicate entry for the type
                // remains.
                while (SaveManager.Instance.ExistsVoiceMakers.Remove(this.defaultVoiceType)) { }
            }

            File.Delete(this.path + this.fileName);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }

        onButtonsUnlock.Invoke();
    }

    private void Save()
    {
        try
        {
            // The last argument is 2 for types whose name contains "Jump" and 4 for all others.
            SavWav.Save(this.fileName, audioClip, this.path, this.defaultVoiceType.ToString().Contains("Jump") ? 2 : 4);

            if (!this.overrideVoices.Contains(this.defaultVoiceType))
            {
                this.overrideVoices.Add(this.defaultVoiceType);
            }

            // Must run after the write, because `SaveConfig` only adds the type when the file now
            // exists.
            this.SaveConfig();

            onSavedVoice(this.defaultVoiceType);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
    }

    /// <summary>
    /// Makes the saved list match the disk: types without a file are removed and types with a file
    /// are added. It does nothing when `SaveManager` is absent.
    /// </summary>
    private void CkeckVoiceFiles()
    {
        try
        {
            if (SaveManager.Instance == null)
            {
                return;
            }

            // This local `path` hides the field of the same name but holds the same folder.
            string path = Application.persistentDataPath + "/Voice/";

            foreach (VoiceType type in Enum.GetValues(typeof(VoiceType)))
            {
                string fileName = type.ToString() + ".wav";

                if (!File.Exists(path + fileName))
                {
                    if (ExitsVoice(type))
                    {
                        while (SaveManager.Instance.ExistsVoiceMakers.Remove(type)) { }
                    }
                }
                else if (File.Exists(path + fileName))
                {
                    if (!ExitsVoice(type))
                    {
                        SaveManager.Instance.ExistsVoiceMakers.Add(type);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
    }

    private void CheckExistsVoiceWithAllCategoryButton()
    {
        for (int i = 0; i < this.selectorButtons.Length; i++)
        {
            CheckExistsVoiceWithCategoryButton(ref this.selectorButtons[i]);
        }
    }

    private void CheckExistsVoiceWithCategoryButton(ref VoiceMakerCategoryButton button)
    {
        if (ExitsVoice(button.voiceType))
        {
            button.onExistsVoice.Invoke();
        }
        else
        {
            button.onNotExistsVoice.Invoke();
        }
    }

    /// <summary>
    /// Returns false rather than throwing when `SaveManager` or its list is missing.
    /// </summary>
    private bool ExitsVoice(VoiceType type)
    {
        return SaveManager.Instance != null
           && SaveManager.Instance.ExistsVoiceMakers != null
           && SaveManager.Instance.ExistsVoiceMakers.Contains(type);
    }

    void SaveConfig()
    {
        try
        {
            if (!File.Exists(this.path + this.fileName))
            {
                return;
            }

            // Adds the current type only if it is not already listed, keeping one entry per type.
            bool exitsAlready = false;

            foreach (VoiceType type in SaveManager.Instance.ExistsVoiceMakers)
            {
                if (type == this.defaultVoiceType)
                {
                    exitsAlready = true;
                    break;
                }
            }

            if (!exitsAlready)
            {
                SaveManager.Instance.ExistsVoiceMakers.Add(this.defaultVoiceType);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }

        // Outside the try, so the delayed refresh is scheduled even if updating the list failed.
        this.runningCoroutines.Add(StartCoroutine(CheckAllCategryButton()));
    }

    public void ButtonPressed(ActionType actionType)
    {
        try
        {
            // Each action except stop restarts the watchdog, so no activity can run past twice the
            // clip length.
            if (actionType != ActionType.Stop)
            {
                StartAutoCheckButtons();
            }

            switch (actionType)
            {
                case ActionType.Play:
                    // Play during activity becomes a stop. The early return skips the refresh at
                    // the end, but the nested stop call schedules its own.
                    if (this.state == State.Playing || this.state == State.Recording)
                    {
                        onRecordAudioEnd.Invoke();
                        ButtonPressed(ActionType.Stop);
                        return;
                    }
                    this.runningCoroutines.Add(StartCoroutine(this.PlayVoice()));
                    break;
                case ActionType.Stop:

                    try
                    {
                        if (audioSource.clip != null)
                        {
                            audioSource.Stop();
                        }

                        if (Microphone.IsRecording(null))
                        {
                            Microphone.End(null);
                        }

                        // At this point `state` is still Recording, since the new `PlayVoice` only
                        // sets Playing after its first yield, so the Playing branch below does not
                        // fire in the same call.
                        if (this.state == State.Recording)
                        {
                            onRecordAudioEnd.Invoke();
                            this.Save();
                            this.runningCoroutines.Add(StartCoroutine(this.PlayVoice()));
                        }
                        if (this.state == State.Playing)
                        {
                            onPlayAudioEnd.Invoke();
                        }

                        onButtonsUnlock.Invoke();
                        // Stopped is set last. The playback started above then changes it to
                        // Playing on a later frame.
                        this.state = State.Stopped;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                    }
                
                    break;
                case ActionType.Record:
                    
                    // Record during activity only stops; if recording was active, that stop saves
                    // the clip.
                    if (this.state == State.Playing || this.state == State.Recording)
                    {
                        ButtonPressed(ActionType.Stop);
                        return;
                    }

                    this.runningCoroutines.Add(StartCoroutine(this.RecordVoice()));
                    break;
                case ActionType.Delete:
                    this.ButtonPressed(ActionType.Stop);
                    this.Delete();
                    break;
            }

            // Runs after every branch that does not return early, 0.25 s later, to match files,
            // list and button events.
            this.runningCoroutines.Add(StartCoroutine(CheckAllCategryButton()));
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
    }

    IEnumerator CheckAllCategryButton()
    {
        yield return new WaitForSeconds(0.25f);
        CkeckVoiceFiles();
        CheckExistsVoiceWithAllCategoryButton();
        CheckSelectedVoice();
        // Applies the selected button's current interactable value to all category buttons.
        ButtonInteractableCategoryButtons(selectorButtons[selectedIndex].button.interactable);
    }

    private void StopMyCoroutines()
    {
        // Stop Custom Coroutine.
        foreach(Coroutine M in this.runningCoroutines)
        {
            if (M != null) this.StopCoroutine(M);
        }
    }

    public enum ActionType
    {
        None,
        Play,
        Stop,
        Record,
        Delete
    }

    public void ButtonChangeVoicemakerTypePressed(VoiceType voiceType, int buttonIndex)
    {
        try
        {
            AudioDatabase.VoiceEntry audioEntry = AudioDatabase.Instance.GetAudioData(voiceType);

            // Label is the localized "VoiceMaker.VoiceMakerName" plus the entry name, in upper
            // case. `BallJump` also gets the 1-based button number, so index 2 shows " 3".
            this.categoryNameText.text =
                LanguageManager.Instance
                .GetTextValue("VoiceMaker.VoiceMakerName" + audioEntry.name.ToString()).ToUpper()
                + (audioEntry.name != VoiceName.BallJump ? string.Empty : " " + (buttonIndex + 1));

            this.defaultVoiceType = voiceType;
            this.buttonIndex = buttonIndex;
            
            this.fileName = voiceType.ToString() + ".wav";
            this.path = Application.persistentDataPath + "/Voice/";
            this.audioSource.pitch = 1f;
            this.clipSize = audioEntry.clipSize;

            // Auto-plays only when a recording exists and the object is active, because Unity
            // cannot start coroutines on an inactive GameObject.
            if (ExitsVoice(voiceType) && gameObject.activeInHierarchy)
            {
                ButtonPressed(ActionType.Play);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
        }
    }
}
