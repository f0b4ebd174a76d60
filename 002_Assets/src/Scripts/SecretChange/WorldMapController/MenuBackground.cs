using UnityEngine;

/// <summary>
/// The main menu's backdrop: it goes away while the world map is shown and comes back when the map closes.
/// </summary>
public class MenuBackground : MonoBehaviour
{
	private static MenuBackground instance;

	public static MenuBackground Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MenuBackground>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void DeActivate()
	{
		gameObject.SetActive(false);
	}
}
