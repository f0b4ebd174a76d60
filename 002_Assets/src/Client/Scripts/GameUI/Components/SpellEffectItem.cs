/*
 * Displays one running continuous effect with its icon, name and a countdown. Show reads the
 * effect's data from SpellsAndEffectsManager and subscribes to its activation event, so a refresh
 * of the same effect resets the remaining time. FixedUpdate counts down and updates the text and
 * the radial fill. UseUp unsubscribes and hides the item.
 */
using Client;
using Client.GameMain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技能效果的显示类
/// </summary>
public class SpellEffectItem : MonoBehaviour
{
    public Image iconImage; //技能或道具对应的图标
    public Image countImage; //持续时间计时显示
    public Text nameText; //技能或道具名称显示
    public Text countText; //持续时间显示
    private EffectType mEffectType; //对应的效果
    private float mTimeLeft; //剩余持续时间
    private float mFullTime; //最大持续时间
    /// <summary>
    /// Gates FixedUpdate so nothing counts down between UseUp and the next Show.
    /// </summary>
    private bool mInitialiazed; //是否初始化
    

    private void FixedUpdate()
    {
        if (!mInitialiazed) return;
        if (mTimeLeft <= 0) return;
        mTimeLeft -= Time.deltaTime;
        // Inside FixedUpdate, Time.deltaTime is the fixed step. With a full time of 10 and 3.2
        // left, the text shows 4 and the fill is 0.32.
        countText.text = Mathf.CeilToInt(mTimeLeft).ToString();
        countImage.fillAmount = mTimeLeft / mFullTime;
    }

    /// <summary>
    /// 显示技能或道具内容
    /// </summary>
    /// <param name="eType"></param>
    public void Show(EffectType eType)
    {
        this.mEffectType = eType;
        Game.DataSpell_effect data = SpellsAndEffectsManager.instance.triggeredEffects[(int)mEffectType].spellEffectData;
        iconImage.sprite = GameManager.singleton.LoadSprite(data.IconName);
        countImage.fillAmount = 1;
        nameText.text = GameManager.singleton.GetUniformString(data.EffectName);
        countText.text = data.EffectValue.ToString();
        this.gameObject.SetActive(true);
        mTimeLeft = data.EffectValue;
        mFullTime = data.EffectValue;
        // UseUp removes this handler, so each Show is expected to be matched by one UseUp.
        SpellsAndEffectsManager.instance.actCountinousEffect += OnCountinousEffectActed;
        mInitialiazed = true;
    }

    /// <summary>
    /// 效果消失
    /// </summary>
    public void UseUp()
    {
        SpellsAndEffectsManager.instance.actCountinousEffect -= OnCountinousEffectActed;
        mInitialiazed = false;
        mEffectType = EffectType.none;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 效果激活
    /// </summary>
    /// <param name="eType">效果类型</param>
    /// <param name="isNew">是否刷新</param>
    private void OnCountinousEffectActed(EffectType eType, bool isNew)
    {
        if (eType == EffectType.revivable) return;
        if (!this.gameObject.activeSelf) return;
        if (eType != mEffectType) return;
        // Only refreshes of this item's own effect are taken; new activations and revivable are
        // left to UIPlayerState. mFullTime is kept, so the fill is still measured against the
        // original duration.
        if (isNew) return;
        mTimeLeft = SpellsAndEffectsManager.instance.triggeredEffects[(int)eType].timeLeft;
    }
}
