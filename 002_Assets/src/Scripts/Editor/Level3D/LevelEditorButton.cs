/*
 * Connects a UI Button to a level editor action. On Awake it hooks the click, re-enables the
 * button when a level loads and registers itself in the main GUI controller's button list.
 * Tooltips are built from the prefab the first time one is shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;

/// <summary>
/// 按钮
/// </summary>
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(GuiButton))]
public class LevelEditorButton : MonoBehaviour
{
    public LevelEditorActionType actionType;

    private Button button;
    [SerializeField] private GameObject toolTipPrefab;
    private GameObject toolTip;
    [SerializeField] private bool needLoadedLevel = true;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        button.interactable = true;

        LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoaded;

        //记录按钮
        LevelEditorMainGuiController.Instance.editorBtns.Add(this);
    }

    private void OnLevelLoaded(Level level)
    {
        button.interactable = true;
    }

    /// <summary>
    /// 点击处理
    /// </summary>
    public void OnClick()
    {
        // Sending deactivation straight after activation makes a click a one-shot press, so a
        // listener that starts something on activation, such as a drag, ends it within the same
        // click.
        LevelEditorInputManager.Instance.onEditorActionActivatedEvent(actionType);
        LevelEditorInputManager.Instance.onEditorActionDeactivatedEvent(actionType);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowTooltip()
    {
        if (toolTip == null)
        {
            CreateToolTip();
        }
        toolTip.SetActive(true);
    }

    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HideTooltip()
    {
        if (toolTip == null)
        {
            CreateToolTip();
        }
        toolTip.SetActive(false);
    }

    /// <summary>
    /// 创建提示
    /// </summary>
    private void CreateToolTip()
    {
        // The tooltip is parented under this button, and the prefab's first child must carry the
        // Text that receives the label.
        toolTip = Instantiate(toolTipPrefab, transform, false);

        var descriptions = LevelEditorInputManager.Instance.Tooltip(actionType);
        // Uses the first description's Value, or "-" when there is none.
        string name = descriptions.First != null ? descriptions.First.Value : "-";
        toolTip.transform.GetChild(0).GetComponent<Text>().text = name;
    }
}
