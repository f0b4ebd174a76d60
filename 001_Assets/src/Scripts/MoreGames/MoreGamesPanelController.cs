/*
 * Drives a panel that lists game entries read from downloaded JSON and is shown over the running
 * game. Awake hides the panel and subscribes to the data downloader. Show saves and raises the
 * event system's drag threshold, shrinks every camera and reveals the panel. It then either checks
 * the connection and starts the JSON download, or, if data was already read, builds the game boxes
 * and starts their animation. The download success handlers fill the header, build one box per
 * data entry while the panel is open, and start the animation, which allows closing 2 s later.
 * Hide undoes Show's camera and threshold changes, but only once closing is allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FenleMex
{
    public class MoreGamesPanelController : MonoBehaviour
    {
        // public members
        public EventSystem eventSystemPrefab;

        public RawImage headerImage;
        public RectTransform rootPanel;
        public RectTransform loadingAnimation;
        public ScrollRect scrollRect;
        /// <summary>
        /// The template box. It stays hidden and is cloned once per data entry into the same
        /// parent. It keeps its GameBoxAnchor, while each clone has that component removed.
        /// </summary>
        public GameBox sampleGameBox;
        public Text headerText;
        public Text noInternetConnection;
        public MoreGamesDataDownloader dataDownloader;
        /// <summary>
        /// Null or empty means the boxes still need building; both Show and the download handler
        /// test for this.
        /// </summary>
        public List<GameBox> gameBoxList = null;
        /// <summary>
        /// Hooks for other code. Starting with empty lambdas lets them be invoked without null
        /// checks.
        /// </summary>
        public Action showPanelEvent = () => { };
        public Action hidePanelEvent = () => { };
        public Action dataDownloadSuccessEvent = () => { };

        // private members
        private EventSystem eventSystem;
        /// <summary>
        /// Callback handed to the header image download. It starts as an empty lambda, and Awake
        /// adds headerImageDownloaded to it.
        /// </summary>
        private Action<Texture2D> headerImageResults = (Texture2D a) => { };

        /// <summary>
        /// The drag threshold the event system had before Show raised it; Hide restores it.
        /// </summary>
        private int oldPixelDragThreshold;
        /// <summary>
        /// Set on quit so the Instance getter stops creating a panel from Resources while objects
        /// are being torn down.
        /// </summary>
        private static bool applicationQuit;

        // int camera experiment
        List<CameraConfig> cameraList = new List<CameraConfig>();

        // temporary variables
        RectTransform gameBoxRectTransform;

        /// <summary>
        /// True once the downloader has reported a successful JSON read. Show then skips the
        /// connection check and the download.
        /// </summary>
        bool jsonReadSuccess = false;

        // for quit game
        bool activeQuitButton = false;


        /// <summary>
        /// Returns the panel in the scene. If none exists and the application is not quitting, it
        /// creates one from a prefab that persists across scenes.
        /// </summary>
        public static MoreGamesPanelController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<MoreGamesPanelController>();

                    if (instance == null && applicationQuit == false)
                    {
                        // Loaded from a Resources folder by exactly this name.
                        MoreGamesPanelController prefab_ = Resources.Load("More Games Panel", typeof(MoreGamesPanelController)) as MoreGamesPanelController;
                        MoreGamesPanelController panel = Instantiate(prefab_) as MoreGamesPanelController;
                        // Instantiate appends "(Clone)". Splitting at the first '(' keeps the text
                        // before it, so "More Games Panel(Clone)" becomes "More Games Panel".
                        panel.name = panel.name.Split('(')[0];
                        instance = panel;
                        // Kept across scene loads. Its Awake already ran during Instantiate and
                        // set instance, and this line sets the same value again.
                        DontDestroyOnLoad(panel);
                    }
                }

                return instance;
            }

            set
            {
                instance = value;
            }
        }

        static MoreGamesPanelController instance = null;

        void Awake()
        {
            // The newest panel to wake replaces any earlier instance reference.
            instance = this;

            // The panel starts hidden; in this class, only Show reveals it.
            if (rootPanel.gameObject.activeSelf)
                rootPanel.gameObject.SetActive(false);

            // Settings must be loaded before guiType is read below.
            MoreGamesSettings.LoadSettings();

            if (MoreGamesSettings.guiType != GuiType.UnityGUI && MoreGamesSettings.guiType != GuiType.UnityGUI_And_EzGUI)
            {
                eventSystem = Instantiate(eventSystemPrefab);
                // Parented under rootPanel, which is inactive at this point, so this event system
                // is active only while the panel is shown.
                eventSystem.gameObject.transform.SetParent(rootPanel.transform);
            }
            // Multicast delegates run in subscription order. JsonReadSuccess therefore runs before
            // the lambda below and may already have built the boxes.
            dataDownloader.jsonReadSuccess += new Action(JsonReadSuccess);
            dataDownloader.jsonReadSuccess += () => {
                dataDownloadSuccessEvent();

                if (rootPanel.gameObject.activeSelf)
                {
                    if (gameBoxList == null || gameBoxList.Count < 1)
                        CreateAllGameBoxData();

                    // start GUIEffects animations
                    float waitTime = 0.65f;

                    // Example: data with 5 entries arrives while the panel is open.
                    // JsonReadSuccess builds 5 boxes, the count is 5, and the animation starts at
                    // once. The 0.65 s wait remains only when the list is still empty after
                    // building.
                    if (gameBoxList != null && gameBoxList.Count > 0)
                        waitTime = 0;   // eğer girdi daha önceden oluşturulduysa zaman gereksinimi yok

                    StartCoroutine(StartGUIAnimations(waitTime));
                }
            };

            // setup header image download
            headerImageResults += new Action<Texture2D>(headerImageDownloaded);
        }

        void Start()
        {
            // In debug mode the panel opens 2 s after start and, through Hide, again 2 s after
            // each close.
            if (MoreGamesSettings.debugMode)
                StartCoroutine(DebugStart());
        }

        void OnApplicationQuit()
        {
            // stop creating panel instance when quitting application
            applicationQuit = true;
        }

        IEnumerator DebugStart()
        {
            yield return new WaitForSeconds(2f);
            Show();
        }




        private void JsonReadSuccess()
        {
            // Marks the data as ready for isSuccessDataDownloaded, so later Show calls skip the
            // download.
            jsonReadSuccess = true;

            // [JSON] Download header image
            if (dataDownloader.headerImageData == null)
                dataDownloader.DownloadImageAsTexture(dataDownloader.headerImageLink, headerImageResults);
            else
            {
                // Embedded base64 data is used first. If it is absent, or decoding returns null,
                // the image is fetched from headerImageLink, and the result arrives later through
                // headerImageResults.
                Texture2D texture = dataDownloader.ConvertBase64ToTexture(dataDownloader.headerImageData, headerImage.GetComponent<RectTransform>());

                if (texture != null)
                {
                    headerImageDownloaded(texture);
                }
                else
                {
                    dataDownloader.DownloadImageAsTexture(dataDownloader.headerImageLink, headerImageResults);

                }
            }
            // The header text stays visible as a fallback until a non-null header texture arrives
            // and hides it.
            headerText.text = dataDownloader.headerText;

            // [JSON] Stop loading animation. Data is ready.
            loadingAnimation.gameObject.SetActive(false);

            // Boxes are built here only while the panel is open; otherwise the next Show builds
            // them.
            if (rootPanel.gameObject.activeSelf)
            {
                if (gameBoxList == null || gameBoxList.Count < 1)
                    CreateAllGameBoxData();
            }
        }

        private void headerImageDownloaded(Texture2D texture)
        {
            if (texture != null)
            {
                // resize header image and aspect ratio fitter 
                AspectRatioFitter aspect = headerImage.GetComponent<AspectRatioFitter>();

                if (aspect != null)
                    aspect.aspectRatio = (float)texture.width / texture.height;

                headerImage.texture = texture;
                headerText.gameObject.SetActive(false);
            }
        }

        private void CreateAllGameBoxData()
        {
            // Each call starts a new list; callers run this only when the list is null or empty.
            gameBoxList = new List<GameBox>();
            sampleGameBox.gameObject.SetActive(false);

            for (int i = 0; i < dataDownloader.gameBoxDataList.Count; i++)
                CreateGameBox(i);

            // Box textures are requested starting from index 0, after every box exists.
            dataDownloader.DowloadGameBoxTexture(0);
        }

        private void CreateGameBox(int id)
        {
            GameBox gameBox = Instantiate(sampleGameBox);

            gameBoxRectTransform = gameBox.gameObject.GetComponent<RectTransform>();

            GameBoxAnchor boxAnchor = gameBox.gameObject.GetComponent<GameBoxAnchor>();
            if (boxAnchor != null)
            {
                Destroy(boxAnchor);
            }

            // SetParent keeps world position and scale by default, which can change the clone's
            // local scale, so the next line resets it to 1.
            gameBoxRectTransform.SetParent(sampleGameBox.gameObject.transform.parent);

            // fix scale size
            gameBoxRectTransform.transform.localScale = Vector3.one;

            // Box i shows the entry at gameBoxDataList[i].
            gameBox.Initialize(dataDownloader.gameBoxDataList[id]);
            gameBox.gameObject.name = "Game Box " + id;
            gameBox.gameObject.SetActive(true);
            gameBoxList.Add(gameBox);
        }

        void AllGameCameraSetActive(bool active)
        {
            // store old camera atts
            if (!active)
            {
                // Each hide takes a fresh snapshot of all active cameras, so cameras loaded since
                // the last time are included.
                cameraList.Clear();
                Camera[] cameras = FindObjectsOfType<Camera>();
                foreach (Camera c in cameras)
                {
                    cameraList.Add(new CameraConfig(c));
                }
            }

            // change camera atts
            for (int i = 0; i < cameraList.Count; i++)
            {
                if (!active)
                {
                    cameraList[i].rect = cameraList[i].camera.rect;
                }
                // The rect is a normalized viewport. 0.0025 of a 1920x1080 screen is about 5x3
                // pixels, so the cameras keep running but draw almost nothing behind the panel.
                // Showing the cameras again restores each saved rect.
                cameraList[i].camera.rect = (active) ? cameraList[i].rect : new Rect(0, 0, 0.0025f, 0.0025f);
            }
        }

        IEnumerator ActiveQuitButton()
        {
            yield return new WaitForSeconds(2f);
            // Hide ignores every call until this becomes true.
            activeQuitButton = true;
        }

        IEnumerator StartGUIAnimations(float time)
        {
            yield return new WaitForSeconds(time);

            foreach (GameBox gameBox in gameBoxList)
            {
                GUIEffects effects = gameBox.gameObject.GetComponent<GUIEffects>();

                if (effects)
                    Destroy(effects);

                // Each opening replaces any earlier GUIEffects with a new one, so the entry
                // animation plays again.
                effects = gameBox.gameObject.AddComponent<GUIEffects>();
                effects.isRandom = true;
            }

            // Closing becomes possible 2 s after the animation starts; with the 0.65 s wait, that
            // is 2.65 s after this coroutine began.
            StartCoroutine(ActiveQuitButton());
        }

        public void StartDataDownload()
        {
            dataDownloader.DownloadJSONData();
        }

        public bool IsShowPanel()
        {
            // Unlike the activeSelf checks elsewhere, activeInHierarchy also reports false when a
            // parent of rootPanel is inactive.
            return rootPanel.gameObject.activeInHierarchy;
        }

        public void Show()
        {
            if (eventSystem == null)
            {
                // If the settings skipped creating an event system, the scene's own event system
                // is used, if there is one.
                eventSystem = FindObjectOfType<EventSystem>();
            }

            // The current threshold is saved first so Hide can put it back. With a threshold of
            // 20, a pointer that moves less than 20 pixels still counts as a click, not a scroll
            // drag.
            if (eventSystem != null)
            {
                //store old event system config
                oldPixelDragThreshold = eventSystem.pixelDragThreshold;

                // fix click did not work correctly
                eventSystem.pixelDragThreshold = 20;
            }
            // Closing is blocked again until the animation or an offline result allows it.
            activeQuitButton = false;
            // 1 is the top of the vertical scroll range.
            scrollRect.verticalNormalizedPosition = 1f;

            showPanelEvent();
            // Cameras are shrunk after the showPanelEvent handlers run and before the panel
            // appears.
            AllGameCameraSetActive(false);

            rootPanel.gameObject.SetActive(true);
            sampleGameBox.gameObject.SetActive(false);

            // check internet connection and start download if connected..

            if (!isSuccessDataDownloaded())
            {
                // When connected, the offline message hides, the spinner shows and the download
                // starts; the success handler later builds the boxes. When offline, closing is
                // allowed at once and the message shows; the next Show checks again.
                InternetChecker.Instance.IsConnected((bool connected) => {
                    if (connected)
                    {
                        noInternetConnection.gameObject.SetActive(false);
                        loadingAnimation.gameObject.SetActive(true);

                        StartDataDownload();
                    }
                    else
                    {
                        activeQuitButton = true;
                        loadingAnimation.gameObject.SetActive(false);
                        noInternetConnection.gameObject.SetActive(true);
                    }
                });
            }
            else
            {
                // Data was already read: build boxes if needed and animate, without checking the
                // connection.
                loadingAnimation.gameObject.SetActive(false);
                if (gameBoxList == null || gameBoxList.Count < 1)
                    CreateAllGameBoxData();

                // start GUIEffects animations
                float waitTime = 0.65f;

                if (gameBoxList != null && gameBoxList.Count > 0)
                    waitTime = 0;   // eğer girdi daha önceden oluşturulduysa zaman gereksinimi yok

                StartCoroutine(StartGUIAnimations(waitTime));
            }
        }

        public void Hide()
        {

            // Until activeQuitButton is set, both this method and the Escape key do nothing.
            if (!activeQuitButton)
                return;

            //switch back old event system config
            if (eventSystem != null)
                eventSystem.pixelDragThreshold = oldPixelDragThreshold;

            rootPanel.gameObject.SetActive(false);
            hidePanelEvent();
            // Cameras get back the rects saved when the panel opened.
            AllGameCameraSetActive(true);

            if (MoreGamesSettings.debugMode)
                StartCoroutine(DebugStart());
        }

        public void OpenUrl(int id)
        {
            // Only id 1 opens a link; any other id is ignored.
            if (id == 1)
            {
                //link to my website 
                Application.OpenURL("http://moregames.example/");
            }
            else return;
        }

        public bool isSuccessDataDownloaded()
        {
            return jsonReadSuccess;
        }

        // back key press
        private void Update()
        {
            // Escape, which Unity also reports for the Android back button, closes the open panel,
            // still subject to Hide's quit delay.
            if (Input.GetKeyDown(KeyCode.Escape) && rootPanel.gameObject.activeSelf)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Pairs a camera with the viewport rect saved before shrinking it. The rect is filled in by
    /// AllGameCameraSetActive, not by the constructor.
    /// </summary>
    public class CameraConfig
    {
        public Camera camera;
        public Rect rect;

        public CameraConfig(Camera camera)
        {
            this.camera = camera;
        }
    }
}
