using UnityEngine;

namespace ALLETOR.GuiManager
{
	// Marks a button of the ALLETOR GUI; the editor's buttons require it.
	public class GuiButton : MonoBehaviour
	{
	}
}
