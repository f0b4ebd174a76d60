/*
 * Player-state dialog behaviour; Init only runs the base initialisation.
 */
using Client.UI.UICommon;
using UnityEngine.UI;

public class DlgPlayerStateBehaviour : DlgBehaviourBase
{

    public override void Init()
    {
        base.Init();
        
    }
}
