/*
 * Picks which sound and pitch a character plays for a ball action, using per-character sound
 * tables set in the Unity inspector. Awake turns the equivalentActionTypes array into a lookup so
 * that one action can reuse another's sounds. GetSoundType then finds the character's
 * CharacterSounds entry, falling back to the Blob entry, and queries it for the action type.
 * Jump-up and jump-forward sounds play as ordered sequences whose positions live in static fields,
 * so every instance shares them and they advance across calls; OnEnable clears part of that state.
 * CharacterSounds flattens or groups the sound and pitch arrays of its CharacterSound rows by
 * action and play mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CharacterSoundsManager : MonoBehaviour
{
    /// <summary>
    /// Per-character sound tables; every lookup scans the whole array.
    /// </summary>
    [SerializeField]
    public CharacterSounds[] characterSoundsList;

    /// <summary>
    /// Inspector pairs that map an action to the action whose sounds it borrows; Awake copies them
    /// into the dictionary.
    /// </summary>
    public EquivalentActionType[] equivalentActionTypes;

    /// <summary>
    /// Sequence state for jump sounds. These positions are static, so all manager instances share
    /// them and they persist between calls to GetSoundType.
    /// </summary>
    private static int jumpUpIndex = 0;
    private static int jumpUpPitchIndex = 0;
    private static int jumpUpGroupID = 0;
    private static int jumpForwardIndex = 0;
    private static int jumpForwardPitchIndex = 0;
    /// <summary>
    /// Beat index of the latest jump; -1 means no jump has been seen. JumpUp compares against it to
    /// tell a consecutive jump from a new run, and Step is silenced on a beat that already had a
    /// jump.
    /// </summary>
    private static int oldJumpBeatIndex = -1;

    private Dictionary<BallActionType, BallActionType> equivalentActionType;


    void Awake()
    {
        // Dictionary.Add throws if the same actionType appears twice in equivalentActionTypes.
        equivalentActionType = new Dictionary<BallActionType, BallActionType>();
        foreach (var item in equivalentActionTypes)
        {
            equivalentActionType.Add(item.actionType, item.equivalentType);
        }
    }

    void OnEnable()
    {
        // Starts a fresh jump sequence. jumpUpIndex and jumpUpPitchIndex are not cleared here; the
        // next SpringNow or SpringNext, or a non-consecutive JumpUp, resets them instead.
        jumpForwardIndex = 0;
        jumpForwardPitchIndex = 0;
        oldJumpBeatIndex = -1;
        jumpUpGroupID = 0;
    }

    /// <summary>
    /// Returns every sound of the character's entry, or of the Blob fallback, regardless of action
    /// or play mode. The list is empty when no entry is found.
    /// </summary>
    public List<SoundType> GetAllSoundForCharacter(CharacterId characterId)
    {
        List<SoundType> soundTypes = new List<SoundType>();
        CharacterSounds characterSoundsEntry = GetSoundsEntryForCharacter(characterId);
        if (characterSoundsEntry != null)
        {
            soundTypes.AddRange(characterSoundsEntry.GetAll());
        }
        return soundTypes;
    }

    /// <summary>
    /// Resolves the sound for one action and reports its pitch through the out parameter; a null
    /// result means no sound. Equivalent actions are handled first by recursing with the mapped
    /// action, so mapped action types never reach the switch. The jump cases advance the static
    /// sequence indices, so a call changes state even when the caller discards the result.
    /// </summary>
    public SoundType? GetSoundType(CharacterId characterId, BallAction action, out float pitch, SoundPlayMode playMode = SoundPlayMode.Normal)
    {
        BallActionType actionType = action.action;
        SoundType? result = null;
        if (equivalentActionType.TryGetValue(actionType, out BallActionType equivalentAction))
        {
            // The recursive call uses the mapped action and keeps the beat index and the other
            // fields of the original.
            BallAction newBA = action;
            newBA.action = equivalentActionType[actionType];
            return GetSoundType(characterId, newBA, out pitch, playMode);
        }

        CharacterSounds characterSoundsEntry = GetSoundsEntryForCharacter(characterId);
        // Default pitch returned when no case below sets one.
        pitch = 4;
        switch (actionType)
        {
            case BallActionType.Step:
                // A step on the same beat as the latest jump returns null at once. On other beats
                // Step also leaves the result null.
                if (oldJumpBeatIndex == action.beatIndex)
                {
                    return null;
                }
                break;
            case BallActionType.SpringNow:
            case BallActionType.SpringNext:
                List<SoundType> soundsSpring = characterSoundsEntry.GetAllForAction(actionType, playMode);
                // Picks a random slot among all spring sounds for this play mode. The pitch uses
                // the same slot, or the first pitch when the pitch list is shorter. The entry
                // needs at least one sound for this action and mode, because the list is indexed
                // directly.
                int springIndex = UnityEngine.Random.Range(0, soundsSpring.Count);
                if (characterSoundsEntry.IsApplyPitchList(actionType, springIndex))
                {
                    List<float> springPitchList = characterSoundsEntry.GetAllPitchForAction(actionType, playMode);
                    if (springPitchList.Count > springIndex)
                    {
                        pitch = springPitchList[springIndex];
                    }
                    else
                    {
                        pitch = springPitchList[0];
                    }
                }
                result = soundsSpring[springIndex];
                // A spring ends the jump-up sequence, so the next jump-up starts from its first
                // sound and pitch.
                ResetJumpUpIndex();
                break;
            case BallActionType.JumpUp:
                {
                    List<List<SoundType>> soundsGroup = characterSoundsEntry.GetAllGroupForAction(actionType);
                    // A new jump run begins when this beat is more than one past the last jump
                    // beat. For example, if the last jump was on beat 5, beat 6 keeps the current
                    // group and position, while beat 8 picks a random group and restarts at its
                    // first sound.
                    if (oldJumpBeatIndex + 1 < action.beatIndex)
                    {
                        jumpUpGroupID = UnityEngine.Random.Range(0, soundsGroup.Count);
                        ResetJumpUpIndex();
                    }

                    if (action.beatIndex != oldJumpBeatIndex)
                    {
                        oldJumpBeatIndex = action.beatIndex;
                    }


                    // The pitch check uses the flat position jumpUpIndex across all JumpUp rows,
                    // while the sound itself comes from the chosen group.
                    if (characterSoundsEntry.IsApplyPitchList(actionType, jumpUpIndex))
                    {
                        pitch = GetPitchValue(actionType, playMode, characterSoundsEntry.GetAllPitchForAction(actionType, playMode), ref jumpUpPitchIndex);
                    }

                    // If the chosen group is missing or empty, the same group number is looked up
                    // among the Blob entry's JumpUp groups.
                    if (jumpUpGroupID < soundsGroup.Count && soundsGroup[jumpUpGroupID].Count > 0)
                    {
                        result = GetJumpSound(actionType, playMode, soundsGroup[jumpUpGroupID], ref jumpUpIndex);
                    }
                    else
                    {
                        result = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllGroupForAction(actionType)[jumpUpGroupID], ref jumpUpIndex);

                    }
                    break;
                }
            case BallActionType.JumpForward:
                {
                    // Recording the beat lets a Step on this beat be silenced and lets a later
                    // JumpUp tell whether it follows directly.
                    oldJumpBeatIndex = action.beatIndex;
                    List<SoundType> sounds = characterSoundsEntry.GetAllForAction(actionType, playMode);
                    List<float> pitches = characterSoundsEntry.GetAllPitchForAction(actionType, playMode);
                    // Whether this call plays the final element is decided before the indices
                    // advance. For example, 3 sounds and 2 pitches give a last index of 2.
                    // Successive calls play sound indices 0, 1 and 2, and the third call sees
                    // jumpForwardIndex 2, so both indices are reset afterwards and the next jump
                    // forward starts over.
                    int maxEventType = Mathf.Max(pitches.Count, sounds.Count);
                    maxEventType--;
                    bool lastOfSequence = maxEventType <= jumpForwardPitchIndex || maxEventType <= jumpForwardIndex;
                    if (characterSoundsEntry.IsApplyPitchList(actionType, jumpForwardIndex))
                    {
                        pitch = GetPitchValue(actionType, playMode, pitches, ref jumpForwardPitchIndex);
                    }

                    // When this play mode has no jump-forward sounds, the Blob entry's list is
                    // used while keeping this character's index.
                    if (sounds.Count > 0)
                    {
                        result = GetJumpSound(actionType, playMode, sounds, ref jumpForwardIndex);
                    }
                    else
                    {
                        result = GetJumpSound(actionType, playMode, GetSoundsEntryForCharacter(CharacterId.Blob).GetAllForAction(actionType, playMode), ref jumpForwardIndex);

                    }
                    if (lastOfSequence)
                    {
                        ResetJumpForwardIndex();
                    }
                    break;
                }
            case BallActionType.Appear:
                {
                    //Uses the first jump forward pitch
                    List<float> jumpForwardPitches = characterSoundsEntry.GetAllPitchForAction(BallActionType.JumpForward, playMode);
                    // Falls back to pitch 1 when there are no jump-forward pitches; the sound is
                    // the same reveal sound for every character.
                    pitch = jumpForwardPitches.Count > 0 ? jumpForwardPitches[0] : 1;
                    result = SoundType.Game_Blob_Reveal;
                    break;
                }
        }
        return result;
    }

    private void ResetJumpForwardIndex()
    {
        jumpForwardIndex = 0;
        jumpForwardPitchIndex = 0;
    }

    private void ResetJumpUpIndex()
    {
        jumpUpIndex = 0;
        jumpUpPitchIndex = 0;
    }


    /// <summary>
    /// Returns the sound at jumpIndex and moves the index forward. In Normal mode the index stops
    /// at the last element, so a run longer than the list keeps repeating the final sound; with 3
    /// sounds, successive calls give indices 0, 1, 2, 2. Random mode neither reads nor changes the
    /// index. Other play modes return null. The list must not be empty.
    /// </summary>
    private SoundType? GetJumpSound(BallActionType actionType, SoundPlayMode playMode, List<SoundType> sounds, ref int jumpIndex)
    {
        SoundType? AudioDate = null;
        switch (playMode)
        {
            case SoundPlayMode.Normal:
                if (jumpIndex >= sounds.Count)
                {
                    jumpIndex = sounds.Count - 1;
                }
                AudioDate = sounds[jumpIndex];
                if (jumpIndex + 1 < sounds.Count)
                {
                    jumpIndex++;
                }
                break;
            case SoundPlayMode.Random:
                AudioDate = sounds[UnityEngine.Random.Range(0, sounds.Count)];
                break;
        }

        return AudioDate;
    }

    /// <summary>
    /// Works like GetJumpSound but always increments and relies on the clamp at the next call. With
    /// 3 pitches the index goes 0, 1, 2, then 3, which is clamped back to 2, so the last pitch
    /// repeats. Other play modes return 0.
    /// </summary>
    private float GetPitchValue(BallActionType actionType, SoundPlayMode playMode, List<float> pitchList, ref int jumpPitchIndex)

    {
        float PitchValue = 0f;
        switch (playMode)
        {
            case SoundPlayMode.Normal:
                if (jumpPitchIndex >= pitchList.Count)
                {
                    jumpPitchIndex = pitchList.Count - 1;
                }
                PitchValue = pitchList[jumpPitchIndex];
                jumpPitchIndex++;
                break;
            case SoundPlayMode.Random:
                PitchValue = pitchList[UnityEngine.Random.Range(0, pitchList.Count)];
                break;
        }
        return PitchValue;
    }

    /// <summary>
    /// Scans every entry; if several share a character id, the last one wins. A character with no
    /// entry, or with zero CharacterSound rows, gets the Blob entry after a warning. That result is
    /// null when there is no Blob entry.
    /// </summary>
    private CharacterSounds GetSoundsEntryForCharacter(CharacterId characterId)
    {
        CharacterSounds blobList = null;
        CharacterSounds soundReturn = null;
        for (int i = 0; i < characterSoundsList.Length; i++)
        {
            if (characterSoundsList[i].characterID == CharacterId.Blob)
            {
                blobList = characterSoundsList[i];
            }
            if (characterSoundsList[i].characterID == characterId)
            {
                soundReturn = characterSoundsList[i];
            }
        }
        if (soundReturn == null || soundReturn.GetCount() < 1)
        {
            Logger.LogWarning("A következő karakternek nincsenek hangjai: " + characterId.ToString());
            return blobList;
        }
        return soundReturn;
    }
}


/// <summary>
/// One inspector row: the sounds and pitches used for one action type and play mode, and whether
/// pitch variation applies.
/// </summary>
[Serializable()]
public class CharacterSound
{
    public BallActionType eventType;
    public SoundPlayMode playMode;
    public SoundType[] sound;
    public bool applyPitchList;
    /// <summary>
    /// The inspector range applies to each pitch element.
    /// </summary>
    [Range(-3f, 3f)]
    public float[] pitchList;
}

/// <summary>
/// All sound rows for one character, with helpers that filter them by action and play mode.
/// </summary>
[Serializable()]
public class CharacterSounds
{
    public CharacterId characterID;
    public CharacterSound[] characterSoundList;

    /// <summary>
    /// Counts rows, not individual sounds.
    /// </summary>
    public int GetCount()
    {
        return characterSoundList.Length;
    }

    /// <summary>
    /// Flattens every row's sounds in order. Unlike the other helpers, it tolerates a null row
    /// array.
    /// </summary>
    public List<SoundType> GetAll()
    {
        List<SoundType> sounds = new List<SoundType>();
        if (characterSoundList == null)
        {
            return sounds;
        }

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                SoundType soundDate = characterSoundList[i].sound[j];
                sounds.Add(soundDate);
            }
        }

        return sounds;
    }

    /// <summary>
    /// Concatenates, in row order, the sounds of every row that matches both the action and the
    /// play mode.
    /// </summary>
    public List<SoundType> GetAllForAction(BallActionType action, SoundPlayMode playMode)
    {
        List<SoundType> sounds = new List<SoundType>();

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                if (characterSoundList[i].eventType == action && characterSoundList[i].playMode == playMode)
                {

                    SoundType soundDate = characterSoundList[i].sound[j];
                    sounds.Add(soundDate);
                }
            }
        }

        return sounds;
    }

    /// <summary>
    /// Keeps each matching row as its own group, ignores play mode and skips rows with no sounds.
    /// Group indices therefore follow the order of the matching, non-empty rows.
    /// </summary>
    public List<List<SoundType>> GetAllGroupForAction(BallActionType action)
    {
        List<List<SoundType>> sounds = new List<List<SoundType>>();

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            List<SoundType> soundType = new List<SoundType>();
            for (int j = 0; j < characterSoundList[i].sound.Length; j++)
            {
                if (characterSoundList[i].eventType == action)
                {
                    SoundType soundDate = characterSoundList[i].sound[j];
                    soundType.Add(soundDate);
                }
            }
            if (soundType.Count > 0)
            {
                sounds.Add(soundType);
            }
        }

        return sounds;
    }

    /// <summary>
    /// Applies the same filtering as GetAllForAction to pitchList.
    /// </summary>
    public List<float> GetAllPitchForAction(BallActionType action, SoundPlayMode playMode)
    {
        List<float> sounds = new List<float>();

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            for (int j = 0; j < characterSoundList[i].pitchList.Length; j++)
            {
                if (characterSoundList[i].eventType == action && characterSoundList[i].playMode == playMode)
                {

                    float soundDate = characterSoundList[i].pitchList[j];
                    sounds.Add(soundDate);
                }
            }
        }

        return sounds;
    }
    /// <summary>
    /// Pitch counterpart of GetAllGroupForAction: groups each matching row's pitches and skips
    /// empty rows.
    /// </summary>
    public List<List<float>> GetAllPitchGroupForAction(BallActionType action)
    {
        List<List<float>> sounds = new List<List<float>>();

        for (int i = 0; i < characterSoundList.Length; i++)
        {
            List<float> typeG = new List<float>();
            for (int j = 0; j < characterSoundList[i].pitchList.Length; j++)
            {
                if (characterSoundList[i].eventType == action)
                {
                    float soundDate = characterSoundList[i].pitchList[j];
                    typeG.Add(soundDate);
                }
            }
            if (typeG.Count > 0)
            {
                sounds.Add(typeG);
            }
        }

        return sounds;
    }

    /// <summary>
    /// Maps a flat sound position across the rows for this action, ignoring play mode, to the row
    /// that holds it, and returns that row's flag. Both ends of the range count: with rows of 2 and
    /// 3 sounds, index 2 matches the first row (0 ≤ 2 ≤ 2) and index 3 matches the second (2 ≤ 3 ≤
    /// 5). Past the last row it returns false.
    /// </summary>
    public bool IsApplyPitchList(BallActionType action, int index = 0)
    {
        int actionsCount = 0;
        for (int i = 0; i < characterSoundList.Length; i++)
        {
            if (characterSoundList[i].eventType == action)
            {
                if (actionsCount <= index && (actionsCount + characterSoundList[i].sound.Length) >= index)
                {
                    return characterSoundList[i].applyPitchList;
                }
                actionsCount += characterSoundList[i].sound.Length;
            }
        }
        return false;
    }
}

/// <summary>
/// Inspector pair telling GetSoundType to treat actionType as equivalentType.
/// </summary>
[Serializable()]
public class EquivalentActionType
{
    public BallActionType actionType;
    public BallActionType equivalentType;

}
