/*
 * Singleton overlay that slides a container of panel views in from a screen edge and swaps the
 * views inside it. Init loads the prefab once and keeps it across scene loads. Open, Close and
 * Toggle flip the open flag, which shows the grayout and raises onVisibilityChanged, and
 * FixedUpdate eases the container toward the matching position each step. ShowView loads a view
 * prefab by type name, diverting to an error view when version, extension or connection checks
 * fail, then tweens the old view out and the new one in. It also hosts the loader, queued alerts,
 * one clickable advert and the menu buttons.
 */
using UnityEngine;
using ZenroRa;

[RequireComponent(typeof(CameraInputHandler))]
public class DallenexOverlay : MonoBehaviour {

    public const string TRACKING_LOGIN = "dallenex_login";
    public const string TRACKING_REGISTER = "dallenex_register";
    public const string TRACKING_FACEBOOKCONNECT = "dallenex_facebookconnect";
    public const string TRACKING_VIEW_PANEL = "dallenex_viewpanel";
    /// <summary>
    /// Reference pixel size that screen dimensions are divided by in Rescale; a 1280x720 screen
    /// gives ratios 2.0 and 1.125.
    /// </summary>
    private const float ORIGINAL_SIZE = 640;
    private const string LAYER_NAME = "Dallenex";
    private const string SCROLL_LAYER_NAME = "Dallenex_Scroll";

    private enum Orientation { LANDSCAPE, PORTRAIT }

    public delegate void OnVisibilityChanged(bool isOpen);
    public static event OnVisibilityChanged onVisibilityChanged;

    private ZenroRa.DallenexClientAPI client;

    /// <summary>
    /// Set only by Init; the static members dereference instance directly, so Init must run before
    /// Open, Close, ShowAlert or AddButton.
    /// </summary>
    private static DallenexOverlay _instance = null;
    public static DallenexOverlay instance {
        get {
            return _instance;
        }
    }

    private DallenexAlertHandler alertHandler = new DallenexAlertHandler();
    private DallenexAdvertHandler advertHandler = new DallenexAdvertHandler();

    /// <summary>
    /// Later calls keep the first instance and ignore the extension passed in.
    /// </summary>
    public static void Init(DallenexExtension extension) {
        if (_instance == null) {
            _instance = (Instantiate(Resources.Load("DallenexOverlay")) as GameObject).GetComponent<DallenexOverlay>();
            DontDestroyOnLoad(_instance.gameObject);
            _instance.extension = extension;
        }
    }

    private bool _isOpen;
    /// <summary>
    /// Every assignment toggles the grayout and fires the event, even when the value is unchanged,
    /// which is why Open and Close return early when no change is needed.
    /// </summary>
    private bool isOpen {
        get { return _isOpen; }
        set {
            _isOpen = value;
            grayout.SetActive(_isOpen);
            if (onVisibilityChanged != null) {
                onVisibilityChanged(isOpen);
            }
        }
    }

    private IDallenexOverlayView currentView;

    public GameObject container;
    public GameObject backgroundContainer;
    public GameObject grayout;
    public DallenexOverlayLoader loader;

    public InputElement closeButton;
    public DallenexMenu menu;
    public GameObject menuButtonPrefab;
    /// <summary>
    /// Used both as the type name and as the Resources path by ShowDefaultView.
    /// </summary>
    public string defaultPanel = typeof(DallenexOverlayChallengeView).ToString();
    private float squareSize;

    private InputElement currentAdvert;
    private Advert currentAdvertData;
    public DallenexExtension extension;

    /// <summary>
    /// The grayout starts hidden before anything opens, and Rescale runs last because it needs the
    /// container and places it at the closed position.
    /// </summary>
    void Awake () {
        grayout.SetActive(false);

        client = DallenexClientAPI.instance;
        menu = new DallenexMenu(client, this);
        // Restricts this camera to the two overlay layers, and depth-only clearing lets it draw
        // over whatever cameras rendered earlier; layers 8 and 9 would give mask 0x300.
        camera.cullingMask = (1 << LayerMask.NameToLayer(LAYER_NAME)) | (1 << LayerMask.NameToLayer(SCROLL_LAYER_NAME));
        camera.clearFlags = CameraClearFlags.Depth;
        HideLoader();
        
        Rescale();
        
    }

	// Use this for initialization
	void Start () {
        // Moves children that already exist at start onto the overlay layer.
        UpdateLayers();
        FacebookWrapper.Init();
	}

    void OnEnable() {
        DallenexClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
        closeButton.inputAction += HandleCloseButtonInputAction;

        advertHandler.OnAdvertLoaded += HandleAdvertLoaded;

        FacebookWrapper.OnUserDataUpdated += HandleFacebookLogin;

        // Rebinds the click handler when the overlay is re-enabled while an advert is still shown,
        // mirroring OnDisable.
        if (currentAdvert != null)
            currentAdvert.inputAction += HandleAdvertClicked;

        menu.Enable();
    }

    void OnDisable() {
        DallenexClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;
        closeButton.inputAction -= HandleCloseButtonInputAction;

        advertHandler.OnAdvertLoaded -= HandleAdvertLoaded;

        FacebookWrapper.OnUserDataUpdated -= HandleFacebookLogin;

        if (currentAdvert != null)
            currentAdvert.inputAction -= HandleAdvertClicked;

        menu.Disable();
    }

    /// <summary>
    /// The loader blocks input until the sync request calls back, and it is hidden whatever the
    /// result state.
    /// </summary>
    private void HandleFacebookLogin() {
        ShowLoader("Connecting to Facebook..");
        client.HandleRequest<FacebookSyncRequest, FacebookSyncRequestResult>(
            new FacebookSyncRequest(FacebookWrapper.facebookID, FacebookWrapper.facebookToken, FacebookWrapper.facebookEmail, FacebookWrapper.facebookName),
            delegate(FacebookSyncRequest request, FacebookSyncRequestResult result, RequestState state) { HideLoader(); });
    }

    /// <summary>
    /// The new button is parented beside the background container, and the menu links it to view
    /// type T.
    /// </summary>
    public static void AddButton<T>(GeekSpriteReference icon, ZenroRa.DallenexMenu.ButtonType type) where T : BaseDallenexView {
        GameObject newButton = Instantiate(instance.menuButtonPrefab) as GameObject;
        newButton.transform.parent = instance.backgroundContainer.transform.parent;
        instance.menu.AddButton(newButton.GetComponent<InputElement>(), typeof(T), icon, type);
    }

    /// <summary>
    /// Replaces any advert already shown. The background container is reset to its local origin,
    /// which matters because the portrait closed position subtracts its local position.
    /// </summary>
    private void HandleAdvertLoaded(Advert advert) {
        RemoveCurrentAdvert();

        currentAdvertData = advert;

        backgroundContainer.transform.localPosition = new Vector3(0, 0, 0);

        GameObject obj = advertHandler.GetAdvert(advert);
        obj.transform.parent = backgroundContainer.transform;
        obj.transform.localPosition = new Vector3(1.2f, 0 , -2.2f);
        obj.transform.localRotation = Quaternion.Euler(90, 180, 0);
        obj.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        currentAdvert = obj.AddComponent<InputElement>();
        currentAdvert.inputAction += HandleAdvertClicked;
    }

    /// <summary>
    /// currentAdvertData and currentAdvert are set together in HandleAdvertLoaded, so the data
    /// field alone tells whether there is an advert object to unbind and destroy.
    /// </summary>
    private void RemoveCurrentAdvert() {
        if (currentAdvertData != null) {
            currentAdvertData = null;
            currentAdvert.inputAction -= HandleAdvertClicked;
            Destroy(currentAdvert.gameObject);
            currentAdvert = null;
        }
    }

    /// <summary>
    /// Acts only on release. The advert is removed right after its action runs, so a second click
    /// finds no data and does nothing.
    /// </summary>
    private void HandleAdvertClicked(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.UP && currentAdvertData != null) {
            extension.AdvertClicked(currentAdvertData);
            RemoteActionManager.HandleRemoteAction(currentAdvertData.action);
            RemoveCurrentAdvert();
        }
    }

    /// <summary>
    /// Alerts advance every step. Layers are reapplied while the overlay is open so objects added
    /// at runtime render with the overlay camera.
    /// </summary>
    void FixedUpdate () {
        alertHandler.Update(Time.deltaTime);
        if (isOpen) {
            UpdateLayers();
        }

        Vector3 targetPosition = isOpen ? GetOpenPosition() : GetClosedPosition();

        // Each step closes 10% of the remaining gap and snaps once within 0.0015 units: a gap of 1
        // unit shrinks to 0.9, then 0.81, and snaps after 62 steps.
        Vector3 delta = container.transform.position - targetPosition;
        if (delta.magnitude > 0.0015f) {
            container.transform.position -= delta * 0.1f;

            delta = container.transform.position - targetPosition;
            if (delta.magnitude <= 0.0015f)
                container.transform.position = targetPosition;

        }
	}

    /// <summary>
    /// Landscape parks the container past the bottom-right corner, 3 units in front of the camera.
    /// Portrait puts it below bottom centre by 1.5 times squareSize, compensating for the
    /// background container's local offset.
    /// </summary>
    private Vector3 GetClosedPosition() {
        if(currentOrientation == Orientation.LANDSCAPE)
            return camera.ViewportToWorldPoint(new Vector3(1, 0, 3)) + new Vector3(1.2f, 1, 0);
        else {
            Vector3 worldPos = camera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
            worldPos += new Vector3(0, -squareSize * 1.5f, 3);
            worldPos -= backgroundContainer.transform.localPosition;
            return worldPos;
        }
    }

    /// <summary>
    /// Landscape moves in 0.9 units from the right edge, or 1.5 when an advert is shown so there is
    /// room for it; portrait rises squareSize above bottom centre.
    /// </summary>
    private Vector3 GetOpenPosition() {
        if (currentOrientation == Orientation.LANDSCAPE)
            return camera.ViewportToWorldPoint(new Vector3(1, 0, 3)) + new Vector3(currentAdvertData == null ? -0.9f : -1.5f, 1, 0);
        else
            return camera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0)) + new Vector3(0, squareSize, 3);
    }

    private void HandleCloseButtonInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        Close();
    }

    /// <summary>
    /// Logging in or registering jumps to the default panel; the menu layout is refreshed on every
    /// change.
    /// </summary>
    private void HandleLoginStateChange(DallenexClientAPI.LoginChangeState change, ZenroRa.User user) {
        extension.OnLoginStateChanged(change);
        if (change == ZenroRa.DallenexClientAPI.LoginChangeState.LOGGED_IN || change == ZenroRa.DallenexClientAPI.LoginChangeState.REGISTERED) {
            ShowDefaultView();
        }
        menu.UpdatePositions();
    }

    // Update is called once per frame
	void Update () {
        menu.Update();	
	}

    /// <summary>
    /// Only hides the overlay; the current view stays in the container until another view replaces
    /// it.
    /// </summary>
    public static void Close() {
        if (instance.isOpen == false)
            return;
        instance.isOpen = false;
    }

    public static void Toggle() {
        if (instance.isOpen)
            Close();
        else
            Open();
    }

    /// <summary>
    /// Adverts are preloaded on each open. Logged-in users get the default panel and others get the
    /// welcome view.
    /// </summary>
    public static void Open() {
        if (instance.isOpen == true)
            return;
        instance.isOpen = true;
        instance.advertHandler.PreloadNow();
        if (instance.client.isLoggedIn) {
            instance.ShowDefaultView();
        }
        else {
            instance.ShowView<DallenexOverlayWelcomeView>();
        }
    }

    public static bool IsOpen() {
        return instance.isOpen;   
    }

    /// <summary>
    /// Disables the camera input handler and clears pending inputs, so taps made under the loader
    /// do not reach the panel; HideLoader turns input back on.
    /// </summary>
    public void ShowLoader(string text) {
        loader.gameObject.SetActive(true);
        loader.SetLoadingMessage(text.ToUpper());
        GetComponent<CameraInputHandler>().enabled = false;
        GetComponent<CameraInputHandler>().ClearInputs();
    }

    public void HideLoader() {
        loader.gameObject.SetActive(false);
        GetComponent<CameraInputHandler>().enabled = true;
    }

    private Orientation currentOrientation;
    /// <summary>
    /// The larger ratio picks the orientation and the smaller becomes squareSize plus 0.1: 1280x720
    /// gives landscape with squareSize 1.225, and 720x1280 gives portrait with the same value.
    /// </summary>
    public void Rescale() {
        float xRatio = (1.0f * Screen.width) / ORIGINAL_SIZE;
        float yRatio = (1.0f * Screen.height) / ORIGINAL_SIZE;

        Debug.Log(Screen.width + " " + Screen.height);

        currentOrientation = xRatio > yRatio ? Orientation.LANDSCAPE : Orientation.PORTRAIT;

        camera.orthographic = true;
        camera.orthographicSize = 1;

        squareSize = currentOrientation == Orientation.LANDSCAPE ? yRatio : xRatio;
        squareSize += 0.1f;//give some overlap...

        // Snaps the container straight to the closed position; if this runs while the overlay is
        // open, FixedUpdate slides it back in.
        container.transform.position = GetClosedPosition();
    }

    public float screenWidthRatio {
        get {
            return (1.0f * Screen.width) / ORIGINAL_SIZE;
        }
    }

    /// <summary>
    /// Screen-width ratio divided by the camera's pixel width: a 1280-pixel camera gives 2.0 / 1280
    /// = 0.0015625.
    /// </summary>
    public float worldToPixel {
        get {
            return screenWidthRatio / camera.pixelWidth;
        }
    }

    /// <summary>
    /// Includes inactive children, and leaves objects already on the scroll layer as they are so
    /// scrolling content keeps its own layer.
    /// </summary>
    private void UpdateLayers() {
        int layer = LayerMask.NameToLayer(LAYER_NAME), scrollLayer = LayerMask.NameToLayer(SCROLL_LAYER_NAME);
        foreach (Transform child in GetComponentsInChildren<Transform>(true)) {
            if (child.gameObject.layer != scrollLayer) child.gameObject.layer = layer;
        }
    }

    public static CameraInputHandler mainCamera {
        get {
            return instance.GetComponent<CameraInputHandler>();
        }
    }

    public static void ClearAllAlerts() {
        instance.alertHandler.ClearAll();
    }

    public static DallenexAlert ShowAlert(string text) {
        return ShowAlert(text, 2.5f);
    }

    /// <summary>
    /// The alert starts 125 times worldToPixel above the top-right corner (0.195 units at 1280
    /// pixels wide), which is its closed position, and the alert handler moves it to the corner and
    /// back over its lifetime.
    /// </summary>
    public static DallenexAlert ShowAlert(string text, float time) {
        GameObject obj = Instantiate(Resources.Load("DallenexAlert")) as GameObject;
        obj.transform.parent = instance.transform;
        obj.transform.localScale = Vector3.one;
        DallenexAlert objAlert = obj.GetComponent<DallenexAlert>();
        objAlert.SetText(text);
        instance.alertHandler.openPosition = instance.camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
        instance.alertHandler.closedPosition = instance.camera.ViewportToWorldPoint(new Vector3(1, 1, 0)) + new Vector3(0, instance.worldToPixel * 125, 0);
        objAlert.transform.position = instance.alertHandler.closedPosition;
        objAlert.lifeTime = time;

        instance.alertHandler.Enqueue(objAlert);
        instance.UpdateLayers();
        return objAlert;
    }

    public void ShowDefaultView() {
        ShowView<BaseDallenexView>(defaultPanel);
    }

    /// <summary>
    /// Takes an already created view, tweens the old view out first, then parents the new one at a
    /// 0.06 offset and slides it in from 3 units to the right over half a second.
    /// </summary>
    public T ShowView<T>(T view) where T : MonoBehaviour, IDallenexOverlayView {
        CloseCurrentView();
        view.transform.parent = container.transform;
        view.transform.localPosition = new Vector3(0.06f, 0, 0);
        view.transform.localScale = new Vector3(1, 1, 1);
        currentView = view;

        DMoveTween mover = currentView.GetParent().AddComponent<DMoveTween>();
        mover.easing = DTween.Easing.EASEOUTSINE;
        mover.duration = 0.5f;
        mover.moveFromRelative(new Vector3(3, 0, 0));

        currentView.Opened();
        UpdateLayers();
        menu.SetCurrent(view);

        if (_isOpen)
        {
            RawplotItem rawItem = new RawplotItem();
            // Tracking happens only while open and only when the game settings define an item for
            // the view-panel key; the view's type name goes into the first parameter.
            if (GameSettingsDefinitionTrackingExtension.GetRawplotItem(GameSettings.instance.definition, ref rawItem, TRACKING_VIEW_PANEL))
            {
                rawItem.stringParamOne = currentView.GetType().Name;
                Rawplot.Track(rawItem);
            }
        }

        return view;
    }

    //check if the next view is an error view
    //if so abort
    public bool CheckErrorView() {      
        //check if we're using out dated version
        if (client.serverApiVersion.major > client.clientApiVersion.major) {
            // Checks run in order: major version, then the extension, then connectivity, and the
            // first failure shows the error view and returns true. Only majors are compared, so
            // server 2.0 against client 1.9 fails while 1.5 against 1.2 passes.
            ShowView<DallenexOverlayErrorView>().SetError(
                "Version out of date.\nPlease download the latest version.");
            return true;
        }
                
        string error;

        //check if an extension specified the feature as being disabled
        if (!extension.IsEnabled(out error)) {
            ShowView<DallenexOverlayErrorView>().SetError(error);
            return true;
        }
        //device has no connection to the server
        if (!client.isOnline) {
            ShowView<DallenexOverlayErrorView>().SetError("No Connection");
            return true;
        }

        return false;
    }

    //creates and shows view from provided name
    //if error return null
    public T ShowView<T>(string name) where T : MonoBehaviour, IDallenexOverlayView {
        // The checks are skipped only when both T and the name are the error view, which stops
        // CheckErrorView from re-entering itself when it shows that view.
        if (typeof(T) != typeof(DallenexOverlayErrorView) || name != typeof(DallenexOverlayErrorView).ToString()) {
            //we are not error, check if error
            if (CheckErrorView()) {
                // Callers receive null when a check diverted to the error view.
                return null;
            }
        }
        return ShowView<T>(((Instantiate(Resources.Load(name)) as GameObject).GetComponent<BaseDallenexView>() as T));
    }

    public T ShowView<T>() where T : MonoBehaviour, IDallenexOverlayView {
        return ShowView<T>(false);
    }
    
    /// <summary>
    /// Without forceReload, an existing view of the same type is reused only while online; offline
    /// it is rebuilt so the checks run again and can show the error view.
    /// </summary>
    public T ShowView<T>(bool forceReload) where T : MonoBehaviour, IDallenexOverlayView {
        if (!forceReload) {
            
            if (currentView != null && currentView.GetType() == typeof(T)) {
                //recreate view if offline
                if (client.isOnline)
                    return currentView as T;
            }
        }

        return ShowView<T>(typeof(T).ToString());
    }

    /// <summary>
    /// The view is tweened 3 units right and destroyed through Closed when the tween completes.
    /// passView captures it because currentView is cleared immediately, letting a new view open
    /// during the tween.
    /// </summary>
    private void CloseCurrentView() {
        if (currentView == null)
            return;

        DMoveTween mover = currentView.GetParent().AddComponent<DMoveTween>();
        mover.easing = DTween.Easing.LINEAR;
        mover.moveToRelative(new Vector3(3, 0, 0));
        mover.duration = 0.5f;
        IDallenexOverlayView passView = currentView;
        mover.onComplete += delegate() { passView.Closed(); };    

        currentView = null;
    }
}
