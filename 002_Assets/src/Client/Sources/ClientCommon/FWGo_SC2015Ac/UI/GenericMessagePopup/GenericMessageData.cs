/*
 * Builds the settings for a generic message popup through chained calls, each of which sets a
 * field and returns the same instance. ToDictionary then wraps the instance under
 * GenericMessagePopup.DATA, the key that popup reads when it opens. The static helpers are
 * ready-made chains for common cases and return that dictionary directly.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class GenericMessageData {

    public static GenericMessageData New() {
        return new GenericMessageData();
    }

    /// <summary>
    /// The fluent methods set these button flags to true, and nothing in this class resets them to
    /// false.
    /// </summary>
    public bool yesButton;
    public bool noButton;
    public bool okayButton;
    public bool shopButton;
    [Tooltip("This should be some prefab")]
    public GameObject imageOverrider;
    /// <summary>
    /// When true, the popup instantiates imageOverrider and hides its icon. Icon and OverrideImage
    /// each set this flag, so whichever is called last decides.
    /// </summary>
    public bool overrideImage;
    public Sprite icon;
    /// <summary>
    /// Each element is one page. With more than one element the popup shows paging arrows and
    /// starts on element 0.
    /// </summary>
    public string[] message = new string[] { "Generic popup" };
    public string header = "HEADER";
    public bool closeable = false;
    /// <summary>
    /// Callbacks start as empty delegates so an unset one can be invoked. Passing null through a
    /// builder method replaces that default, which the popup tolerates by checking for null before
    /// each call.
    /// </summary>
    public System.Action OnYesPress = delegate { };
    public System.Action OnNoPress = delegate { };
    public System.Action OnOkayPress = delegate { };
    public System.Action OnClosePress = delegate { };
    /// <summary>
    /// When true and there are several pages, the popup hides its action buttons until the last
    /// page is shown.
    /// </summary>
    public bool onlyInteractableOnLastPageReached = false;
    public System.Action<int> OnPageChange = delegate { };

    public GenericMessageData Okay(System.Action OnOkayPress = null) {
        this.OnOkayPress = OnOkayPress;
        okayButton = true;
        return this;
    }

    /// <summary>
    /// Shop stores into OnOkayPress, so the popup's shop and okay buttons run the same callback. If
    /// both Okay and Shop are called, only the later callback is kept.
    /// </summary>
    public GenericMessageData Shop(System.Action OnOkayPress) {
        this.OnOkayPress = OnOkayPress;
        shopButton = true;
        return this;
    }

    /// <summary>
    /// params lets callers pass pages as separate arguments; Message("A", "B") gives two pages.
    /// </summary>
    public GenericMessageData Message(params string[] message) {
        this.message = message;
        return this;
    }

    public GenericMessageData OnPageChangeListener(System.Action<int> OnPageChange) {
        this.OnPageChange = OnPageChange;
        return this;
    }

    public GenericMessageData OnlyInteractableIfLastPage(bool onlyInteractableOnLastPageReached) {
        this.onlyInteractableOnLastPageReached = onlyInteractableOnLastPageReached;
        return this;
    }

    public GenericMessageData Yes(System.Action OnYesPress) {
        this.OnYesPress = OnYesPress;
        yesButton = true;
        return this;
    }

    public GenericMessageData No(System.Action OnNoPress) {
        this.OnNoPress = OnNoPress;
        noButton = true;
        return this;
    }

    public GenericMessageData Icon(Sprite icon) {
        this.icon = icon;
        overrideImage = false;
        return this;
    }

    public GenericMessageData OverrideImage(GameObject imageOverrider) {
        this.imageOverrider = imageOverrider;
        overrideImage = true;
        return this;
    }

    public GenericMessageData Header(string header) {
        this.header = header;
        return this;
    }

    public GenericMessageData Closeable(System.Action OnClosePress = null) {
        this.OnClosePress = OnClosePress;
        this.closeable = true;
        return this;
    }

    /// <summary>
    /// Creates a fresh dictionary on each call, holding this instance as its only entry, in the
    /// shape the popup's OnOpened expects.
    /// </summary>
    public Dictionary<object, object> ToDictionary() {
        Dictionary<object, object> dict = new Dictionary<object, object>();
        dict[GenericMessagePopup.DATA] = this;

        return dict;
    }

    /// <summary>
    /// The same callback serves both the okay button and the close button, so either way of
    /// dismissing runs OnOkay.
    /// </summary>
    public static Dictionary<object, object> SimpleOkay(string header, string message, System.Action OnOkay = null) {
        return GenericMessageData.New()
            .Okay(OnOkay)
            .Message(message)
            .Header(header)
            .Closeable(OnOkay)
            .ToDictionary();
    }

    /// <summary>
    /// The close button is enabled only when mayBeDecidedLater is true; otherwise the user must
    /// pick yes or no.
    /// </summary>
    public static Dictionary<object, object> SimpleQuestion(string header, string message, System.Action onYes, System.Action onNo, bool mayBeDecidedLater, System.Action OnClose = null) {
        GenericMessageData data = GenericMessageData.New()
            .Message(message)
            .Header(header)
            .Yes(onYes)
            .No(onNo);

        if (mayBeDecidedLater) {
            data = data.Closeable(OnClose);
        }

        return data.ToDictionary();
    }

    /// <summary>
    /// Header and message come from localized text lookups and are upper-cased. The close button
    /// gets a null callback here.
    /// </summary>
    public static Dictionary<object, object> NotEnughCoin(System.Action OnOkay = null) {
        return GenericMessageData.New()
            .Header(LanguageManager.Instance.GetTextValue("Popup.Generic.NotEnoughMoney").ToUpper())
            .Message(LanguageManager.Instance.GetTextValue("Popup.Generic.NotEnoughMoney.CoinDescription").ToUpper())
            .Okay(OnOkay)
            .Closeable()
            .ToDictionary();
    }

    public static Dictionary<object, object> NotEnughDiamond(System.Action OnOkay = null, System.Action OnClose = null) {
        return GenericMessageData.New()
            .Header(LanguageManager.Instance.GetTextValue("Popup.Generic.NotEnoughMoney").ToUpper())
            .Message(LanguageManager.Instance.GetTextValue("Popup.Generic.NotEnoughMoney.DiamondDescription").ToUpper())
            .Okay(OnOkay)
            .Closeable(OnClose)
            .ToDictionary();
    }

    /// <summary>
    /// No returns to the main menu and Yes restarts the game. No close button is enabled, so the
    /// user must choose one of the two.
    /// </summary>
    public static Dictionary<object, object> FailedTutorialSection(string message) {
        return GenericMessageData.New()
            .Header(LanguageManager.Instance.GetTextValue("Popup.Generic.YouHaveFailed").ToUpper())
            .Message(message)
            .No(()=> {
                GameController.Instance.ReturnToMainMenu();
            })
            .Yes(() => {
                GameController.Instance.RestartGame(true);
            })
            .ToDictionary();
    }

    /// <summary>
    /// Yes quits the application. No is given a null callback, so it only dismisses the popup.
    /// </summary>
    public static Dictionary<object, object> SureToQuit() {
        Debuger.Log(LOGID.Old, "点击退游戏" + "确认退出");
        return GenericMessageData.New()
            .Header(LanguageManager.Instance.GetTextValue("Popup.Generic.SureToQuit").ToUpper())
            .Message(LanguageManager.Instance.GetTextValue("Popup.Generic.SureToQuitDescription"))
            .Yes(() => {
                Debuger.Log(LOGID.Old, "点击退游戏" + "执行退出");
                Application.Quit();
            })
            .No(null)
            .ToDictionary();
    }

    /// <summary>
    /// Quits immediately, without showing any popup.
    /// </summary>
    public static void SureToQuit_ser() {
        Application.Quit();
    }
}
