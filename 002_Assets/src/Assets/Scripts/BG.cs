/*
 * On every LateUpdate it fetches the current ball from GameController and moves this object to the
 * ball's x and z, keeping its own height, and logs the target and the result.
 */
using Client.GameMain;
using UnityEngine;

public class BG : MonoBehaviour
{
    public Ball target;
    public Vector3 offset;
	public bool x, y, z;
	Transform origTr;
    public GameObject lightPos;

	private void LateUpdate()
	{
        target = GameController.Instance.ballController.ball;
        Debuger.Log(LOGID.Old, "target" + target);
        // While there is no ball, the position stays as it was.
        if (target != null)
        {
            transform.position = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
        }
        Debuger.Log(LOGID.Old, "transform.position" + transform.position);
    }
}
