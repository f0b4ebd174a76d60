/*
 * One selectable voice-category button. `Initialize` links it to the panel's shared category
 * event. A click broadcasts this button's index and voice type on that event. Every linked button
 * hears the broadcast and fires `onSelected` if the index matches its own, otherwise
 * `onDeselected`.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VoiceMakerCategoryButton : MonoBehaviour
{
    public VoiceType voiceType;
    [HideInInspector]
    public Button button;

    public VoicemakerPanelController.Event onExistsVoice;
    public VoicemakerPanelController.Event onNotExistsVoice;
    public VoicemakerPanelController.Event onSelected;
    public VoicemakerPanelController.Event onDeselected;

    VoicemakerPanelController.VoiceEvent onChangeVoiceCategory;
    int index;

    public void Initialize(int index, ref VoicemakerPanelController.VoiceEvent onChangeVoiceCategory)
    {
        this.index = index;
        // UnityEvent is a reference type, so this field points to the same event object that the
        // panel and every other button use.
        this.onChangeVoiceCategory = onChangeVoiceCategory;

        if (button == null)
        {
            button = GetComponent<Button>();
        }

        button.onClick.AddListener(OnClick);
        onChangeVoiceCategory.AddListener(OnChangeVoiceCategory);
    }

    void OnChangeVoiceCategory(int index, VoiceType type)
    {
        if (this.index == index)
        {
            onSelected.Invoke();
        }
        else
        {
            onDeselected.Invoke();
        }
    }

    void OnClick()
    {
        onChangeVoiceCategory.Invoke(index, voiceType);
    }
}
