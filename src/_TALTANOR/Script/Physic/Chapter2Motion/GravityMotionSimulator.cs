using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Solves v = u + g*t for one unknown with g fixed at 9.8 and down taken as positive, then
    /// animates the object along y with a live speed-time graph.
    /// </summary>
    public class GravityMotionSimulator : MonoBehaviour
    {
        [Header("--- Graph System ---")] public VelocityGraphUI velocityGraph;

        [Header("--- Setup References ---")] [SerializeField]  public Transform objectTransform; // Falling object
        [Header("--- Live Stats ---")] [SerializeField]  public TextMeshProUGUI liveStatsText;
        [SerializeField]  public TextMeshProUGUI velocityLiveStatsText;

        [Header("--- UI Inputs ---")]
        public TMP_Dropdown problemMode; // 0:Find V, 1:Find U, 2:Find T
        [SerializeField]  public TMP_InputField inputV;
        [SerializeField]  public TMP_InputField inputU;
        [SerializeField]  public TMP_InputField inputG; // Usually fixed at 9.8
        [SerializeField]  public TMP_InputField inputT;

        [Header("--- UI Inputs (Sliders) ---")]
        public Slider sliderV;
        public Slider sliderU;
        public Slider sliderG;
        public Slider sliderT;

        [Header("--- Simulation Controls ---")] [SerializeField]  public Button simulateButton;
        [SerializeField]  public Button restartButton;
        public TextMeshProUGUI feedbackText; // Display Result

        private float _v, _u, _t, _g;
        private const float G = 9.8f;

        // Animation State
        private float _currentTime;
        private bool _isSimulating;
        private Vector3 _initialPosition;

        void OnEnable()
        {
            // Awake has already recorded the start position from the scene.
            ResetSimulation();
        }

        void Awake()
        {
            // Captured once; every run and reset snaps the object back here, so moving it in the
            // scene later is not picked up.
            _initialPosition = objectTransform.position;
        }

        void Start()
        {
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);
            // 1. Listen to Dropdown
            problemMode.onValueChanged.AddListener(OnModeChanged);

            // 2. Initialize Ranges
            SetupSliderRange(sliderV, -100f, 100f);
            SetupSliderRange(sliderU, -100f, 100f);
            SetupSliderRange(sliderT, 0f, 30f);

            // 3. Setup Bidirectional Listeners
            if (inputG)
            {
                // g is shown but locked; the maths always uses the constant G, never this field or
                // sliderG.
                inputG.text = G.ToString("F2");
                inputG.interactable = false;
            }
            if (sliderG)
            {
                sliderG.minValue = -20f;
                sliderG.maxValue = 20f;
                sliderG.value = G;
                sliderG.interactable = false;
            }

            // Each pair writes its value into the backing field on every edit, so RunSimulation
            // only needs to re-read fields that are still interactable.
            SetupBidirectional(inputV, sliderV, val => _v = val);
            SetupBidirectional(inputU, sliderU, val => _u = val);
            SetupBidirectional(inputT, sliderT, val => _t = val);
            
            // Initialize values
            SetInputAndSlider(inputU, sliderU, 0f);
            SetInputAndSlider(inputT, sliderT, 5f);
            // Defaults agree with each other: 0 + 9.8 * 5 = 49, so v = -49 does not match them;
            // with these values Find U gives -98 and Find T gives 5.
            SetInputAndSlider(inputV, sliderV, -49f);
            
            OnModeChanged(0); // Setup initial UI
            ResetSimulation();
        }

        /// <summary>
        /// Unlocks all three groups, then locks the unknown and shows "?" in it; the "?" does not
        /// parse, so the stale backing field is kept until the solver overwrites it.
        /// </summary>
        private void OnModeChanged(int mode)
        {
            // 1. Reset all interactive states first
            SetGroupInteractable(inputV, sliderV, true);
            SetGroupInteractable(inputU, sliderU, true);
            SetGroupInteractable(inputT, sliderT, true);
            
            switch (mode)
            {
                case 0: // Mode: Find V
                    SetGroupInteractable(inputV, sliderV, false);
                    // Writing "?" raises the field's onValueChanged, but the parse fails and the
                    // slider is left as it was.
                    inputV.text = "?";
                    feedbackText.text = "Find v (v = u + gt)";
                    break;
                case 1: // Mode: Find U
                    // Target: U
                    // Known: V, T
                    // Eq: u = v - gt
                    // Lock U
                    SetGroupInteractable(inputU, sliderU, false);
                    inputU.text = "?";
                    feedbackText.text = "Find u (u = v - gt)";
                    break;
                case 2: // Mode: Find T
                    SetGroupInteractable(inputT, sliderT, false);
                    inputT.text = "?";
                    feedbackText.text = "Find t (t = (v - u) / g)";
                    break;
            }
        }

        private void RunSimulation()
        {
            // 1. Read inputs (Compatible with older Unity 2020)
            if (inputU.interactable && float.TryParse(inputU.text, out var u)) _u = u;
            // An empty or non-numeric known field, such as a "?" left by the previous mode, keeps
            // the previous value.
            if (inputV.interactable && float.TryParse(inputV.text, out var v)) _v = v;
            if (inputT.interactable && float.TryParse(inputT.text, out var t)) _t = t;

            // 2. Apply Physics Logic
            switch (problemMode.value)
            {
                case 0: // Mode: Find V
                    // v = u + gt
                    _v = _u + G * _t;
                    // Pushing the result through SetInputAndSlider widens the slider range when
                    // the answer falls outside the default -100..100.
                    SetInputAndSlider(inputV, sliderV, _v);
                    feedbackText.text = $"Result v: {_v:F2} m/s";
                    break;

                case 1: // Mode: Find U
                    // u = v - gt
                    _u = _v - G * _t;
                    SetInputAndSlider(inputU, sliderU, _u);
                    feedbackText.text = $"Result u: {_u:F2} m/s";
                    break;

                case 2: // Mode: Find T
                    // t = (v - u) / g
                    _t = (_v - _u) / G;
                    // Handle negative time (shouldn't happen in vertical throw usually, but logic is safe)
                    if (_t < 0)
                    {
                        _t = Mathf.Abs(_t);
                    }

                    SetInputAndSlider(inputT, sliderT, _t);
                    feedbackText.text = $"Result t: {_t:F2} s";
                    break;
            }

            // 3. Start Animation
            if (velocityGraph != null)
            {
                // Initialize Graph: Start at u, End at v
                velocityGraph.InitializeGraph(_u, _v, _t);
            }

            // Restarts from the recorded start so a second run does not continue from where the
            // last one ended.
            objectTransform.position = _initialPosition;
            _currentTime = 0f;
            _isSimulating = true;
        }

        private void Update()
        {
            if (!_isSimulating) return;
            _currentTime += Time.deltaTime;
            float currentVelocity = _u + (G * _currentTime);
            // 4.9 is G / 2, so this is u*t + g*t^2/2 with down taken as positive; the object
            // falls by it.
            float distanceFallen = (_u * _currentTime) + (4.9f * _currentTime * _currentTime);
            Vector3 newPos = _initialPosition;
            newPos.y -= distanceFallen;
            // Keeps the object from going below y = 0.5 in world space, whatever the start height.
            if (newPos.y < 0.5f) newPos.y = 0.5f;
            objectTransform.position = newPos;
            if (velocityGraph)
                velocityGraph.UpdateLivePoint(_currentTime, currentVelocity);
            liveStatsText.text = $"Time t: {_currentTime:F2}s";
            velocityLiveStatsText.text = $"Velocity v: {currentVelocity:F2} m/s";
            // The last frame can run past _t by up to one deltaTime; the block below puts the
            // object at the exact position for _t.
            if (_currentTime >= _t)
            {
                _isSimulating = false;
                
                // Verify final position
                float finalDist = _u * _t + (4.9f * _t * _t);
                Vector3 finalPos = _initialPosition;
                finalPos.y -= finalDist;
                // Clamp
                if (finalPos.y < 0.5f) finalPos.y = 0.5f;
                objectTransform.position = finalPos;
            }
        }
        
        

        // ---------------------------------------------------------
        // Helper Methods
        // ---------------------------------------------------------

        private void ResetSimulation()
        {
            _isSimulating = false;
            _currentTime = 0f;
            objectTransform.position = _initialPosition;
            
            liveStatsText.text = "Time t: 0.0s";
            velocityLiveStatsText.text = "Velocity v: 0.0 m/s";
            // Reset UI to default generic state
            OnModeChanged(problemMode.value);

            if (velocityGraph != null)
            {
                velocityGraph.InitializeGraph(0, 0, 0);
            }
        }

        private static void SetGroupInteractable(TMP_InputField input, Slider slider, bool state)
        {
            if (input) input.interactable = state;
            if (slider) slider.interactable = state;
        }

        /// <summary>
        /// Ranges only grow: a value outside them widens min or max, and nothing ever shrinks them
        /// back.
        /// </summary>
        private static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            if (input) input.text = value.ToString("F2");
            if (!slider) return;
            if (value > slider.maxValue) slider.maxValue = value; // Auto Expand
            if (value < slider.minValue) slider.minValue = value;
            slider.value = value;
        }

        private static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        private static void SetupBidirectional(TMP_InputField input, Slider slider, System.Action<float> onValueChange)
        {
            if (!slider || !input) return;
            slider.onValueChanged.AddListener((val) =>
            {
                onValueChange(val);
                // The slider does not overwrite the text while the user is typing in the field, so
                // a half-typed entry is not replaced.
                if (!input.isFocused) input.text = val.ToString("F2");
            });
            input.onValueChanged.AddListener((text) =>
            {
                if (!float.TryParse(text, out var val)) return;
                onValueChange(val);
                // Sets the slider, which fires the slider listener; the field is focused then, so
                // its text is left alone and the loop ends.
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });
            input.onEndEdit.AddListener((text) =>
            {
                // Tidies the entry to two decimals when editing ends; text that does not parse is
                // left as typed.
                if (float.TryParse(text, out var val)) input.text = val.ToString("F2");
            });
        }
    }
}
