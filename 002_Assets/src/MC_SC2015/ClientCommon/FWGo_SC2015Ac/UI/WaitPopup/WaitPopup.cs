/*
 * Keeps a single "WaitPopup" open while any waits are pending, counting them in a static counter.
 * StartWait opens the popup when the count is zero, and EndWait closes it when the count returns
 * to zero. RunCoroutineWithWaitingPopup runs a coroutine either in a newly opened popup or in the
 * one already open, counting it as a wait.
 */
using UnityEngine;
using ALLETOR.GuiManager;
using System.Collections;
using System.Collections.Generic;

public class WaitPopup : ElvizoPanel {
    public static string WAIT_FOR_ROUTINE = "WAIT_FOR_ROUTINE";

    private static int waitCountValue;
    private static WaitPopup instance;

    private static int waitCount { get { return waitCountValue; } set { waitCountValue = value; } }

    public static void StartWait() {
        if (waitCount == 0) {
            GuiPanelManager.Instance.OpenPopup("WaitPopup");
        }
        waitCount++;
    }

    public static void EndWait() {
        waitCount--;
        if (waitCount == 0) {
            GuiPanelManager.Instance.ClosePopup("WaitPopup");
        }
    }

    public static void RunCoroutineWithWaitingPopup(System.Func<System.Collections.IEnumerator> coroutine) {
        GuiPanelManager.Instance.StartCoroutine(WaitAndStart(coroutine));
    }

    /// <summary>
    /// Waits one frame, then checks instance, which OnOpened sets and OnWillClosed clears.
    /// </summary>
    static IEnumerator WaitAndStart(System.Func<System.Collections.IEnumerator> coroutine) {
        yield return null;
        if (instance == null) {
            Dictionary<object, object> overrideMessages = new Dictionary<object, object>();
            overrideMessages[WAIT_FOR_ROUTINE] = coroutine;
            GuiPanelManager.Instance.OpenPopup("WaitPopup", overrideMessages);
        } else {
            instance.StartCoroutine(instance.RunRoutineAndClose(coroutine));
        }
    }

    protected internal override void OnOpened(Dictionary<object, object> messages = null) {
        base.OnOpened(messages);
        instance = this;
        if (messages != null) {
            System.Func<System.Collections.IEnumerator> enumerator = messages[WaitPopup.WAIT_FOR_ROUTINE] as System.Func<System.Collections.IEnumerator>;
            StartCoroutine(RunRoutineAndCloseWithoutStart(enumerator));
        }
    }

    /// <summary>
    /// The popup is already open here, so the count is raised directly rather than through
    /// StartWait, which would request another open at zero. Example: 0 becomes 1, the routine ends,
    /// EndWait brings it back to 0 and the popup closes.
    /// </summary>
    IEnumerator RunRoutineAndCloseWithoutStart(System.Func<System.Collections.IEnumerator> routineToRun) {
        waitCount++;
        yield return StartCoroutine(routineToRun());
        EndWait();
    }

    IEnumerator RunRoutineAndClose(System.Func<System.Collections.IEnumerator> routineToRun) {
        StartWait();
        yield return StartCoroutine(routineToRun());
        EndWait();
    }

    protected internal override void OnWillClosed(string id) {
        base.OnWillClosed(id);
        instance = null;
    }
}
