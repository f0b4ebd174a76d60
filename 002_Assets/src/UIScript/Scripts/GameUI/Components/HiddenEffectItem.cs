/*
 * Shows a short "+count" pop-up for an extra-coins or extra-score bonus, with its own colour and
 * icon for each type. Each time the object becomes active, OnEnable schedules it to hide after one
 * second, which frees it for reuse by UIPlayerState.
 */
using Client;
using Client.GameMain;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币效果显示类
/// </summary>
public class HiddenEffectItem : MonoBehaviour
{
    public Image iconImage; //技能或道具对应的图标
    public Text countText; //显示效果加成值

    /// <summary>
    /// 显示内容
    /// </summary>
    /// <param name="eType">效果类型</param>
    /// <param name="count">增加的数值</param>
    public void Show(EffectType eType, int count)
    {
        // Any other effect type returns before the text, icon or visibility changes.
        if (eType != EffectType.extraCoins && eType != EffectType.extraScore) return;
        countText.text = string.Format("+{0}", count);
        if(eType == EffectType.extraCoins)
        {
            Debuger.Log( LOGID.Old,string.Format("ShowEffect {0}", eType));
            countText.color = new Color(1f, 0.7294118f, 0, 1f);
            iconImage.sprite = GameManager.singleton.LoadSprite("Buffs/skill_icon_EXTRCoin");
        }
        else if(eType == EffectType.extraScore)
        {
            Debuger.Log( LOGID.Old,string.Format("ShowEffect {0}", eType));
            countText.color = new Color(0f, 1f,0.88235295f , 1f);
            iconImage.sprite = GameManager.singleton.LoadSprite("Buffs/skill_icon_EXTRScore");
        }
        // If the item is already active, OnEnable does not run again, so no new hide timer is
        // scheduled.
        this.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        TimerManager.Instance.AddDelayTimer("HiddenSpellAct", 1f, () =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
