/*
 * Spawns the character prefab under this object as a still test subject, takes the first
 * MovableAccessories found beneath it, gives its four spots the head, face and hand prefabs with
 * scaled ranges and spring-back times, then calls Triggered on a timer. Init finishes inside Awake
 * because its coroutine ends without yielding a frame, so accessories is set before the first
 * Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The developer's AccessoriesTest component.
/// 开发者的测试实现，用于测试
/// </summary>
public class AccessoriesTest : MonoBehaviour {

	public GameObject characterPrefab;

	private GameObject ball;
	public MovableAccessories accessories;
	public GameObject head;
	public GameObject face, rightHand, leftHand;
	private float counter;
	public float triggerInterval = 3f;
	public float scaleHeight = 2f;
	public float scaleSpringBackTime = 2f;

	void Awake () {
        this.StartCoroutine(Init());
	}

    IEnumerator Init()
    {
        BallInit();
        var m =ball.GetComponentsInChildren<MovableAccessories>();
        // Needs at least one MovableAccessories under the spawned ball; with none, m[0] throws.
        this.accessories = m[0];
        AccassoriesInit();
        // The spots are configured before Init is called on the accessories.
        accessories.Init();
        yield break;
    }

	void BallInit()
	{
		ball = GameObject.Instantiate(characterPrefab, transform) as GameObject;
		ball.GetComponent<Ball> ().enabled = false;
		ball.transform.localPosition = Vector3.zero;
		Quaternion q = ball.transform.localRotation;
		q.eulerAngles = Vector3.zero;
		ball.transform.localRotation = q;
	}

	void AccassoriesInit()
    {
	    accessories.headSpot.Prefab = head;
	    // Each value is multiplied once per spawn, e.g. a YRange of 0.5 with scaleHeight 2 becomes
	    // 1.
	    accessories.headSpot.YRange *= scaleHeight;
	    accessories.headSpot.springBackTime *= scaleSpringBackTime;
	    accessories.faceSpot.Prefab = face;
	    accessories.faceSpot.YRange *= scaleHeight;
	    accessories.faceSpot.springBackTime *= scaleSpringBackTime;
	    accessories.handLeftSpot.Prefab = leftHand;
	    accessories.handLeftSpot.YRange *= scaleHeight;
	    accessories.handLeftSpot.springBackTime *= scaleSpringBackTime;
	    accessories.handRightSpot.Prefab = rightHand;
	    accessories.handRightSpot.YRange *= scaleHeight;
	    accessories.handRightSpot.springBackTime *= scaleSpringBackTime;
    }

	void Update () 
	{
		// counter starts at 0, so the first frame triggers at once; after that, with
		// triggerInterval 3, about 3 seconds of frame time pass between triggers.
		if (counter > 0)
			counter -= Time.deltaTime;
		else
		{
			accessories.Triggered ();
			counter = triggerInterval;
		}
	}
}
