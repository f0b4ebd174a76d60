using UnityEngine;

/// <summary>
/// The camera's bloom image effect; its lens flare is centred on the flare node the background gives it.
/// </summary>
public class Bloom : MonoBehaviour
{
	public GameObject flareNode;
}
