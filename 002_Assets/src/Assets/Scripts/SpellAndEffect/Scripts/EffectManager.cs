using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Client.GameMain
{
	/// <summary>
	/// The game's visual effects, loaded once from Resources ("Effects/&lt;name&gt;"): the ones the level items use
	/// and the named effects played on a transform for a while.
	/// </summary>
	public class EffectManager : Singleton<EffectManager>
	{
		private Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();

		public GameObject EffectGameEnd { get { return GetEffect("VFX_gameEnd"); } }
		public GameObject EffectGainCoin { get { return GetEffect("VFX_gainCoin"); } }
		public GameObject EffectGainPoint { get { return GetEffect("VFX_gainPoint"); } }
		public GameObject EffectGainCoinInBuff { get { return GetEffect("VFX_gainCoinInBuff"); } }
		public GameObject EffectGainPointInBuff { get { return GetEffect("VFX_gainPointInBuff"); } }

		public void preLoadEffects()
		{
			GetEffect("VFX_gameEnd");
			GetEffect("VFX_gainCoin");
			GetEffect("VFX_gainPoint");
			GetEffect("VFX_gainCoinInBuff");
			GetEffect("VFX_gainPointInBuff");
		}

		/// <summary>Shows the named effect under the parent; it is removed after the duration unless that is 0.</summary>
		public GameObject PlayEffect(string name, Transform parent, float duration)
		{
			GameObject prefab = GetEffect(name);
			if (prefab == null)
			{
				return null;
			}
			GameObject effect = Object.Instantiate(prefab, parent);
			effect.SetActive(true);
			if (duration > 0f)
			{
				Object.Destroy(effect, duration);
			}
			return effect;
		}

		GameObject GetEffect(string name)
		{
			GameObject effect;
			if (!effects.TryGetValue(name, out effect) || effect == null)
			{
				effect = Resources.Load<GameObject>("Effects/" + name);
				effects[name] = effect;
			}
			return effect;
		}
	}
}
