/*
 * Connects a uGUI volume slider and two mute buttons to the shared AudioManager singleton. Start
 * looks up the manager and attaches the listeners. The slider handler drives master volume and the
 * speaker sprite, and the buttons forward mute toggles and refresh their own visuals.
 */
using Script.Audio;
using UnityEngine;
using UnityEngine.UI;

public class AudioUIController : MonoBehaviour
{
    [Header("UI Buttons")]
    [SerializeField] private Button bgmButton;
    [SerializeField] private Button sfxButton;

    [Header("UI Sliders")]
    [SerializeField] private Slider slider;

    [Header("UI IMAGE")]
    [SerializeField] private Sprite onImage;
    [SerializeField] private Sprite offImage;
    [SerializeField] private Image soundButtonImage;
    [SerializeField] private ButtonColorControll buttonColorControll;
   
    private bool _isSelected;

    private AudioManager audioManager;

    private void Start()
    {
        audioManager = AudioManager.Instance;

        // Without a slider or an AudioManager, nothing is attached, and that includes both
        // buttons.
        if (!slider || audioManager == null) return;

        // Runtime listeners are cleared before each AddListener, so every handler is attached
        // exactly once.
        slider.onValueChanged.RemoveAllListeners();
        slider.minValue = 0;
        slider.onValueChanged.AddListener(UpdateSoundUI);

        if (sfxButton) sfxButton.onClick.RemoveAllListeners();
        if (bgmButton) bgmButton.onClick.RemoveAllListeners();
        
        if (sfxButton) sfxButton.onClick.AddListener(OnSfxButtonClicked);
        if (bgmButton) bgmButton.onClick.AddListener(OnBgmButtonClicked);
        
    }
    private void OnSfxButtonClicked()
    {
        if(!soundButtonImage) return;
        
         // _isSelected starts false, so the first click shows onImage. UpdateSoundUI writes the
         // same sprite from the volume, so whichever runs last decides the icon.
         _isSelected = !_isSelected;
        soundButtonImage.sprite = _isSelected ? onImage : offImage;
        audioManager.MuteUnmuteSfx();
        
    }

    private void UpdateSoundUI(float value)
    {
        audioManager.SetMasterVolume(value);

        if (!soundButtonImage) return;
        // A value of 0 shows offImage; 0.3 shows onImage.
        soundButtonImage.sprite = value <= 0 ? offImage : onImage;
        
    }
    
    private void OnBgmButtonClicked()
    {
        audioManager.MuteUnmuteBGM();
        buttonColorControll.OnButtonColorChanged();
        
    }
}
