using System.Collections;
using UnityEngine;

namespace FenleMex
{
    // Shows a game box by growing it to its size, after a random delay when isRandom.
    public class GUIEffects : MonoBehaviour
    {
        public bool isRandom;
        public float duration = 0.3f;

        IEnumerator Start()
        {
            Vector3 size = transform.localScale;
            transform.localScale = Vector3.zero;
            if (isRandom)
                yield return new WaitForSeconds(Random.Range(0f, 0.3f));
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                transform.localScale = size * (t / duration);
                yield return null;
            }
            transform.localScale = size;
        }
    }
}
