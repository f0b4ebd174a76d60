/*
 * Opens a panel that refreshes the pelvivel post-render effect and, when given PelviVelPanelData,
 * registers its OnPostAction as a post-open listener; OnWillClosed removes that listener again.
 * The data is built fluently, as in PelviVelPanelData.New().Post(action).ToDictionary(), which
 * yields the dictionary OnOpened reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PelviVelPanel : ElvizoPanel
{
    PelviVelPanelData data;

    protected internal override void OnOpened (Dictionary<object, object> messages = null)
    {
        PostRenderEffect.pelvivelEffect.Refresh ();

        data = null;
        // With null messages the panel opens without data. Otherwise the DATA key must exist, or
        // the dictionary indexer throws, and it must hold a PelviVelPanelData, or an
        // ArgumentException is thrown.
        if (messages != null) {
            var val = messages [GenericMessagePopup.DATA];
            if (val == null || !(val is PelviVelPanelData)) {
                throw new ArgumentException ("Generic popup used without data!");
            }
            data = val as PelviVelPanelData;
            onPostOpenedAction.AddListener (data.OnPostAction);
        }
        base.OnOpened (messages);
    }

    protected internal override void OnWillClosed (string id)
    {
        base.OnWillClosed (id);
        // Removing the listener here keeps each reopening from adding OnPostAction once more.
        if (data != null) {
            onPostOpenedAction.RemoveListener (data.OnPostAction);
        }
    }
}

public class PelviVelPanelData
{
    /// <summary>
    /// Defaults to an empty delegate, so data built without Post still registers a callable
    /// listener.
    /// </summary>
    public UnityEngine.Events.UnityAction OnPostAction = delegate() {
    };

    public static PelviVelPanelData New ()
    {
        return new PelviVelPanelData ();
    }

    public PelviVelPanelData Post (UnityEngine.Events.UnityAction OnPostAction)
    {
        this.OnPostAction = OnPostAction;
        return this;
    }

    public Dictionary<object, object> ToDictionary ()
    {
        Dictionary<object, object> dictionary = new Dictionary<object, object> ();
        dictionary [GenericMessagePopup.DATA] = this;
        return dictionary;
    }
}
