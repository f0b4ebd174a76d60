/*
 * Loads the skills carried by the current character and its equipped accessories, counts game
 * conditions toward each skill's threshold, and applies the resulting effects to the ball and the
 * run. Initialiaze fills three index-aligned lists from character, equipment and saved item data,
 * then subscribes SpellsTakeEffectInCondition to GameConditionController. Each reported condition
 * advances per-effect counters and, at the threshold, calls SpellEffectTriggered. That call grants
 * score or coins at once, schedules a revive, or registers a timed effect in triggeredEffects that
 * a one-tick repeat timer counts down until RemoveSpellEffect ends it. Visuals are spawned under
 * the ball and tracked by effect type, and Unload must follow Initialiaze to detach the handler
 * and stop every timer named with the Effect_ prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Client.GameMain;

public class SpellsAndEffectsManager
{
    /// <summary>
    /// Pairs an effect's table data with the number of countdown ticks it has left;
    /// SpellEffectTriggered creates it and the repeat timer decrements timeLeft until it reaches
    /// zero.
    /// </summary>
    public class EffectData_TimeLeft
    {
        public DataSpell_effect spellEffectData;
        public int timeLeft;

        public EffectData_TimeLeft(DataSpell_effect seData, int time)
        {
            spellEffectData = seData;
            timeLeft = time;
        }
    }

    static SpellsAndEffectsManager mInstance;

    /// <summary>
    /// Creates the manager on first access and returns the same object afterwards; Unload resets
    /// its state but does not discard the instance, so the next Initialiaze reuses it.
    /// </summary>
    public static SpellsAndEffectsManager instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new SpellsAndEffectsManager();
            return mInstance;
        }
    }

    /// <summary>
    /// These three lists are filled together by GetSpellFromCharacter and GetSpellsFromEquipments
    /// and stay index-aligned: entry i of each describes the same skill, which hasSpellActOnDeath,
    /// PlayGhostEffect and the trigger loops rely on when they index mSpells and mSpellEffects with
    /// one counter.
    /// </summary>
    List<DataSpell> mSpells = new List<DataSpell>();
    List<int> mSpellEffectIds = new List<int>();
    List<DataSpell_effect> mSpellEffects = new List<DataSpell_effect>();

    /// <summary>
    /// Keyed by the integer EffectType, so at most one timed entry per type exists; an entry stays
    /// until its timer expires or a Remove/Recover method or Reset deletes it.
    /// </summary>
    public Dictionary<int, EffectData_TimeLeft> triggeredEffects = new Dictionary<int, EffectData_TimeLeft>();    //触发的技能效果

    #region()
    Dictionary<int, int> mEffectJumpsCount = new Dictionary<int, int>();        //蹦一次获得
    /// <summary>
    /// Raised with true when a timed effect starts, and with false when a running one is extended
    /// or a revive is scheduled.
    /// </summary>
    public System.Action<EffectType, bool> actCountinousEffect;
    public System.Action<EffectType> removeCountinousEffect;

    Dictionary<int, int> mEffectContinuousJumpsCount = new Dictionary<int, int>();      //连续蹦

    Dictionary<int, int> mEffectPickPointsCount = new Dictionary<int, int>();       //获取一定数量的点数
    Dictionary<int, int> mEffectPickCoinsCount = new Dictionary<int, int>();        //获取一定数量的金币

    /// <summary>
    /// Like the counters above, these are keyed by the spell's EffectId and go back to 0 each time
    /// their threshold fires, so progress past the threshold is not carried over.
    /// </summary>
    Dictionary<int, int> mEffectCombo2Count = new Dictionary<int, int>();
    Dictionary<int, int> mEffectCombo3Count = new Dictionary<int, int>();
    Dictionary<int, int> mEffectCombo5Count = new Dictionary<int, int>();
    Dictionary<int, int> mEffectCombo10Count = new Dictionary<int, int>();

    /// <summary>
    /// Position in mSpellEffects of a ghostState skill, written by the hasGhostState getter and
    /// read by PlayGhostEffect; -1 means none was found.
    /// </summary>
    int mGhostSpellIndex = -1;
    #endregion

    #region--得分金币翻倍
    /// <summary>
    /// Each doubling item or active doubling effect multiplies these by 2, so an item plus a
    /// running spell gives 4, and removing the spell halves back to 2.
    /// </summary>
    public int scoreTotalMultiply = 1;
    public int coinTotalMultiply = 1;
    /// <summary>
    /// Raised after extra score or coins are granted, with the effect type and the multiplied
    /// amount.
    /// </summary>
    public System.Action<EffectType, int> actInstantEffect;
    /// <summary>
    /// Both are raised after a timed doubling effect starts or ends and the matching multiplier has
    /// already changed.
    /// </summary>
    public System.Action coinMultiplyChange;
    public System.Action scoreMultiplyChange;

    #endregion

    #region//自带

    public bool autoRevivable = false;//（用技能解锁

    /// <summary>
    /// Ball that visuals are parented to and whose base is shown or hidden; set by the condition
    /// handler or setSpell and dereferenced by PlayEffect, RemoveShieldObject and the ghost paths.
    /// </summary>
    Ball ball;
    #endregion

    #region//复活剩余次数
    public bool freeRevivable = false;//（用技能解锁 道具解锁)
    #endregion

    #region--虚无状态
    /// <summary>
    /// Set by the first ghostState trigger and cleared only by Reset.
    /// </summary>
    public bool ghostTrigged = false;

    /// <summary>
    /// The getter has a side effect: while no ghost effect has fired, it stores the index of the
    /// first ghostState skill in mGhostSpellIndex, otherwise it resets it to -1. It must therefore
    /// be read before PlayGhostEffect, which returns early on -1.
    /// </summary>
    public bool hasGhostState
    {
        get
        {
            if (!ghostTrigged)
            {
                for (int i = 0; i < mSpellEffects.Count; i++)
                {
                    if (mSpellEffects[i].EffectType == (int)EffectType.ghostState)
                    {
                        mGhostSpellIndex = i;
                        return true;
                    }
                }
            }
            mGhostSpellIndex = -1;
            return false;
        }
    }
    #endregion

    #region--触发效果
    /// <summary>
    /// True when any loaded skill uses trigger condition id 1 and its effect is neither
    /// autoRevivable nor ghostState; reads mSpellEffects at the same index as mSpells, relying on
    /// the lists being aligned.
    /// </summary>
    public bool hasSpellActOnDeath
    {
        get
        {
            for (int i = 0; i < mSpells.Count; i++)
            {
                if (mSpells[i].TriggerConditionId == 1 && mSpellEffects[i].EffectType != (int)EffectType.autoRevivable && mSpellEffects[i].EffectType != (int)EffectType.ghostState)
                    return true;
            }
            return false;
        }
    }
    #endregion

    #region--其他效果
    /// <summary>
    /// Holds the spawned visual per effect type; DestroyEffect nulls a slot but leaves the key, so
    /// ContainsKey alone does not mean a live object.
    /// </summary>
    Dictionary<EffectType, UnityEngine.GameObject> mEffectObjects = new Dictionary<EffectType, UnityEngine.GameObject>();   //需要管理的载体对象
    /// <summary>
    /// Prefix for the Resources.Load paths of every effect visual prefab used below.
    /// </summary>
    string mPathPrefix = "SpellEffects/";
    #endregion

    #region--正式函数
    #region--外围函数
    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialiaze()
    {
        Debuger.Log(LOGID.Old, "KPL================== : 获取角色和装备技能效果");
        CharacterId cId;
        // In RealFight mode the method returns here, so no character, equipment or item effects
        // are loaded and no condition handler is attached.
        if (!GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            //角色自带技能
            cId = SaveManager.Instance.GetUsedCharacter( );
            // The character skill is loaded before equipment, so an equipment skill with the same
            // effect id is later skipped as a duplicate.
            GetSpellFromCharacter(cId);
            //装备自带技能
            GetSpellsFromEquipments(cId);
        }
        else
        {
            return;
        }

        //道具的技能效果
        List<EffectType> ieTypes = SaveDataManager.singleton.itemsSave.itemEffects;
        // Each listed item multiplies the current value, so two doubleScore entries give
        // scoreTotalMultiply 1*2*2 = 4; item types other than these three are ignored here.
        for (int i = 0; i < ieTypes.Count; i++)
        {
            switch (ieTypes[i])
            {
                case EffectType.doubleScore:
                    scoreTotalMultiply *= 2;
                    break;
                case EffectType.doubleCoins:
                    coinTotalMultiply *= 2;
                    break;
                case EffectType.revivable:
                    freeRevivable = true;
                    break;
            }
        }
        // Attached after all data is loaded so the first condition already sees the complete skill
        // lists; Unload detaches the same handler.
        GameConditionController.singleton.onConditionReached += SpellsTakeEffectInCondition;
    }

    /// <summary>
    /// 销毁管理器
    /// </summary>
    public void Unload()
    {
        // Reset destroys spawned visuals and clears counters and multipliers; then every timer
        // whose name starts with "Effect_" is stopped, including each timed-effect countdown and
        // the delayed revive.
        Reset();
        TimerManager.Instance.DestroyTimerWithPrefix("Effect_");
        GameConditionController.singleton.onConditionReached -= SpellsTakeEffectInCondition;
    }

    //重置
    void Reset()
    {
        // Clears everything loaded or earned in a run, including active timed effects and the
        // one-time ghost flag, unlike ResetSpellEffectsOnRelay.
        ResetSpellEffectsData();

        ResetItemEffectsData();

        ResetPointAndCoinData();

        ResetPlayedEffects();

        ghostTrigged = false;
    }

    //重置角色和装备的技能相关效果
    void ResetSpellEffectsData()
    {
        mSpells.Clear();
        mSpellEffectIds.Clear();
        mSpellEffects.Clear();
        triggeredEffects.Clear();

        mEffectJumpsCount.Clear();
        mEffectContinuousJumpsCount.Clear();
        mEffectPickCoinsCount.Clear();
        mEffectPickPointsCount.Clear();

        mEffectCombo2Count.Clear();
        mEffectCombo3Count.Clear();
        mEffectCombo5Count.Clear();
        mEffectCombo10Count.Clear();

        autoRevivable = false;
    }
    /// <summary>
    /// Used when the controlled character changes: clears loaded skills and counters but keeps
    /// triggeredEffects, multipliers and freeRevivable, so effects already running continue across
    /// the switch. mGhostSpellIndex is reset because it would point into the old list.
    /// </summary>
    void ResetSpellEffectsOnRelay()
    {
        mSpells.Clear();
        mSpellEffectIds.Clear();
        mSpellEffects.Clear();

        mEffectJumpsCount.Clear();
        mEffectContinuousJumpsCount.Clear();
        mEffectPickPointsCount.Clear();
        mEffectPickCoinsCount.Clear();

        mEffectCombo2Count.Clear();
        mEffectCombo3Count.Clear();
        mEffectCombo5Count.Clear();
        mEffectCombo10Count.Clear();

        autoRevivable = false;

        mGhostSpellIndex = -1;
    }
    //重置道具的技能相关效果
    void ResetItemEffectsData()
    {
        freeRevivable = false;
    }
    //重置金币与点数的技能相关效果
    void ResetPointAndCoinData()
    {
        scoreTotalMultiply = 1;
        coinTotalMultiply = 1;
    }
    //重置技能效果
    void ResetPlayedEffects()
    {
        // Keys are copied to an array first, so writing through the indexer inside the loop does
        // not disturb an enumeration of the live key collection.
        var types = mEffectObjects.Keys.ToArray();
        for (int i = 0; i < types.Length; i++)
        {
            // Unity's == treats destroyed objects as null, so slots already cleared or destroyed
            // elsewhere are skipped.
            if (mEffectObjects[types[i]] == null)
                continue;
            UnityEngine.Object.Destroy(mEffectObjects[types[i]]);
            mEffectObjects[types[i]] = null;
        }

        mEffectObjects.Clear();
    }
    #endregion
    #region--技能初始化
    //从角色数据获取技能
    void GetSpellFromCharacter(CharacterId cId)
    {
        // Follows the chain character, spell, effect; a missing record at any step, or a spell
        // whose Mode is not active in GameConditionController, adds nothing.
        DataCharacter cData = DataCharacterManager.Instance.GetDataByCharacterId((int)cId);
        if (cData != null)
        {
            DataSpell dSpell = DataSpellManager.Instance.GetDataBySpellId(cData.SpellId);
            if (dSpell != null && GameConditionController.singleton.IsInMode(dSpell.Mode))
            {
                DataSpell_effect dSpellEffect = DataSpell_effectManager.Instance.GetDataByEffectId(dSpell.EffectId);
                if (dSpellEffect != null)
                {
                    // autoRevivable is set to true here and in the equipment loop; the revive
                    // timer and the reset methods set it back to false.
                    if (dSpellEffect.EffectType == (int)(EffectType.autoRevivable))
                    {
                        autoRevivable = true;
                    }
                    // All three lists are appended together to keep them aligned.
                    mSpells.Add(dSpell);
                    mSpellEffectIds.Add(dSpellEffect.EffectId);
                    mSpellEffects.Add(dSpellEffect);
                }
            }
        }
    }
    //获取装备的技能
    void GetSpellsFromEquipments(CharacterId cId)
    {
        // Equipment positions 1 to 3 are checked; GetEquipmentData maps position 1 to the hat id
        // and the others to the hand id.
        for (int position = 1; position <= 3; position++)
        {
            DataEquipment dEquip = GetEquipmentData(cId, position);
            Debuger.LogError(LOGID.SpellsAndEffectManager, "KPL++++ ： " + dEquip);
            if (dEquip == null)
                continue;
            DataSpell dSpell = DataSpellManager.Instance.GetDataBySpellId(dEquip.SpellId);
            if (dSpell == null)
                continue;
            if (!GameConditionController.singleton.IsInMode(dSpell.Mode))
                continue;
            DataSpell_effect dSpellEffect = DataSpell_effectManager.Instance.GetDataByEffectId(dSpell.EffectId);
            if (dSpellEffect == null)
                continue;
            // An effect already contributed by the character or an earlier slot is skipped, so
            // each effect id appears at most once in the lists.
            if (mSpellEffectIds.Contains(dSpellEffect.EffectId))
                continue;
            if (dSpellEffect.EffectType == (int)(EffectType.autoRevivable))
            {
                autoRevivable = true;
            }
            mSpells.Add(dSpell);
            mSpellEffectIds.Add(dSpellEffect.EffectId);
            mSpellEffects.Add(dSpellEffect);
        }
    }
    //获取指定位置的装备数据
    DataEquipment GetEquipmentData(CharacterId cId, int equipPosition)
    {
        // Both mode branches read the same save fields: position 1 takes the character's hat id,
        // any other position the hand id.
        int saveEquipId = 0;
        if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
        {
            saveEquipId = 0;
            if (equipPosition == 1)
            {
                saveEquipId = (int)SaveManager.Instance.GetCharacter(cId).hatAccesory.hatId;
            }
            else
            {
                saveEquipId = (int)SaveManager.Instance.GetCharacter(cId).handAccesory.handId;
            }
        }
        else
        {
            saveEquipId = 0;
            if (equipPosition == 1)
            {
                saveEquipId = (int)SaveManager.Instance.GetCharacter(cId).hatAccesory.hatId;
            }
            else
            {
                saveEquipId = (int)SaveManager.Instance.GetCharacter(cId).handAccesory.handId;
            }
        }
        // The id can match several equipment rows; the first whose Position equals the requested
        // slot is returned, or null when none matches or the list is empty or null.
        List<DataEquipment> equipments = DataEquipmentManager.Instance.GetDataListByCpEquipmentId(saveEquipId);
        if (equipments == null || equipments.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < equipments.Count; i++)
        {
            if (equipments[i].Position != equipPosition)
                continue;
            return equipments[i];
        }
        return null;

    }
    #endregion

    #region--技能触发调用
    //单对象的技能触发
    void SpellsTakeEffectInCondition(GameCondition condition)
    {
        // Remembers the ball that received this condition; SpellsTakeEffectInConditions compares
        // against it and skips while it is still the current ball.
        ball = GameController.Instance.ballController.ball;
        // No skill advances or fires while a ghost effect is active.
        if (HasEffect(EffectType.ghostState))
            return;
        for (int i = 0; i < mSpellEffects.Count; i++)
        {
            // Each skill reacts only to the condition its TriggerConditionId names; a
            // ConditionCount of 1 fires immediately without touching any counter.
            if (mSpells[i].TriggerConditionId != (int)condition)
                continue;
            //所有的条件都计数，到了这个数量才执行，这样计数器可以公用
            if (mSpells[i].ConditionCount == 1)
                SpellEffectTriggered(mSpellEffects[i]);
            else
            {
                // The counter rises by 1 per event, fires when it reaches ConditionCount, then
                // restarts at 0: with ConditionCount 3 the third jump fires and the fourth starts
                // again at 1.
                if (mSpells[i].TriggerConditionId == (int)GameCondition.singleJumpCount)
                {
                    if (!mEffectJumpsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectJumpsCount.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectJumpsCount[mSpells[i].EffectId] += 1;

                    if (mEffectJumpsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectJumpsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.continuousJumpCount)
                {
                    if (!mEffectContinuousJumpsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectContinuousJumpsCount.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectContinuousJumpsCount[mSpells[i].EffectId] += 1;

                    if (mEffectContinuousJumpsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectContinuousJumpsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.obtainedHoops)
                {
                    // Points count by the current score multiplier: with ConditionCount 10 and
                    // scoreTotalMultiply 2, the fifth event brings the counter to 10 and fires.
                    if (!mEffectPickPointsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectPickPointsCount.Add(mSpells[i].EffectId, scoreTotalMultiply);
                    else
                        mEffectPickPointsCount[mSpells[i].EffectId] += scoreTotalMultiply;

                    if (mEffectPickPointsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectPickPointsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.pickedCoins)
                {
                    // Coins count the same way, using coinTotalMultiply as the step.
                    if (!mEffectPickCoinsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectPickCoinsCount.Add(mSpells[i].EffectId, coinTotalMultiply);
                    else
                        mEffectPickCoinsCount[mSpells[i].EffectId] += coinTotalMultiply;

                    if (mEffectPickCoinsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectPickCoinsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo2Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo2");
                    // Combo counters work like the jump counters, with one dictionary per combo
                    // length.
                    if (!mEffectCombo2Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo2Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo2Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo2Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo2Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo3Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo3");
                    if (!mEffectCombo3Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo3Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo3Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo3Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo3Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo5Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo5");
                    if (!mEffectCombo5Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo5Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo5Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo5Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo5Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo10Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo10");
                    if (!mEffectCombo10Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo10Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo10Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo10Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo10Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
            }
        }
        // After a relay, skills are reloaded for the character on the current ball and any ghost
        // effect is ended without killing the ball.
        if (condition == GameCondition.relay)
        {
            CharacterId charider = GameController.Instance.ballController.ball.GetComponent<MovableAccessories>().thisCharacter;
            setSpell(charider);

            RecoverFromGhostState();
        }
    }
    //场景内所有对象的技能触发
    public void SpellsTakeEffectInConditions(GameCondition condition)
    {
        // Skipped while the stored ball is the current one; otherwise counting and firing match
        // SpellsTakeEffectInCondition and share its counters.
        if (ball == GameController.Instance.ballController.ball)
            return;
        if (HasEffect(EffectType.ghostState))
            return;
        for (int i = 0; i < mSpellEffects.Count; i++)
        {
            Debuger.LogError(LOGID.SpellsAndEffectManager, "KPL==============收到通知" + mSpells[i].TriggerConditionId);
            if (mSpells[i].TriggerConditionId != (int)condition)
                continue;
            //所有的条件都计数，到了这个数量才执行，这样计数器可以公用
            if (mSpells[i].ConditionCount == 1)
                SpellEffectTriggered(mSpellEffects[i]);
            else
            {
                if (mSpells[i].TriggerConditionId == (int)GameCondition.singleJumpCount)
                {
                    if (!mEffectJumpsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectJumpsCount.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectJumpsCount[mSpells[i].EffectId] += 1;

                    if (mEffectJumpsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectJumpsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.continuousJumpCount)
                {
                    if (!mEffectContinuousJumpsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectContinuousJumpsCount.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectContinuousJumpsCount[mSpells[i].EffectId] += 1;

                    if (mEffectContinuousJumpsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectContinuousJumpsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.obtainedHoops)
                {
                    if (!mEffectPickPointsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectPickPointsCount.Add(mSpells[i].EffectId, scoreTotalMultiply);
                    else
                        mEffectPickPointsCount[mSpells[i].EffectId] += scoreTotalMultiply;

                    if (mEffectPickPointsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectPickPointsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.pickedCoins)
                {
                    if (!mEffectPickCoinsCount.ContainsKey(mSpells[i].EffectId))
                        mEffectPickCoinsCount.Add(mSpells[i].EffectId, coinTotalMultiply);
                    else
                        mEffectPickCoinsCount[mSpells[i].EffectId] += coinTotalMultiply;

                    if (mEffectPickCoinsCount[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectPickCoinsCount[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo2Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo2");
                    if (!mEffectCombo2Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo2Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo2Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo2Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo2Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo3Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo3");
                    if (!mEffectCombo3Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo3Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo3Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo3Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo3Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo5Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo5");
                    if (!mEffectCombo5Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo5Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo5Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo5Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo5Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
                else if (mSpells[i].TriggerConditionId == (int)GameCondition.combo10Time)
                {
                    Debuger.Log(LOGID.Old, "SpellsTakeEffectInCondition combo10");
                    if (!mEffectCombo10Count.ContainsKey(mSpells[i].EffectId))
                        mEffectCombo10Count.Add(mSpells[i].EffectId, 1);
                    else
                        mEffectCombo10Count[mSpells[i].EffectId] += 1;

                    if (mEffectCombo10Count[mSpells[i].EffectId] >= mSpells[i].ConditionCount)
                    {
                        mEffectCombo10Count[mSpells[i].EffectId] = 0;
                        SpellEffectTriggered(mSpellEffects[i]);
                    }
                }
            }
        }
        // As in the single-object handler, a relay reloads skills for the current ball's character
        // and clears ghost state.
        if (condition == GameCondition.relay)
        {
            CharacterId charider = GameController.Instance.ballController.ball.GetComponent<MovableAccessories>().thisCharacter;
            setSpell(charider);
            RecoverFromGhostState();
        }
    }
    #endregion
    #region--技能触发实施效果
    //切换技能
    public void setSpell(CharacterId cId, Ball ball = null)
    {
        // Uses the given ball, or the controller's current ball when null; visuals are then
        // parented to this ball.
        if (ball != null)
            this.ball = ball;
        else
            this.ball = GameController.Instance.ballController.ball;

        // Only skill lists and counters are cleared, so timed effects and multipliers survive the
        // switch; the new character's skills then load in the same order as in Initialiaze.
        ResetSpellEffectsOnRelay();
        Debuger.Log(LOGID.Old, "GetComponent");
        //角色自带技能
        GetSpellFromCharacter(cId);
        //装备自带技能
        GetSpellsFromEquipments(cId);


    }
    /// <summary>
    /// Applies one effect in one of three ways: an immediate score or coin grant, a delayed revive,
    /// or a timed effect tracked in triggeredEffects.
    /// </summary>
    void SpellEffectTriggered(DataSpell_effect seData)
    {
        Debuger.Log(LOGID.Old, " KPL+++++++++++ 收到通知");
        EffectType eType = (EffectType)seData.EffectType;
        // Ghost state can fire only once until Reset clears ghostTrigged; later triggers return
        // here before any visual or timer.
        if (eType == EffectType.ghostState)
        {
            if (!ghostTrigged)
            {
                ghostTrigged = true;
            }
            else
            {
                return;
            }
        }
        if (eType == EffectType.extraScore || eType == EffectType.extraCoins)
        {
            int changed = 1;
            if (eType == EffectType.extraScore)
            {
                // The grant scales with the multiplier: EffectValue 5 with scoreTotalMultiply 4
                // adds 20 to the relay points, the missions tally and the best-score update.
                changed = seData.EffectValue * scoreTotalMultiply;
                Debuger.Log(LOGID.Old, RelayGameData.singleton.Points + "额外的金币奖励");
                RelayGameData.singleton.Points += changed;
                MissionsDataManager.singleton.OnPointsAdded(changed);
                SaveDataManager.singleton.PVPSave.UpdateBestScore(changed);
            }
            else
            {
                // Coins scale by coinTotalMultiply and are added to the save, the unsaved tally
                // and the in-game picked-coin count.
                changed = seData.EffectValue * coinTotalMultiply;
                SaveManager.Instance.AddCoins(changed);
                SaveManager.Instance.ChangeNotSavedCoin(changed);
                GameConditionController.singleton.pickedCoinsInGame += changed;
            }
            if (actInstantEffect != null)
                actInstantEffect(eType, changed);
        }
        else if (eType == EffectType.revivable)
        {
            // The revive runs after 0.5 s under an "Effect_" name so Unload can cancel it. It
            // restarts the game when deathInPVE is set, otherwise reborns the ball, and in both
            // cases clears autoRevivable.
            TimerManager.Instance.AddDelayTimer("Effect_" + eType.ToString(), 0.5f, delegate ()
            {
                if (GameConditionController.singleton.deathInPVE)
                {
                    GameController.Instance.RestartGame(true);
                    GameConditionController.singleton.reviveInPVE = true;
                }
                else
                {
                    GameController.Instance.Reborn(false);
                    GameManager.singleton.OnBallIngame(true);
                    GameManager.singleton.OnBallRevive();
                }
                autoRevivable = false;
            });
            if (actCountinousEffect != null)
                actCountinousEffect(eType, false);
        }
        else
        {
            Debuger.Log(LOGID.Old, "KPL++++++++++++++++ : 触发其他技能效果");
            //播放技能触发特效
            PlayEffect(eType);

            // The visual has already been restarted just above, even when the duration turns out
            // not to change.
            if (triggeredEffects.ContainsKey((int)eType))
            {
                // A running effect is extended only when the new value exceeds its remaining
                // ticks, and timeLeft is then replaced, not added to: 2 left and a new value 5
                // gives 5.
                if (triggeredEffects[(int)eType].timeLeft >= seData.EffectValue)
                    return;
                triggeredEffects[(int)eType].timeLeft = seData.EffectValue;
                if (actCountinousEffect != null)
                    actCountinousEffect(eType, false);
            }
            else
            {
                // A new timed effect starts with timeLeft = EffectValue; doubling types double
                // their multiplier only here, so refreshing a running doubling effect never
                // doubles it again.
                triggeredEffects.Add((int)eType, new EffectData_TimeLeft(seData, seData.EffectValue));
                string tName = "Effect_" + eType.ToString();
                if (eType == EffectType.doubleScore)
                {
                    scoreTotalMultiply *= 2;

                    Debuger.Log(LOGID.Old, "得分倍率" + scoreTotalMultiply);

                    if (scoreMultiplyChange != null)
                        scoreMultiplyChange();
                }
                else if (eType == EffectType.doubleCoins)
                {
                    coinTotalMultiply *= 2;

                    if (coinMultiplyChange != null)
                        coinMultiplyChange();
                }

                // Ticks at interval 1: with EffectValue 3 the ticks see 3, 2 and 1 and decrement,
                // and the fourth sees 0 and calls RemoveSpellEffect, which destroys this timer.
                // The timer also ends itself if the entry was removed elsewhere.
                TimerManager.Instance.AddRepeatTimer(tName, 1, delegate ()
                {
                    if (!triggeredEffects.ContainsKey((int)eType) || triggeredEffects[(int)eType].timeLeft == 0)
                    {
                        RemoveSpellEffect(eType);
                        return;
                    }
                    triggeredEffects[(int)eType].timeLeft--;
                });
                if (actCountinousEffect != null)
                    actCountinousEffect(eType, true);
            }
        }
    }
    /// <summary>
    /// Ends a timed effect: stops its timer, drops the entry, destroys the visual, undoes doubling
    /// and type-specific state, then notifies listeners.
    /// </summary>
    void RemoveSpellEffect(EffectType eType)
    {
        Debuger.Log(LOGID.Old, "移除了技能效果");
        string tName = "Effect_" + eType.ToString();
        TimerManager.Instance.DestroyTimer(tName);
        triggeredEffects.Remove((int)eType);

        DestroyEffect(eType);

        if (eType == EffectType.doubleScore)
        {
            Debuger.Log(LOGID.Old, "移除了技能效果");
            // The /= halves the field, and Max then keeps it at least 1: 4 becomes 2, while 1
            // becomes 0 and then 1.
            scoreTotalMultiply = UnityEngine.Mathf.Max(1, scoreTotalMultiply /= 2);
            if (scoreTotalMultiply == 0)
                scoreTotalMultiply = 1;
            if (scoreMultiplyChange != null)
                scoreMultiplyChange();
        }
        else if (eType == EffectType.doubleCoins)
        {
            coinTotalMultiply = UnityEngine.Mathf.Max(1, coinTotalMultiply /= 2);

            if (coinMultiplyChange != null)
                coinMultiplyChange();
        }
        else if (eType == EffectType.shield)
        {
            RemoveShieldObject();
        }
        else if (eType == EffectType.ghostState)
        {
            // Unlike RecoverFromGhostState, an expiring ghost state shows the ball again and then
            // kills it.
            ball.Base.gameObject.SetActive(true);
            Debuger.Log(LOGID.Old, "死亡通知");
            GameController.Instance.KillBall();
        }

        if (removeCountinousEffect != null)
            removeCountinousEffect(eType);
    }
    public void PlayGhostEffect()
    {
        // Relies on mGhostSpellIndex from a prior hasGhostState read; starting there, it picks the
        // ghostState skill with the largest EffectValue, keeping the earliest on ties, so the
        // longest duration wins.
        if (mGhostSpellIndex == -1 || mSpellEffects.Count <= 0)
            return;
        int index = mGhostSpellIndex;
        for (int i = 0; i < mSpellEffects.Count; i++)
        {
            if (mSpellEffects[i].EffectType == (int)EffectType.ghostState
                && mSpellEffects[i].EffectValue > mSpellEffects[index].EffectValue)
            {
                index = i;
            }
        }
        SpellEffectTriggered(mSpellEffects[index]);
    }
    public void RecoverFromGhostState()
    {
        // Ends ghost state early without the kill: stops its timer, removes the entry and visual
        // and shows the ball base. ghostTrigged stays set, so ghost cannot fire again before
        // Reset.
        if (!HasEffect(EffectType.ghostState))
            return;
        string tName = "Effect_" + EffectType.ghostState.ToString();
        TimerManager.Instance.DestroyTimer(tName);
        triggeredEffects.Remove((int)EffectType.ghostState);

        DestroyEffect(EffectType.ghostState);
        ball.Base.gameObject.SetActive(true);

        if (removeCountinousEffect != null)
            removeCountinousEffect(EffectType.ghostState);
    }
    #endregion
    #region--其他
    public void RemoveShield()
    {
        // Ends an active shield at once, then RemoveShieldObject spawns the brief shield-off
        // visual.
        if (!HasEffect(EffectType.shield))
            return;
        string tName = "Effect_" + EffectType.shield.ToString();
        TimerManager.Instance.DestroyTimer(tName);
        triggeredEffects.Remove((int)EffectType.shield);

        DestroyEffect(EffectType.shield);
        RemoveShieldObject();

        if (removeCountinousEffect != null)
            removeCountinousEffect(EffectType.shield);
    }
    void RemoveShieldObject()
    {
        DestroyEffect(EffectType.shield);

        // The shield-off visual takes the shield slot in mEffectObjects. After 1 s it is destroyed
        // unless a new shield was triggered meanwhile; in that case PlayEffect has already
        // replaced it with the new shield's visual.
        mEffectObjects[EffectType.shield] = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(mPathPrefix + "skill_VFX_sheildOff"), ball.transform) as UnityEngine.GameObject;
        TimerManager.Instance.AddDelayTimer("RemoveShield", 1.0f, delegate ()
        {
            if (HasEffect(EffectType.shield))
                return;
            DestroyEffect(EffectType.shield);
        });
    }
    /// <summary>
    /// True while a timed effect of this type is registered; instant grants and revives never
    /// register an entry.
    /// </summary>
    public bool HasEffect(EffectType eType)
    {
        return triggeredEffects.ContainsKey((int)eType);
    }
    #endregion
    #region--播放技能特效
    void PlayEffect(EffectType eType)
    {
        // Any previous visual of this type is destroyed first, so each type has at most one live
        // object.
        DestroyEffect(eType);
        string rPath = string.Empty;
        // Only ghostState, revivable and shield map to a prefab; other types leave rPath empty and
        // return after the destroy.
        switch (eType)
        {
            case EffectType.ghostState:
                rPath = mPathPrefix + "skill_VFX_ghostEfctOn";
                break;
            case EffectType.revivable:
                rPath = mPathPrefix + "skill_VFX_autoRevive";
                break;
            default:
                if (eType == EffectType.shield)
                {
                    rPath = mPathPrefix + "skill_VFX_sheildOn";
                }
                break;
        }
        if (string.IsNullOrEmpty(rPath))
            return;
        // The visual is parented to the stored ball's transform, so the ball must have been set by
        // a condition handler or setSpell before any effect fires.
        UnityEngine.GameObject goTemp = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(rPath), ball.transform) as UnityEngine.GameObject;
        if (goTemp == null)
            return;
        if (mEffectObjects.ContainsKey(eType))
            mEffectObjects[eType] = goTemp;
        else
        {
            mEffectObjects.Add(eType, goTemp);
        }

        // The base is shown for every visual and then hidden again for ghost state; after 0.25 s
        // the ghost-on visual is swapped for the ghost visual in the same slot.
        ball.Base.gameObject.SetActive(true);
        if (eType == EffectType.ghostState)
        {
            ball.Base.gameObject.SetActive(false);
            TimerManager.Instance.AddDelayTimer("PlayInvincible", 0.25f, delegate ()
            {
                DestroyEffect(EffectType.ghostState);
                mEffectObjects[EffectType.ghostState] = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(mPathPrefix + "skill_VFX_ghostEfct"), ball.transform) as UnityEngine.GameObject;
            });
        }
    }
    /// <summary>
    /// Destroys the object in the slot and nulls it while keeping the key; absent keys or empty
    /// slots are ignored, so repeated calls do nothing further.
    /// </summary>
    void DestroyEffect(EffectType eType)
    {
        if (!mEffectObjects.ContainsKey(eType))
            return;
        if (mEffectObjects[eType] == null)
            return;

        UnityEngine.Object.Destroy(mEffectObjects[eType]);
        mEffectObjects[eType] = null;
    }
    #endregion
    #endregion----------
}
