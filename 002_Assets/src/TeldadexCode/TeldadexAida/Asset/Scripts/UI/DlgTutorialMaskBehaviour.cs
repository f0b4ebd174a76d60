/*
 * Looks up each widget of the tutorial mask dialog by its path in the dialog's layout and stores
 * it in a public field for other code to use. Each lookup is cast to the widget interface the
 * field expects. When nothing is found, or the object found is of another type, the missing path
 * is logged and a widget made by WidgetFactory is put in its place. After Init, no field is left
 * null.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgTutorialMaskBehaviour : DlgBehaviourBase
{
    public IXUISprite                m_Mask;
    public IXUIButton                m_BtnNext;
    public IXUISprite                m_TutorialHandAnim;
    public IXUISprite                m_SpecificEffects;
    public IXUISprite                m_SpriteTip001;
    public IXUILabel                 m_LabelTip001;
    public IXUISprite                m_SpriteHead;
    public IXUISprite                m_SpritePointer;
    public IXUISprite                m_SpriteContinue;

    /// <summary>
    /// base.Init runs before any lookup, and the lookups then run in field order. Each one follows
    /// the same pattern: look up, cast, and on null log the path and create a replacement.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The "as" cast gives null both when the path finds nothing and when the object there is
        // not an IXUISprite, so both cases take the fallback below.
        m_Mask             = GetUIObject("Mask")             as IXUISprite;
        if (m_Mask == null)
        {
            Debuger.Log(LOGID.Old, "Mask is null!");
            // The factory widget lets later calls on m_Mask run without a null reference even when
            // the layout lacks "Mask".
            m_Mask         = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_BtnNext          = GetUIObject("BtnNext")          as IXUIButton;
        if (m_BtnNext == null)
        {
            Debuger.Log(LOGID.Old, "BtnNext is null!");
            m_BtnNext      = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_TutorialHandAnim = GetUIObject("TutorialHandAnim") as IXUISprite;
        if (m_TutorialHandAnim == null)
        {
            Debuger.Log(LOGID.Old, "TutorialHandAnim is null!");
            m_TutorialHandAnim = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpecificEffects  = GetUIObject("SpecificEffects")  as IXUISprite;
        if (m_SpecificEffects == null)
        {
            Debuger.Log(LOGID.Old, "SpecificEffects is null!");
            m_SpecificEffects = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteTip001     = GetUIObject("SpriteTip001")     as IXUISprite;
        if (m_SpriteTip001 == null)
        {
            Debuger.Log(LOGID.Old, "SpriteTip001 is null!");
            m_SpriteTip001 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // This path names a child of the SpriteTip001 object rather than a top-level object, so
        // moving the label out of that sprite in the layout would make this lookup fail.
        m_LabelTip001      = GetUIObject("SpriteTip001/LabelTip001") as IXUILabel;
        if (m_LabelTip001 == null)
        {
            Debuger.Log(LOGID.Old, "SpriteTip001/LabelTip001 is null!");
            m_LabelTip001  = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_SpriteHead       = GetUIObject("SpriteHead")       as IXUISprite;
        if (m_SpriteHead == null)
        {
            Debuger.Log(LOGID.Old, "SpriteHead is null!");
            m_SpriteHead = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpritePointer    = GetUIObject("SpritePointer")    as IXUISprite;
        if (m_SpritePointer == null)
        {
            Debuger.Log(LOGID.Old, "SpritePointer is null!");
            m_SpritePointer = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteContinue   = GetUIObject("SpriteContinue")   as IXUISprite;
        if (m_SpriteContinue == null)
        {
            Debuger.Log(LOGID.Old, "SpriteContinue is null!");
            m_SpriteContinue = WidgetFactory.CreateWidget<IXUISprite>();
        }
    }
}
