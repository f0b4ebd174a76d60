/*
 * Each time it is enabled, moves the scroll content back to the start marker's local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetGameListPosition : MonoBehaviour {

    public RectTransform scrollContent;
    public RectTransform scrollContentStartPosition;
    public void OnEnable()
    {
        scrollContent.transform.localPosition = scrollContentStartPosition.transform.localPosition;
    }

}
