/*
 * Binds the loading sprite at path Sprite_loading; if it is missing, the path is logged and a
 * blank factory widget is used, so the field is never null.
 */
using UnityEngine;
using Client.UI.UICommon;

public class DlgCommonLoadingBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Sprite_loading;
    public override void Init()
    {
        base.Init();
        m_Sprite_loading = GetUIObject("Sprite_loading") as IXUISprite;
        if(m_Sprite_loading==null)
        {
            Debuger.Log(LOGID.Old, "Sprite_loading is null!");
            m_Sprite_loading = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
    }
}
