/*
 * Runs the in-game status overlay: OnEnable subscribes to spell, mission, achievement, combo and
 * ball-relay events and turns each into a UI response, and OnDisable unsubscribes. Continuous
 * effects get a SpellEffectItem held in mTriggeredEffectItems by effect type, and items retired
 * from there go to mCountinousEffectItems for reuse. Instant bonuses and relay switches get
 * self-hiding HiddenEffectItems picked from mInstantEffectItems. Mission and achievement alerts
 * each stay up for 5 seconds, and achievements are queued and delayed while another alert is
 * showing. Active item badges are rebuilt from saved data on every enable.
 */
using System.Collections.Generic;
using System.Linq;
using Client;
using Client.GameMain;
using Client.Sound;
using Game;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Logic.Message;

public class UIPlayerState : MonoBehaviour
{
    public Transform spellEffectItemsParent; //技能光效提示预制体装载的场景物体
    public Transform itemEffectItemsParent; //item光效提示预制体装载的场景物体
    public GameObject spellOn; //技能释放时的提示
    public GameObject relay; //接力模式下切换球时的提示
    public ComboEffectItem comboEffectItemObj; //连击特效
    public SpellEffectItem spellEffectItemObj; //技能光效预制体
    public ItemEffectItem itemEffectItemObj; //道具光效预制体
    public HiddenEffectItem hiddenEffectItemObj; //金币光效预制体
    public RectTransform missionAlert; //任务提示
    public Animator missionAlertAnimator; //任务提示动画
    public RectTransform achievementAlert; //成就提示
    public Animator achievementAlertAnimator; //成就提示动画
    public Image achievementIconImage; //成就技能图标
    public Text achievementNameText; //成就名称

    private bool mMissionInAlert; //是否存在任务提示
    private bool mAchievementAlert; //是否存在成就提示
    /// <summary>
    /// Achievements wait here in arrival order; each AlertAchievement call shows the oldest one.
    /// </summary>
    private Queue<DataAchievement> mPendingAchievements = new Queue<DataAchievement>(); //等待提示的成就

    //已激活的技能效果
    private Dictionary<EffectType, SpellEffectItem> mTriggeredEffectItems = new Dictionary<EffectType, SpellEffectItem>();

    //失效的技能效果
    private List<SpellEffectItem> mCountinousEffectItems = new List<SpellEffectItem>();

    //immediate effect items
    private List<HiddenEffectItem> mInstantEffectItems = new List<HiddenEffectItem>();

    /// <summary>
    /// Badges for active items, matched by index to the paths built in ResetItemEffectItems.
    /// </summary>
    private List<ItemEffectItem> mItemEffectItems = new List<ItemEffectItem>();

    /// <summary>
    /// Seconds between the spell banner and the instant-effect pop-up.
    /// </summary>
    private float instantEffectDelay = 0.5f;

    /// <summary>
    /// Seconds each mission or achievement alert stays up; also the wait before a delayed
    /// achievement is tried again.
    /// </summary>
    private float mAlertTime = 5f;

    /// <summary>
    /// 重置技能提示
    /// </summary>
    private void ResetSpellEffectItems()
    {
        // Every shown effect item is hidden and unsubscribed, then the map is emptied, so no
        // effect entries carry over.
        List<SpellEffectItem> effectItems = mTriggeredEffectItems.Values.ToList();
        if(effectItems == null || effectItems.Count <= 0) return;
        for(int i = 0; i < effectItems.Count; i++)
        {
            effectItems[i].UseUp();
        }
        mTriggeredEffectItems.Clear();
    }

    /// <summary>
    /// 持续类技能生效，显示相应提示
    /// </summary>
    /// <param name="eType">技能类型</param>
    /// <param name="isNew">是否为新效果</param>
    private void OnCountinousEffectActed(EffectType eType, bool isNew)
    {
        // The spell banner shows on every activation, including revivable and refreshes, with the
        // logo that matches the language setting; a 1-second timer hides it.
        spellOn.SetActive(true);
        spellOn.transform.Find("EngilshLogo").gameObject.SetActive(!GameManager.singleton.IsShowChineseLogo());
        spellOn.transform.Find("ChineseLogo").gameObject.SetActive(GameManager.singleton.IsShowChineseLogo());
        TimerManager.Instance.AddDelayTimer("SpellEffectAlert", 1f, () =>
        {
            spellOn.SetActive(false);
        });
        if(eType == EffectType.revivable) return;
        // Refreshes of a running effect are handled by that effect's own SpellEffectItem, so only
        // new activations get an item here.
        if(!isNew) return;
        SpellEffectItem item = null;
        // Reuses the first hidden pooled item, or else instantiates a new one under
        // spellEffectItemsParent.
        if(mCountinousEffectItems.Count > 0)
        {
            for(int i = 0; i < mCountinousEffectItems.Count; i++)
            {
                if(mCountinousEffectItems[i].gameObject.activeSelf) continue;
                item = mCountinousEffectItems[i];
                break;
            }
        }
        if(item == null)
        {
            item = Instantiate(spellEffectItemObj, spellEffectItemsParent);
        }
        if(item == null) return;
        item.Show(eType);
        // An item still mapped to this type is retired to the pool first, so Add never meets a
        // duplicate key.
        if(mTriggeredEffectItems.ContainsKey(eType))
        {
            OnCountinousEffectRemoved(eType);
        }
        mTriggeredEffectItems.Add(eType, item);       
    }

    /// <summary>
    /// 瞬时技能生效，显示相应提示
    /// </summary>
    /// <param name="eType">技能类型</param>
    /// <param name="count">增加数值</param>
    private void OnInstantEffectActed(EffectType eType, int count)
    {
        spellOn.SetActive(true);
        spellOn.transform.Find("EngilshLogo").gameObject.SetActive(!GameManager.singleton.IsShowChineseLogo());
        spellOn.transform.Find("ChineseLogo").gameObject.SetActive(GameManager.singleton.IsShowChineseLogo());
        TimerManager.Instance.AddDelayTimer("SpellEffectAlert", 1f, () =>
        {
            spellOn.SetActive(false);
        });
        // The pop-up appears instantEffectDelay seconds after the banner; the lambda picks its
        // item when it fires, not when it is scheduled.
        TimerManager.Instance.AddDelayTimer("InstantEffectDelay", instantEffectDelay, () =>
        {
            HiddenEffectItem item = null;
            if(mInstantEffectItems.Count > 0)
            {
                for(int i = 0; i < mInstantEffectItems.Count; i++)
                {
                    if(mInstantEffectItems[i].gameObject.activeSelf) continue;
                    item = mInstantEffectItems[i];
                    break;
                }
            }
            if(item == null)
            {
                item = Instantiate(hiddenEffectItemObj, transform);
            }
            if(item == null) return;
            item.Show(eType, count);
            // Listed so later pop-ups can reuse it once its own 1-second timer hides it.
            mInstantEffectItems.Add(item);
        });
    }

    /// <summary>
    /// 接力模式下，换球提示
    /// </summary>
    /// <param name="index">对应的球的下标</param>
    private void OnBallRelay(int index)
    {
        // Only relay mode shows this; in other modes the event does nothing.
        if(!GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) return;
        relay.SetActive(true);
        relay.transform.Find("EnglishLogo").gameObject.SetActive(!GameManager.singleton.IsShowChineseLogo());
        relay.transform.Find("ChineseLogo").gameObject.SetActive(GameManager.singleton.IsShowChineseLogo());
        TimerManager.Instance.AddDelayTimer("SpellEffectAlert", 1f, () =>
        {
            relay.SetActive(false);
        });
        HiddenEffectItem item = null;
        if(mInstantEffectItems.Count > 0)
        {
            for(int i = 0; i < mInstantEffectItems.Count; i++)
            {
                if(mInstantEffectItems[i].gameObject.activeSelf) continue;
                item = mInstantEffectItems[i];
                break;
            }
        }
        if(item == null)
        {
            item = Instantiate(hiddenEffectItemObj, transform);
        }
        if(item == null) return;
        // Shows a score bonus of 10 times the current score multiplier, for example +20 with a
        // multiplier of 2.
        item.Show(EffectType.extraScore, 10 * SpellsAndEffectsManager.instance.scoreTotalMultiply);
        mInstantEffectItems.Add(item);
    }

    /// <summary>
    /// 持续类效果失效
    /// </summary>
    /// <param name="eType">技能类型</param>
    private void OnCountinousEffectRemoved(EffectType eType)
    {
        // Expects eType to be mapped, since the Dictionary indexer throws otherwise. The item is
        // pooled and hidden before its key is removed.
        mCountinousEffectItems.Add(mTriggeredEffectItems[eType]);
        mTriggeredEffectItems[eType].UseUp();
        mTriggeredEffectItems.Remove(eType);
    }

    /// <summary>
    /// 重置道具提示
    /// </summary>
    private void ResetItemEffectItems()
    {
        // Builds parallel icon and panel path lists, one pair per shown item: double score only in
        // relay mode, double coins only outside PVP, and revivable only outside the daily
        // challenge. Other saved effects are skipped.
        List<EffectType> itemEffects = SaveDataManager.singleton.itemsSave.itemEffects;
        List<string> iconPaths = new List<string>();
        List<string> panelPaths = new List<string>();
        for(int i = 0; i < itemEffects.Count; i++)
        {
            switch(itemEffects[i])
            {
                case EffectType.doubleScore:
                    if(GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
                    {
                        iconPaths.Add("ItemIcons/Tools/item_icon_Dscore");
                        panelPaths.Add("ItemIcons/Tools/item_panel_DScoreDynamicLoad");
                    }
                    break;
                case EffectType.doubleCoins:
                    if(!GameManager.singleton.IsPVPMode())
                    {
                        iconPaths.Add("ItemIcons/Tools/item_icon_Dcoin");
                        panelPaths.Add("ItemIcons/Tools/item_panel_DCoinDynamicLoad");
                    }
                    break;
                case EffectType.revivable:
                    if(!GameController.Instance.IsDailyChallenge)
                    {
                        iconPaths.Add("ItemIcons/Tools/item_icon_infiniRviv");
                        panelPaths.Add("ItemIcons/Tools/item_panel_infiniRvivDynamicLoad");
                    }
                    break;
            }
        }
        // When there are no more badges than paths, existing badges are refilled in order and the
        // rest are instantiated; for example, 1 badge and 3 paths reuse index 0 and create two
        // more.
        if(mItemEffectItems.Count <= iconPaths.Count)
        {
            //少于则生成新的
            for(int i = 0; i < iconPaths.Count; i++)
            {
                if(i < mItemEffectItems.Count)
                {
                    mItemEffectItems[i].Show(iconPaths[i], panelPaths[i]);
                    continue;
                }

                //道具可重得--pvp模式还存在生成0个道具的情况(PVP中不可能有道具生效)
                if(GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) return;
                // Reached only outside RealFight mode, which returns before creating any badge; a
                // null result skips that path pair.
                var item = Instantiate(itemEffectItemObj, itemEffectItemsParent);
                if(item == null)
                {
                    continue;
                }
                mItemEffectItems.Add(item);
                item.Show(iconPaths[i], panelPaths[i]);
            }
        }
        else
        {
            //多余则隐藏
            for(int i = 0; i < mItemEffectItems.Count; i++)
            {
                // With more badges than paths, the first badges take the paths and the rest are
                // hidden; for example, 3 badges and 1 path show index 0 and hide 1 and 2.
                if(i < iconPaths.Count)
                {
                    mItemEffectItems[i].Show(iconPaths[i], panelPaths[i]);
                }
                else
                {
                    mItemEffectItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 有完成的任务，任务提示
    /// </summary>
    /// <param name="needAlert"></param>
    private void OnMissionCompleted(bool needAlert)
    {
        // The flag holds back achievement alerts for mAlertTime seconds. The timer then resets the
        // panel position, hides it and disables its animator.
        if(!needAlert) return;
        mMissionInAlert = true;
        TimerManager.Instance.AddDelayTimer("State_MissionAlert", mAlertTime, () =>
        {
            mMissionInAlert = false;
            missionAlert.anchoredPosition = Vector2.zero;
            missionAlertAnimator.gameObject.SetActive(false);
            missionAlertAnimator.enabled = false;
        });
        missionAlertAnimator.enabled = true;
        missionAlertAnimator.gameObject.SetActive(true);
    }

    /// <summary>
    /// 完成某个成就，成就提示
    /// </summary>
    /// <param name="id"></param>
    private void OnAchievementReached(int id)
    {
        DataAchievement data = DataAchievementManager.Instance.GetDataById(id);
        if(data == null) return;
        mPendingAchievements.Enqueue(data);
        // While a mission alert is up, the achievement waits mAlertTime seconds before trying to
        // show.
        if(mMissionInAlert)
        {
            TimerManager.Instance.AddDelayTimer("WaitingMissionAlert", mAlertTime, AchievementAlert);
        }
        else
        {
            AchievementAlert();
        }
    }

    private void AchievementAlert()
    {
        // An achievement alert already on screen makes this one wait mAlertTime seconds;
        // AlertAchievement then shows it without checking the flag again.
        if(mAchievementAlert)
        {
            TimerManager.Instance.AddDelayTimer("WaitingAchievementAlert", mAlertTime, AlertAchievement);
        }
        else
        {
            AlertAchievement();
        }
    }

    /// <summary>
    /// 成就提示
    /// </summary>
    private void AlertAchievement()
    {
        mAchievementAlert = true;
        // With an empty queue, the panel shows again with whatever icon and name it last had.
        if(mPendingAchievements.Count > 0)
        {
            DataAchievement data = mPendingAchievements.Dequeue();
            achievementIconImage.sprite = GameManager.singleton.LoadSprite(data.IconPath);
            achievementNameText.text = GameManager.singleton.GetUniformString(data.Name);
        }
        // After mAlertTime, the panel resets its position, hides and clears the flag, so the next
        // achievement can show at once.
        TimerManager.Instance.AddDelayTimer("State_AchievementAlert", mAlertTime, () =>
        {
            achievementAlert.anchoredPosition = Vector2.zero;
            achievementAlertAnimator.gameObject.SetActive(false);
            mAchievementAlert = false;
        });
        achievementAlertAnimator.enabled = true;
        achievementAlertAnimator.gameObject.SetActive(true);
    }

    /// <summary>
    /// 连击数增加
    /// </summary>
    /// <param name="count"></param>
    void OnComboSuccess(int count)
    {
        // Combo pop-ups are suppressed in the tutorial.
        if(GameController.Instance.IsTutorial) return;

        comboEffectItemObj.ShowCombo(count);
    }

    private void OnEnable()
    {
        // Effect items and item badges are rebuilt and both alert panels are hidden before
        // subscribing, so a re-enabled overlay carries nothing over.
        ResetSpellEffectItems();
        ResetItemEffectItems();
        missionAlert.anchoredPosition = Vector2.zero;
        missionAlertAnimator.enabled = false;
        missionAlertAnimator.gameObject.SetActive(false);
        achievementAlert.anchoredPosition = Vector2.zero;
        achievementAlertAnimator.enabled = false;
        achievementAlertAnimator.gameObject.SetActive(false);
        SpellsAndEffectsManager.instance.actCountinousEffect += OnCountinousEffectActed;
        SpellsAndEffectsManager.instance.removeCountinousEffect += OnCountinousEffectRemoved;
        SpellsAndEffectsManager.instance.actInstantEffect += OnInstantEffectActed;
        MissionsDataManager.singleton.alert += OnMissionCompleted;
        AchievementsDataManager.singleton.achievementReach += OnAchievementReached;
        GameConditionController.singleton.onComboSuccess += OnComboSuccess;
        GameController.Instance.ballController.onBallRelay += OnBallRelay;
        Debuger.Log(LOGID.Old,"OnEnable");
    }

    private void OnDisable()
    {
        SpellsAndEffectsManager.instance.actCountinousEffect -= OnCountinousEffectActed;
        SpellsAndEffectsManager.instance.removeCountinousEffect -= OnCountinousEffectRemoved;
        SpellsAndEffectsManager.instance.actInstantEffect -= OnInstantEffectActed;
        MissionsDataManager.singleton.alert -= OnMissionCompleted;
        AchievementsDataManager.singleton.achievementReach -= OnAchievementReached;
        GameConditionController.singleton.onComboSuccess -= OnComboSuccess;
        // Only the GameController access is null-checked here; the other unsubscriptions assume
        // their managers still exist.
        if(null != GameController.Instance)
        {
            GameController.Instance.ballController.onBallRelay -= OnBallRelay;
        }
        Debuger.Log(LOGID.Old,"OnDisable");
    }
}
