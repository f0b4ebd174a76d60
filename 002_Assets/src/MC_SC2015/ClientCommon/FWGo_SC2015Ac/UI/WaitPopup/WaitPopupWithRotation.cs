/*
 * Adds a spinning graphic to the wait popup. After the base OnOpened, a coroutine turns
 * objToRotate about its z axis by speed degrees per second while the component is enabled; for
 * example, speed 90 gives a quarter turn per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaitPopupWithRotation : WaitPopup {
    public GameObject objToRotate;
    public float speed;

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);
        StartCoroutine(Rotate());
    }

    private IEnumerator Rotate()
    {
        while(enabled)
        {
            objToRotate.transform.Rotate(0, 0, speed * Time.deltaTime);
            yield return null;
        }
    }
}
