using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UILib
{
	// UI helpers: putting an object tree on a render layer, and fading the alpha of a view.
	public class XUITool : MonoBehaviour
	{
		const float TweenAlphaDuration = 0.5f;

		static XUITool s_instance;

		readonly Dictionary<GameObject, Coroutine> m_alphaTweens = new Dictionary<GameObject, Coroutine>();

		public static XUITool Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject go = new GameObject("XUITool");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<XUITool>();
				}
				return s_instance;
			}
		}

		public static void SetLayer(GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform child in go.transform)
			{
				SetLayer(child.gameObject, layer);
			}
		}

		// Fades every graphic under go from one alpha to another, then runs onFinished.
		public void BeginTweenAlpha(GameObject go, float from, float to, Action onFinished)
		{
			EndTweenAlpha(go);
			m_alphaTweens[go] = StartCoroutine(TweenAlpha(go, from, to, onFinished));
		}

		// Stops the fade of go where it is.
		public void EndTweenAlpha(GameObject go)
		{
			Coroutine tween;
			if (m_alphaTweens.TryGetValue(go, out tween))
			{
				StopCoroutine(tween);
				m_alphaTweens.Remove(go);
			}
		}

		IEnumerator TweenAlpha(GameObject go, float from, float to, Action onFinished)
		{
			Graphic[] graphics = go.GetComponentsInChildren<Graphic>(true);
			for (float t = 0f; t < TweenAlphaDuration; t += Time.unscaledDeltaTime)
			{
				SetAlpha(graphics, Mathf.Lerp(from, to, t / TweenAlphaDuration));
				yield return null;
			}
			SetAlpha(graphics, to);
			m_alphaTweens.Remove(go);
			if (onFinished != null)
			{
				onFinished();
			}
		}

		static void SetAlpha(Graphic[] graphics, float alpha)
		{
			foreach (Graphic graphic in graphics)
			{
				Color c = graphic.color;
				c.a = alpha;
				graphic.color = c;
			}
		}
	}
}
