/*
 * Builds the UI Toolkit menu bar. OnEnable queries buttons by name and records each click delegate
 * so OnDisable can remove it, while Start reads the auth token and book and chapter ids. Audio
 * controls are wired one frame later in a coroutine, once AudioManager.Instance is looked up. That
 * coroutine keeps the master and BGM mute flags here and mirrors them onto the buttons through
 * UpdateUI. It then starts an endless scale pulse on the msl button.
 */
using System.Collections;
using System.Collections.Generic;
using Script.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UIElements;

public class MenuBarController : MonoBehaviour
{
    #region References
    public UIDocument _uiDocument;

    private VisualElement root;

    [SerializeField] private VideoManager videoManager;


    [SerializeField] private string physicMenuScene;
    #endregion

    #region UI Manager Elements
    [Header("Menu BUttons Section")]
    private Button menuButton;
    private Button cneButton;
    private Button mcqButton;
    private Button mslButton;
    private Button keyButton;

    [Header("Audio Manager Section")]
    private Button bgsoundButton;
    private Button masterSoundBtn;
    private Slider soundSlider;

    [Header("Video Manager Section")]
    private Button bookVideoBtn;
    #endregion

    #region Sprites

    [SerializeField] private Sprite[] mvbSprite;

    [SerializeField] protected Color activeColor;
    [SerializeField] private Color deActiveColor;

    #endregion

    #region Urls

    private const string MSL_url = "https://learning-portal.example/";
    private const string CNE_url = "https://learning-portal.example/contact";
    private const string BASE_URL = "https://learning-portal.example/my-courses/";

    #endregion
    
    #region Private Fields

    private AudioManager audioManager;
     private bool _isMasterMuted;
    private bool _isBGMMuted;
    /// <summary>
    /// Holds the exact delegate added to each button, so OnDisable removes that same instance;
    /// lambdas made in OnEnable could not be unsubscribed otherwise.
    /// </summary>
    private readonly Dictionary<Button, System.Action> buttonCallbacks = new();
    
    private string _authToken;
    private int subjectId;
    private int chapterId;
    /// <summary>
    /// Applied by the audio coroutine as the starting master volume, then overwritten by every
    /// slider change.
    /// </summary>
    private float currentVolume = 0.5f;
    
    
    private Coroutine mslButtonAnimRoutine;

    #endregion

    #region Unity Methods

    private void Start()
    {
        _authToken = UserPreferences.GetAuthToken();
        subjectId = UserPreferences.GetBookId();
        chapterId = UserPreferences.GetChapterId();
        // AudioManager is looked up inside the coroutine after a one-frame wait rather than here.
        StartCoroutine(InitializeAfterFrameForAudio());

        videoManager.OnVideoAvailablilityCheck += VideoManager_OnVideoAvailablilityCheck;

    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first enable, so these queries fill the fields that the
        // audio coroutine later uses.
        root = _uiDocument.rootVisualElement;

        #region Menu Bar

        menuButton = root.Q<Button>("MenuBtn");
        cneButton = root.Q<Button>("cneBtn");
        mslButton = root.Q<Button>("mslBtn");
        mcqButton = root.Q<Button>("mcqBtn");
        keyButton = root.Q<Button>("keybBtn");
        bookVideoBtn = root.Q<Button>("bookVideoBtn");

        AddButtonAction(menuButton, OnMenuSceneClick);
        AddButtonAction(cneButton, () => OpenUrl(CNE_url));
        AddButtonAction(mslButton, () => OpenUrl(MSL_url));
        AddButtonAction(mcqButton, OpenMCQUrl);
        AddButtonAction(keyButton, OpenOSK);
        AddButtonAction(bookVideoBtn, OpenCurrentChapterVideo);

        #endregion

        #region Audio Manager

        bgsoundButton = root.Q<Button>("bgsoundBtn");
        masterSoundBtn = root.Q<Button>("masterSoundBtn");
        soundSlider = root.Q<Slider>("soundSlider");

        #endregion

        // The keyboard button is hidden on every enable, and nothing in this class makes it
        // visible again.
        keyButton.style.visibility = Visibility.Hidden;

    }

    private void OnDisable()
    {
        // Removes exactly the delegates recorded in AddButtonAction, then empties the map so the
        // next OnEnable registers fresh ones.
        foreach (var entry in buttonCallbacks)
            entry.Key.clicked -= entry.Value;

        buttonCallbacks.Clear();
    }

    #endregion

    #region Private Method

    private void AddButtonAction(Button btn, System.Action action)
    {
        // Q returns null when no element has that name, so a missing button is skipped silently.
        if (btn == null || action == null) return;

        // Indexer assignment keeps one delegate per button: the one OnDisable will remove.
        buttonCallbacks[btn] = action;
        btn.clicked += action;
    }

    private void VideoManager_OnVideoAvailablilityCheck(bool isAvailable)
    {
        // Hidden keeps the button's layout space and only stops it from drawing.
        bookVideoBtn.style.visibility = isAvailable ? Visibility.Visible : Visibility.Hidden;
    }

    private void OnMenuSceneClick()
    {
        Screen.orientation = ScreenOrientation.Landscape;
        // Uses MyBack's demo scene name when its scene type is "Demo", and the serialized
        // physicMenuScene otherwise; the orientation is forced to landscape before the load.
        SceneManager.LoadScene(MyBack.sceneTypeMyBack == "Demo"? MyBack.demoSceneMyBack:physicMenuScene);
    }

    private void OpenCurrentChapterVideo()
    {
        videoManager.ToggleVideo();
    }
    
    public void OpenOSK()
    {
        // Starts the Windows on-screen keyboard by its executable name.
        System.Diagnostics.Process.Start("osk.exe");
    }

    private void OpenMCQUrl()
    {
        // With subjectId 12 and chapterId 3, this gives BASE_URL +
        // "12/exams/quick-mcq?chapterId=3", and the token is appended as "&token=…" only when one
        // was read.
        var url = $"{BASE_URL}{subjectId}/exams/quick-mcq?chapterId={chapterId}";

        if (!string.IsNullOrEmpty(url) && _authToken != null)
        {
            Application.OpenURL(url + "&token=" + _authToken);
        }
        else
        {
            Debug.LogWarning("URL is empty or null.");
        }
    }

    private void OpenUrl(string url)
    {
        Application.OpenURL(url);        
    }
    #endregion

    #region Audio Manager

    private IEnumerator InitializeAfterFrameForAudio()
    {
        // A yielded value that is not a Unity yield instruction resumes next frame, so this waits
        // exactly one frame.
        yield return 1;

        audioManager = AudioManager.Instance;

        if (audioManager == null)
        {
            Debug.LogError("AudioManager instance not found!");
            yield break;
        }

        masterSoundBtn.clicked += ToggleMasterMute;
        bgsoundButton.clicked += ToggleBGMMute;
        soundSlider.RegisterCallback<ChangeEvent<float>>(evt => SetVolume(evt.newValue));

        SetVolume(currentVolume);

        // Set after SetVolume, which leaves _isMasterMuted false for 0.5. The menu therefore opens
        // with master and BGM muted while the volume stays at currentVolume.
        _isMasterMuted = true;
        _isBGMMuted = true;
        audioManager.MuteUnmuteMaster(true, true);
        UpdateUI();
        
        
        StopAllCoroutines();
        // The argument values override the method's defaults of 1.05 and 1.5.
        StartMSLButtonAnimation(1.08f, 1.2f);
    }

    #region Helper Methods

    private void ToggleMasterMute()
    {
        _isMasterMuted = !_isMasterMuted;
        // Muting silences both master and BGM; unmuting restores BGM according to its own flag.
        if (_isMasterMuted)
        {
            audioManager.MuteUnmuteMaster(true, true);
        }
        else
        {
            audioManager.MuteUnmuteMaster(false, _isBGMMuted);
        }
        UpdateUI();
    }

    private void ToggleBGMMute()
    {
        _isBGMMuted = !_isBGMMuted;
        // While master is muted, only the BGM flag changes; ToggleMasterMute applies it on the
        // next unmute.
        if (!_isMasterMuted)
        {
            audioManager.MuteUnmuteMaster(false, _isBGMMuted);
        }
        UpdateUI();
    }

    private void SetVolume(float volume)
    {
        currentVolume = volume;
        audioManager.SetMasterVolume(volume);
        // The flag follows the volume alone: 0 marks master muted and 0.2 marks it unmuted. No
        // mute call is made here.
        _isMasterMuted = Mathf.Approximately(volume, 0f);
        UpdateUI();
    }

    private void UpdateUI()
    {
        // mvbSprite needs at least two entries: index 0 for muted and index 1 for unmuted.
        masterSoundBtn.style.backgroundImage = new StyleBackground(_isMasterMuted ? mvbSprite[0] : mvbSprite[1]);

        // The BGM button is dimmed whenever either master or BGM is muted.
        Color tintColor = _isMasterMuted || _isBGMMuted ? deActiveColor : activeColor;
        bgsoundButton.style.unityBackgroundImageTintColor = tintColor;
    }

    #endregion

    #endregion

    #region MSL Button

    // Animates the mslButton (UI element) to scale up and down continuously (ping-pong) around its initial scale.
    // This is useful for drawing user attention to a UI element.
    private void StartMSLButtonAnimation(float scaleAmount = 1.05f, float speed = 1.5f)
    {
        if (mslButton == null) return;
        // Stopping the previous routine keeps only one pulse running on the button.
        if (mslButtonAnimRoutine != null) StopCoroutine(mslButtonAnimRoutine);
        mslButtonAnimRoutine = StartCoroutine(AnimateMSLButton(mslButton, scaleAmount, speed));
    }

    private IEnumerator AnimateMSLButton(VisualElement button, float scaleAmount, float speed)
    {
        // The base scale is captured once, and the loop runs until the coroutine is stopped. At
        // speed 1.2, t gains 1.2 per second, so one grow-and-shrink cycle takes about 1.67 s.
        // Scale moves between base and 1.08 × base.
        Vector3 baseScale = button.transform.scale;
        Vector3 targetScale = baseScale * scaleAmount;
        float t = 0f;

        while (true)
        {
            t += Time.deltaTime * speed;
            float pingPong = Mathf.PingPong(t, 1f);
            // This creates a smooth ease-in-out between 0 and 1 using SmoothStep.
            float smoothStep = Mathf.SmoothStep(0f, 1f, pingPong);
            button.transform.scale = Vector3.LerpUnclamped(baseScale, targetScale, smoothStep);
            // Requests a redraw so the new scale shows this frame.
            button.MarkDirtyRepaint();
            yield return null;
        }
    }

    #endregion
    
}
