/*
 * Adds an avatar alert badge to the top-bar summary. Its Start and OnEnable hide the base ones, so
 * they call them explicitly. Start then shows the badge from the saved PVE flag and subscribes to
 * account events for name, avatar and alert changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// 个人信息界面
/// </summary>
public class UIPlayerSummary : UIPlayerSummaryBase
{
    public GameObject alert;

    private void Start()
    {
        base.Start();
        alert.SetActive(SaveDataManager.singleton.PVESave.avatarAlert);

        AccountDataManager.singleton.onNameModified += ShowPlayerName;
        AccountDataManager.singleton.onAvatarModified += ShowAvatar;
        AccountDataManager.singleton.alert += ShowAlert;
    }

    private void OnEnable()
    {
        base.OnEnable();
    }

    private void ShowAlert(bool needAlert)
    {
        alert.SetActive(needAlert);
    }
}
