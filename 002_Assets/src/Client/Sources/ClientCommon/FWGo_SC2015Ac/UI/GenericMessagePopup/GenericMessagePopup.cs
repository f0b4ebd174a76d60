/*
 * Shows a popup described by a GenericMessageData. OnOpened reads the data from the message
 * dictionary, toggles the buttons, text, page arrows and icon, and wires the button listeners.
 * ChangePage moves between message pages. OnWillClosed removes every listener and destroys any
 * instanced image. Because listeners are added on every open, that removal is what keeps a reused
 * panel from firing callbacks from earlier openings.
 */
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;
using System.Collections.Generic;

public class GenericMessagePopup : ElvizoPanel {

    public static string DATA = "GENERIC_POPUP_DATA";
    public Button yesButton;
    public Button noButton;
    public Button okayButton;
    public Button shopButton;
    public Button pageLeft;
    public Button pageRight;
    public Button closeButton;


    public Image icon;
    public Text messageText;
    public Text headerText;
    private int pageIndex = 0;
    private string[] messages;
    private GameObject instancedImageOverride;
        
    private System.Action<int> OnPageChange = delegate { };

    private GenericMessageData data;

    /// <summary>
    /// Throws ArgumentException when the dictionary is null, or when its DATA entry is null or not
    /// a GenericMessageData.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null) {
        base.OnOpened(messages);
        if (messages == null) {
            throw new System.ArgumentException("Generic popup used without data!");
        }

        object obj = messages[GenericMessagePopup.DATA];
        if (obj == null || !(obj is GenericMessageData)) {
            throw new System.ArgumentException("Generic popup used without data!");
        }

        // Resetting pageIndex matters when the panel is reopened, because PageLeft and PageRight
        // compute from it.
        pageIndex = 0;
        data = obj as GenericMessageData;
        OnPageChange = data.OnPageChange;

        okayButton.gameObject.SetActive(data.okayButton);
        shopButton.gameObject.SetActive(data.shopButton);
        yesButton.gameObject.SetActive(data.yesButton);
        noButton.gameObject.SetActive(data.noButton);

        this.messages = data.message;
        // With several pages the view starts on page 0, so only the right arrow is shown.
        if (this.messages.Length > 1) {
            pageLeft.gameObject.SetActive(false);
            pageRight.gameObject.SetActive(true);
            if (data.onlyInteractableOnLastPageReached) {
                okayButton.gameObject.SetActive(false);
                shopButton.gameObject.SetActive(false);
                yesButton.gameObject.SetActive(false);
                noButton.gameObject.SetActive(false);
            }
        } else {
            pageLeft.gameObject.SetActive(false);
            pageRight.gameObject.SetActive(false);
        }

        messageText.text = data.message[0];
        headerText.text = data.header;

        if (data.overrideImage) {
            icon.gameObject.SetActive(false);
            // The instance is parented with worldPositionStays false so it takes its placement
            // from the popup. It is kept so it can be destroyed on close.
            instancedImageOverride = GameObject.Instantiate(data.imageOverrider);
            instancedImageOverride.transform.SetParent(this.transform, false);
        } else {
            icon.gameObject.SetActive(true);
            icon.overrideSprite = data.icon;
        }

        closeButton.gameObject.SetActive(data.closeable);


        // The null checks matter because the builder methods may store null callbacks.
        okayButton.onClick.AddListener(() => {
            if (data.OnOkayPress != null) {
                data.OnOkayPress();
            }
        });

        shopButton.onClick.AddListener(() => {
            if (data.OnOkayPress != null) {
                data.OnOkayPress();
            }
        });

        yesButton.onClick.AddListener(() => {
            if (data.OnYesPress != null) {
                data.OnYesPress();
            }
        });

        noButton.onClick.AddListener(() => {
            if (data.OnNoPress != null) {
                data.OnNoPress();
            }
        });

        closeButton.onClick.AddListener(() => {
            if (data.OnClosePress != null) {
                data.OnClosePress();
            }
        });

        pageLeft.onClick.AddListener(PageLeft);
        pageRight.onClick.AddListener(PageRight);

        // Close is added after the data callbacks, and UnityEvent listeners run in the order they
        // were added, so each callback runs before the close request.
        okayButton.onClick.AddListener(Close);
        shopButton.onClick.AddListener(Close);
        yesButton.onClick.AddListener(Close);
        noButton.onClick.AddListener(Close);
        closeButton.onClick.AddListener(Close);
    }

    private void PageLeft() {
        ChangePage(pageIndex - 1);
    }

    private void PageRight() {
        ChangePage(pageIndex + 1);
    }

    /// <summary>
    /// Out-of-range targets are ignored, so pressing past the first or last page does nothing.
    /// Example with three pages: from index 1, PageRight goes to 2, which hides the right arrow and
    /// restores the action buttons as set in the data.
    /// </summary>
    private void ChangePage(int index) {
        if (index < 0 || index >= messages.Length) {
            return;
        }

        pageIndex = index;
        messageText.text = messages[pageIndex];

        // Receives the new zero-based page index after the text has changed.
        if (OnPageChange != null) {
            OnPageChange(pageIndex);
        }

        if (index <= 0) {
            pageLeft.interactable = false;
            pageLeft.gameObject.SetActive(false);
        } else {
            pageLeft.gameObject.SetActive(true);
            pageLeft.interactable = true;
        }

        if (index >= messages.Length - 1) {
            pageRight.interactable = false;
            pageRight.gameObject.SetActive(false);
            okayButton.gameObject.SetActive(data.okayButton);
            shopButton.gameObject.SetActive(data.shopButton);
            yesButton.gameObject.SetActive(data.yesButton);
            noButton.gameObject.SetActive(data.noButton);
        } else {
            pageRight.gameObject.SetActive(true);
            pageRight.interactable = true;
        }
    }

    /// <summary>
    /// Clears the listeners added in OnOpened so the next opening starts with none, drops the
    /// override sprite, and destroys the instanced override image.
    /// </summary>
    protected internal override void OnWillClosed(string id) {
        base.OnWillClosed(id);

        okayButton.onClick.RemoveAllListeners();
        shopButton.onClick.RemoveAllListeners();
        yesButton.onClick.RemoveAllListeners();
        noButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        pageLeft.onClick.RemoveAllListeners();
        pageRight.onClick.RemoveAllListeners();

        icon.overrideSprite = null;

        GameObject.Destroy(instancedImageOverride);
    }
}
