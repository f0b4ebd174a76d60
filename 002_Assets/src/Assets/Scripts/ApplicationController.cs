/*
 * Start waits two frames and then ends without doing anything else.
 */
using Client.GameMain;
using Common;
using System.Collections;
using UnityEngine;

public class ApplicationController : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return null;

		yield return null;
	}
}
