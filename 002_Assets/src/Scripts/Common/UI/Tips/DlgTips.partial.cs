/*
 * Binds the tips dialog's background sprite and text label by their paths under Center. A failed
 * lookup logs the path and falls back to a widget from WidgetFactory, so DlgTips receives an
 * object either way.
 */
using UnityEngine;

using Client.UI.UICommon;

// auto generated, do not modify it

public class DlgTipsBehaviour : DlgBehaviourBase
{
    public IXUISprite m_SpriteBG;
    public IXUILabel m_LabelTips;




	public override void Init()
	{
		base.Init ();

		// The path must match the prefab hierarchy; renaming a node there sends this lookup down
		// the fallback branch.
		m_SpriteBG = GetUIObject("Center/SpriteBG") as IXUISprite;
        if(null == m_SpriteBG)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteBG is null!");
            m_SpriteBG = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

		m_LabelTips = GetUIObject("Center/LabelTips") as IXUILabel;
        if(null == m_LabelTips)
        {
            Debuger.Log(LOGID.Old, "Center/LabelTips is null!");
            m_LabelTips = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

	}
}
