using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;

/// <summary>
/// 编辑器GUI.
/// </summary>
public class Level3DEditorGUI : MonoBehaviour 
{
}
