/*
 * Panel with no shop behaviour of its own; opening defers entirely to the base panel.
 */
using System.Collections.Generic;
using ALLETOR.GuiManager;
using UnityEngine;

public class ShopControllerPanel : ElvizoPanel
{
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);
    }
}
