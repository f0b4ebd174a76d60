/*
 * Deactivates its own game object on Awake, so it starts hidden.
 */
using UnityEngine;

public class HideObj : MonoBehaviour {
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
