/*
 * A collectible whose Start spawns a buff effect: coins get it under pickupGraphics, points under
 * that object's parent. The effect is shown only while the matching total multiplier is above 1.
 * The Start method subscribes to the multiplier change event and records that it did, so OnDestroy
 * removes exactly the handler that was added. DoPickup turns on the particle, fires "Activate" and
 * spawns the one-shot gain effect for the pickup's type. Other pickup types get no buff effect and
 * no subscription.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Pickup : MonoBehaviour
{
  public GameObject pickupGraphics;
  public GameObject pickupParticle;
  public PickupData data;
  public Animator animator;
  private GameObject effectDoubleCoin;
  private GameObject effectDoubleScore;
  /// <summary>
  /// These flags stay false for types that are neither coins nor points, so OnDestroy leaves the
  /// manager's events alone for them.
  /// </summary>
  private bool hasCoinBound = false;
  private bool hasScoreBound = false;

  void Awake()
  {
    pickupParticle.SetActive(false);
  }

  void Start()
  {
    if (animator != null && QualityManager.Instance != null && SaveManager.Instance != null)
    {
      // Pickups animate only when the current quality level allows it.
      animator.enabled = QualityManager.Instance.GetQuality().animatePickups;
    }

    if (data.type == PickupType.Coin)
    {
      effectDoubleCoin = GameObject.Instantiate(Common.Singleton<Client.GameMain.EffectManager>.singleton.EffectGainCoinInBuff, pickupGraphics.transform);
      // Called once straight away, so the effect matches the current multiplier before any change
      // event fires.
      ShowCoinEffect();
      SpellsAndEffectsManager.instance.coinMultiplyChange += ShowCoinEffect;
      hasCoinBound = true;
    }
    else if (data.type == PickupType.Point)
    {
      // Point effects are parented to the graphics' parent, not to pickupGraphics itself as coin
      // effects are.
      effectDoubleScore = GameObject.Instantiate(Common.Singleton<Client.GameMain.EffectManager>.singleton.EffectGainPointInBuff, pickupGraphics.transform.parent);
      ShowScoreEffect();
      SpellsAndEffectsManager.instance.scoreMultiplyChange += ShowScoreEffect;
      hasScoreBound = true;
    }
  }

  void OnDestroy()
  {
    if (hasCoinBound)
    {
      SpellsAndEffectsManager.instance.coinMultiplyChange -= ShowCoinEffect;
      hasCoinBound = false;
    }
    if (hasScoreBound)
    {
      SpellsAndEffectsManager.instance.scoreMultiplyChange -= ShowScoreEffect;
      hasScoreBound = false;
    }
  }

  public void DoPickup()
  {
    pickupParticle.SetActive(true);
    animator.SetTrigger("Activate");
    if (data.type == PickupType.Coin)
    {
      GameObject.Instantiate(Common.Singleton<Client.GameMain.EffectManager>.singleton.EffectGainCoin, pickupGraphics.transform);
    }
    else if (data.type == PickupType.Point)
    {
      GameObject.Instantiate(Common.Singleton<Client.GameMain.EffectManager>.singleton.EffectGainPoint, pickupGraphics.transform.parent);
    }
  }

  void ShowCoinEffect()
  {
    // Unity's null check also covers an effect object that has already been destroyed.
    if (effectDoubleCoin == null) return;
    // For example, a coinTotalMultiply of 2 shows the effect and 1 hides it.
    effectDoubleCoin.SetActive(SpellsAndEffectsManager.instance.coinTotalMultiply > 1);
  }

  void ShowScoreEffect()
  {
    if (effectDoubleScore == null) return;
    effectDoubleScore.SetActive(SpellsAndEffectsManager.instance.scoreTotalMultiply > 1);
  }
}

[Serializable]
public struct PickupData
{
  public PickupType type;
  public bool isPickedUp;

  public PickupData(PickupType type)
  {
    this.type = type;
    isPickedUp = false;
  }

  public PickupData(Config.XPickupData xdata)
  {
    this.type = (PickupType)(int)xdata.Type;
    // The picked-up state comes from the config's IsPickup value.
    this.isPickedUp = xdata.IsPickup;
  }
}
