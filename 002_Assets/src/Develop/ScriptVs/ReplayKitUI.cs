/*
 * Drives a floating live-broadcast control on top of the XPlugin ReplayKit API. Clicking the main
 * button while not live asks the plugin to pick a broadcast service; the selection callback shows
 * the loading view and sets mDecteting. Update then starts the broadcast once and polls
 * IsBroadcasting each frame until it reports live. While live, the main button fans four control
 * buttons out or collapses them, and the first touch steers the camera position. The main button
 * can also be dragged within the canvas and snaps to the nearer side edge on release.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.GameMain;
using Client.UI;

public class ReplayKitUI : MonoBehaviour
{
    public Button mainCtrlButton;
    public Button pauseButton;
    public Button stopButton;
    public Button voiceButton;
    public Button vedioButton;
    public Text stateText;

    public GameObject redPoint;
    public GameObject main;
    public GameObject loading;

    public GameObject voiceDisable;
    public GameObject vedioDisable;

    private Transform pause;
    private Transform stop;
    private Transform voice;
    private Transform vedio;
    private RectTransform mainRect;
    private CanvasScaler viewSet;
    private RectTransform viewRect;

    private bool mDecteting = false;
    private bool mStreamingTrue = false;
    private bool mBroadcastingTrue = false;
    private bool mButtonsTogether = true;
    private bool mCameraOn = false;
    private bool mVoiceOn = false;

    /// <summary>
    /// Set in Awake, so it is null until a component has awakened, and afterwards it refers to the
    /// last instance that did.
    /// </summary>
    private static ReplayKitUI instance;

    public static ReplayKitUI Instance
    {
        get
        {
            return instance;
        }
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    private void Awake()
    {
        instance = this;

        // Without ReplayKit support, no references are cached, no handlers are wired and the
        // object is not deactivated.
        if(!XPlugin.XPluginAPI.instance.IsReplayKitAvailable())
        {
            return;
        }

        pause = pauseButton.GetComponent<Transform>();
        stop = stopButton.GetComponent<Transform>();
        voice = voiceButton.GetComponent<Transform>();
        vedio = vedioButton.GetComponent<Transform>();
        mainRect = main.GetComponent<RectTransform>();
        // The parent must carry a CanvasScaler; its reference resolution sets the units used for
        // dragging, clamping and fan-out.
        viewSet = transform.parent.GetComponent<CanvasScaler>();
        viewRect = viewSet.GetComponent<RectTransform>();

        mainCtrlButton.onClick.AddListener(() =>
        {
            // Both flags are true only after Update has seen the broadcast go live, so this branch
            // toggles the button fan instead of starting again.
            if (mStreamingTrue && mBroadcastingTrue)
            {
                ButtonsAnimation(!mButtonsTogether);
            }
            else
            {
                XPlugin.XPluginAPI.instance.SelectBroadcastService();

                XPlugin.XPluginAPI.instance.RegisterServiceSelectedCallBack(() => 
                {
                    main.SetActive(false);
                    loading.SetActive(true);
                    mDecteting = true;
                });

                XPlugin.XPluginAPI.instance.RegisterServiceSelectedFailedCallBack(() => 
                {
                    ReplaykitInitFailed();
                });

                XPlugin.XPluginAPI.instance.RegisterInitFailedCallback(() => 
                {
                    ReplaykitInitFailed();
                });
            }
        });

        pauseButton.onClick.AddListener(() => 
        {
            XPlugin.XPluginAPI.instance.PauseResumeBroadcast();
            redPoint.SetActive(false);
        });

        stopButton.onClick.AddListener(() => 
        {
            StopBroadCast();
        });

        voiceButton.onClick.AddListener(() => 
        {
            // The plugin receives the new value before the flag flips. The disable overlay is
            // shown whenever the mic is off; the camera button below works the same way.
            XPlugin.XPluginAPI.instance.SetMicEnable(!mVoiceOn);
            mVoiceOn = !mVoiceOn;
            voiceDisable.SetActive(!mVoiceOn);
        });

        vedioButton.onClick.AddListener(() => 
        {
            XPlugin.XPluginAPI.instance.SetCamEnable(!mCameraOn);
            mCameraOn = !mCameraOn;
            vedioDisable.SetActive(!mCameraOn);
        });

        EventTriggerListener.Get(mainCtrlButton.gameObject).onBeginDrag += OnMainCtrlBeginDrag;
        EventTriggerListener.Get(mainCtrlButton.gameObject).onDrag += OnMainCtrlDrag;
        EventTriggerListener.Get(mainCtrlButton.gameObject).onEndDrag += OnMainCtrlEndDrag;

        // The object stays hidden until Show(true) is called.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the broadcast, turns the mic and camera off in the plugin, restores the GoLive label
    /// and collapses the buttons.
    /// </summary>
    private void StopBroadCast()
    {
        XPlugin.XPluginAPI.instance.StopBroadcast();
        XPlugin.XPluginAPI.instance.SetMicEnable(false);
        XPlugin.XPluginAPI.instance.SetCamEnable(false);
        stateText.text = GameManager.singleton.GetUniformString("GoLive");
        mStreamingTrue = false;
        mBroadcastingTrue = false;
        ButtonsAnimation(true);
        redPoint.SetActive(false);
    }

    private void ReplaykitInitFailed()
    {
        XPlugin.XPluginAPI.instance.StopBroadcast();
        mDecteting = false;
        mStreamingTrue = false;
        mBroadcastingTrue = false;
        main.SetActive(true);
        loading.SetActive(false);
        NotifyController.Instance.NotifyTip("ReplayKit Failed!");
    }

    private void Update()
    {
        // mStreamingTrue guards StartBroadcast, so it is requested only once per detection pass,
        // while IsBroadcasting is polled every frame until it returns true.
        if(mDecteting)
        {
            if(!mStreamingTrue)
            {
                XPlugin.XPluginAPI.instance.StartBroadcast();
                mStreamingTrue = true;
            }

            mBroadcastingTrue = XPlugin.XPluginAPI.instance.IsBroadcasting();
            if(mStreamingTrue && mBroadcastingTrue)
            {
                main.SetActive(true);
                loading.SetActive(false);
                mDecteting = false;
                stateText.text = GameManager.singleton.GetUniformString("Live");
                redPoint.SetActive(true);
            }
        }

        if(XPlugin.XPluginAPI.instance.IsBroadcastEnable())
        {
            if(mStreamingTrue && mBroadcastingTrue)
            {
                if(Input.touchCount > 0)
                {
                    XPlugin.XPluginAPI.instance.SetCamPosition(Input.GetTouch(0).rawPosition);
                }
            }
        }
    }

    private void ButtonsAnimation(bool wantTogether)
    {
        // Collapse: the four buttons slide to the main button's world y over 0.5 s, and a timer of
        // the same length then hides them and sets mButtonsTogether.
        if(wantTogether)
        {
            float y = mainRect.transform.position.y;
            pause.DOMoveY(y, 0.5f);
            stop.DOMoveY(y, 0.5f);
            voice.DOMoveY(y, 0.5f);
            vedio.DOMoveY(y, 0.5f);

            TimerManager.Instance.AddDelayTimer("ReplayKit_Buttons_In", 0.5f, () =>
            {
                pause.gameObject.SetActive(false);
                stop.gameObject.SetActive(false);
                voice.gameObject.SetActive(false);
                vedio.gameObject.SetActive(false);
                mButtonsTogether = true;
            });
        }
        else
        {
            pause.gameObject.SetActive(true);
            stop.gameObject.SetActive(true);
            voice.gameObject.SetActive(true);
            vedio.gameObject.SetActive(true);

            float y = mainRect.position.y;
            // Fans upward when the main button sits low. For example, Height 1920 and sizeDelta.x
            // 100 give a bottom limit of -910, so the buttons go up below a local y of -640 and
            // down above it.
            bool up = mainRect.localPosition.y < (-Height() + mainRect.sizeDelta.x) / 2 + 270;
            // The 60, 120, 180 and 240 offsets are world units, because DOMoveY moves the world
            // position.
            pause.DOMoveY(y + (up ? 1 : -1) * 60, 0.5f);
            stop.DOMoveY(y + (up ? 1 : -1) * 120, 0.5f);
            voice.DOMoveY(y + (up ? 1 : -1) * 180, 0.5f);
            vedio.DOMoveY(y + (up ? 1 : -1) * 240, 0.5f);

            TimerManager.Instance.AddDelayTimer("ReplayKit_Buttons_Out", 0.5f, () =>
            {
                mButtonsTogether = false;
            });
        }
    }

    private void OnMainCtrlBeginDrag(GameObject go, PointerEventData eventData)
    {
        // Disabling the button during a drag keeps the release from counting as a click; the snap
        // tween re-enables it when it completes.
        mainCtrlButton.interactable = false;
    }

    private void OnMainCtrlDrag(GameObject go, PointerEventData eventData)
    {
        // Converts screen-pixel deltas into reference units. A 1080-wide reference on a 2160-pixel
        // screen gives 0.5, so a 10-pixel drag moves 5 units.
        float multiple = viewSet.referenceResolution.x / Screen.width;
        Vector2 offset = eventData.delta * multiple;

        float x = mainRect.anchoredPosition.x + offset.x;
        // x stays half a button width inside the reference width. y stays within half the canvas
        // height minus half the button width; sizeDelta.x is used for both axes.
        if(x < mainRect.sizeDelta.x / 2)
        {
            x = mainRect.sizeDelta.x / 2;
        }
        if(x > viewSet.referenceResolution.x - mainRect.sizeDelta.x / 2)
        {
            x = viewSet.referenceResolution.x - mainRect.sizeDelta.x / 2;
        }

        float y = mainRect.anchoredPosition.y + offset.y;
        if(y < (-Height() + mainRect.sizeDelta.x) / 2)
        {
            y = (-Height() + mainRect.sizeDelta.x) / 2;
        }
        if(y >(Height() - mainRect.sizeDelta.x) / 2)
        {
            y = (Height() - mainRect.sizeDelta.x) / 2;
        }

        mainRect.anchoredPosition = new Vector2(x, y);
    }

    private void OnMainCtrlEndDrag(GameObject go, PointerEventData eventData)
    {
        float x = 0;
        // Snaps to the left or right edge depending on which half of the reference width the
        // button is in. The target is multiplied by the canvas localScale.x to convert it into a
        // world position.
        if(mainRect.anchoredPosition.x <= viewSet.referenceResolution.x / 2)
        {
            x = (-viewSet.referenceResolution.x + mainRect.sizeDelta.x) / 2;
        }
        else
        {
            x = (viewSet.referenceResolution.x - mainRect.sizeDelta.x) / 2;
        }

        // SetUpdate(true) lets the tween run regardless of Time.timeScale.
        var tween = mainRect.DOMoveX(x * viewRect.localScale.x, 0.2f).SetUpdate(true).SetEase(Ease.Unset);
        tween.onComplete += () =>
        {
            mainCtrlButton.interactable = true;
        };
    }

    /// <summary>
    /// Canvas height in reference units when the width matches referenceResolution.x; for example,
    /// 1080 * 1920 / 1080 = 1920 on a portrait 1080x1920 screen.
    /// </summary>
    private float Height()
    {
        return viewSet.referenceResolution.x * Screen.height / Screen.width;
    }
}
