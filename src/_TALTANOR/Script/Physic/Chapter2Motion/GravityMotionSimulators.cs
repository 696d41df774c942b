using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Free fall from rest (u = 0) measured downward: give one of h, t or v and the other two are
    /// worked out; the drop is drawn on a scale from world height to metres.
    /// </summary>
    public class GravityMotionSimulators : MonoBehaviour
    {
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        [Header("--- Setup References ---")]
        [SerializeField] public Transform objectTransform; // Falling object
        [Header("--- Live Stats ---")]
        [SerializeField] public TextMeshProUGUI liveStatsText;
        [SerializeField] public TextMeshProUGUI velocityLiveStatsText;
        /// <summary>
        /// World y the object ends at; drop height 0 also sits here.
        /// </summary>
        [SerializeField] public float groundY; 
        [Header("--- Visual Scale ---")]
        public float visualMaxY = 12f; // The Y position in World Space corresponding to Max Height
        /// <summary>
        /// With the defaults, 200 m of drop maps to world y 12; anything taller is clamped to the
        /// top.
        /// </summary>
        public float physicalHeightForMaxY = 200f; // The physical Height (meters) set to equal visualMaxY
        
        [Header("--- UI Inputs ---")]
        public TMP_Dropdown problemMode; // 0:Given H, 1:Given T, 2:Given V
        [SerializeField] public TMP_InputField inputH;
        [SerializeField] public TMP_InputField inputV;
        [SerializeField] public TMP_InputField inputU; // Usually fixed at 0
        [SerializeField] public TMP_InputField inputG; // Usually fixed at 9.8
        [SerializeField] public TMP_InputField inputT;

        [Header("--- UI Inputs (Sliders) ---")]
        public Slider sliderH;
        public Slider sliderV;
        public Slider sliderU;
        public Slider sliderG;
        public Slider sliderT;

        [Header("--- Simulation Controls ---")]
        [SerializeField] public Button simulateButton;
        [SerializeField] public Button restartButton;
        public TextMeshProUGUI feedbackText; // Display Result

        /// <summary>
        /// _u is never assigned, so it stays 0, matching the locked U field.
        /// </summary>
        private float _h, _v, _u, _t;
        private const float G = 9.8f;

        // Animation State
        private float _currentTime;
        private bool _isSimulating;
        private Vector3 _initialPosition;
        private float _startX, _startZ;
        void OnEnable()
        {
            // Awake has already taken the start X and Z from the scene.
            ResetSimulation();
        }
        void Awake()
        {
            if (objectTransform != null)
            {
                _startX = objectTransform.position.x;
                _startZ = objectTransform.position.z;
            }
        }

        void Start()
        {
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);
            problemMode.onValueChanged.AddListener(OnModeChanged);

            // Initialize Ranges
            SetupSliderRange(sliderH, 0f, 500f);
            SetupSliderRange(sliderV, 0f, 200f);
            SetupSliderRange(sliderT, 0f, 30f);
            if (inputG)
            {
                inputG.text = G.ToString("F2");
                inputG.interactable = false;
            }
            if (sliderG)
            {
                sliderG.value = G;
                sliderG.interactable = false;
            }
            
            // In 1D Graphical Projection, only the Direction parts matter (V, G)
            // We set default values to 0 because Ground Level is 0 (Where U=0).
            if (inputU)
            {
                inputU.text = "0.00";
                inputU.interactable = false;
            }
            if (sliderU)
            {
                sliderU.value = 0;
                sliderU.interactable = false;
            }

            // Setup Bidirectional Listeners
            SetupBidirectional(inputH, sliderH, val => {
                _h = val;
                // While idle the object follows the height input at once; during a run it is left
                // to the animation.
                if (!_isSimulating) SetObjectToStartHeight();
            });
            SetupBidirectional(inputV, sliderV, val => _v = val);
            SetupBidirectional(inputT, sliderT, val => _t = val);

            // Set Default Values: Height = 122.5, T = 5, V = 49
            SetInputAndSlider(inputH, sliderH, 122.5f);
            SetInputAndSlider(inputT, sliderT, 5f);
            SetInputAndSlider(inputV, sliderV, 49f);
            

            OnModeChanged(0); // Setup initial UI
            ResetSimulation();
        }
        
        // Helper: Calculate visual Y based on Height
        private float GetCalculatedVisualStartY()
        {
            // Example: h = 100 with the default 200 m scale gives pct 0.5, so the start y is
            // halfway between groundY and visualMaxY.
            float pct = Mathf.Clamp01(_h / physicalHeightForMaxY);
            return Mathf.Lerp(groundY, visualMaxY, pct);
        }

        // Helper: Move object instantly (used when editing inputs while idle)
        private void SetObjectToStartHeight()
        {
            if (objectTransform != null)
            {
                objectTransform.position = new Vector3(_startX, GetCalculatedVisualStartY(), _startZ);
            }
        }
        private void OnModeChanged(int mode)
        {
            // 1. Reset all interactive states first
            SetGroupInteractable(inputH, sliderH, true);
            SetGroupInteractable(inputV, sliderV, true);
            SetGroupInteractable(inputT, sliderT, true);
            
            // Note: Input/Slider U are already locked in Start()

            switch (mode)
            {
                case 0: // Mode: Given Height (Find t, v)
                    // Logic: h = 1/2gt^2 + ut => v = gt (Initial u is 0)
                    // Lock V and T (Calculated Results)
                    SetGroupInteractable(inputV, sliderV, false);
                    SetGroupInteractable(inputT, sliderT, false);
                    
                    inputV.text = "?";
                    inputT.text = "?";
                    
                    feedbackText.text = "Given Height (h). Finding t & v... (u=0)";
                    break;

                case 1: // Mode: Given Time (Find h, v)
                    // Logic: v = u + gt => v = gt (Initial u is 0)
                    // Lock V and H (Calculated Results)
                    SetGroupInteractable(inputH, sliderH, false);
                    SetGroupInteractable(inputV, sliderV, false);
                    
                    inputH.text = "?";
                    inputV.text = "?";
                    
                    feedbackText.text = "Given Time (t). Finding h & v... (u=0)";
                    break;

                case 2: // Mode: Given Velocity (Find h, t)
                    // Logic: u = v - gt => t = v / g (v > 0 promise)
                    // Lock T and H (Calculated Results)
                    SetGroupInteractable(inputH, sliderH, false);
                    SetGroupInteractable(inputT, sliderT, false);
                    
                    inputH.text = "?";
                    inputT.text = "?";
                    
                    feedbackText.text = "Given Velocity (v). Finding h & t... (u=0)";
                    break;
            }
        }

        private void RunSimulation()
        {
            // A blank or bad entry in a known field, such as a "?" left by the previous mode, keeps
            // the previous value.
            if (inputH.interactable && float.TryParse(inputH.text, out var h)) _h = h;
            if (inputV.interactable && float.TryParse(inputV.text, out var v)) _v = v;
            if (inputT.interactable && float.TryParse(inputT.text, out var t)) _t = t;

            switch (problemMode.value)
            {
                case 0:
                    // h = g*t^2/2 solved for t. Example: h = 122.5 gives t = sqrt(25) = 5 s.
                    _t = Mathf.Sqrt(2 * _h / G);
                    // 19.6 is 2g, so v = sqrt(2gh); h = 122.5 gives 49 m/s.
                    _v = Mathf.Sqrt(19.6f * _h);
                    SetInputAndSlider(inputT, sliderT, _t);
                    SetInputAndSlider(inputV, sliderV, _v);
                    
                    feedbackText.text = $"Result: t = {_t:F2} s, v = {_v:F2} m/s";
                    break;

                case 1: // IS TIME
                    // 4.9 is g/2: t = 5 gives h = 122.5 m and v = 49 m/s.
                    _h = 4.9f * _t * _t;
                    _v = G * _t;
                    SetInputAndSlider(inputH, sliderH, _h);
                    SetInputAndSlider(inputV, sliderV, _v);
                    
                    feedbackText.text = $"Result: h = {_h:F2} m, v = {_v:F2} m/s";
                    break;

                case 2: // Mode: Given Velocity (Find h, t)
                    // v = g*t and h = v^2 / 2g; v = 49 gives t = 5 s and h = 122.5 m.
                    _t = _v / G;
                    _h = _v * _v / 19.6f;
                    
                    SetInputAndSlider(inputT, sliderT, _t);
                    SetInputAndSlider(inputH, sliderH, _h);
                    
                    feedbackText.text = $"Result: h = {_h:F2} m, t = {_t:F2} s";
                    break;
            }

            // Start Animation
            if (velocityGraph != null)
            {
                velocityGraph.InitializeGraph(_u, _v, _t);
            }

            // Moves the object up to the start height for the height just found, as h may have
            // been calculated only now.
            SetObjectToStartHeight();
            _currentTime = 0f;
            _isSimulating = true;
        }
        
        private void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;

            // 1. Physics Logic (Keep it pure Meters)
            float currentVelocity = G * _currentTime;
            // Same model as the solvers (u = 0, 4.9 = g/2), so distanceFallen reaches _h right
            // when _currentTime reaches _t.
            float distanceFallen = 4.9f * _currentTime * _currentTime;
            float remainingHeightPhysical = _h - distanceFallen;

            // 2. Visual Scale Conversion
            float visualStartY = GetCalculatedVisualStartY();
            
            // Calculate progress towards ground (0.0 to 1.0)
            float progress = (_h > 0) ? (distanceFallen / _h) : 1f;
            
            // Interpolate World Y
            float newVisualY = Mathf.Lerp(visualStartY, groundY, progress);

            // 3. Apply to Object
            if (objectTransform != null)
            {
                objectTransform.position = new Vector3(_startX, newVisualY, _startZ);
            }

            // 4. Update UI
            if (velocityGraph)
                velocityGraph.UpdateLivePoint(_currentTime, currentVelocity);

            // The height shown is held at 0 or above, as the last frame can pass the ground.
            liveStatsText.text = $"Time t: {_currentTime:F2} s\nHeight: {Mathf.Max(0, remainingHeightPhysical):F2} m";
            velocityLiveStatsText.text = $"Velocity v: {currentVelocity:F2} m/s";

            // 5. Check Completion
            if (_currentTime >= _t)
            {
                _isSimulating = false;
                // Snap to ground
                if (objectTransform != null)
                    objectTransform.position = new Vector3(_startX, groundY, _startZ);
                    
                // The final readout shows the solved t and v, not the time and speed of the last
                // frame, which may be a little larger.
                liveStatsText.text = $"Time t: {_t:F2} s\nHeight: 0.00 m";
                velocityLiveStatsText.text = $"Velocity v: {_v:F2} m/s ";
            }
        }        

        // ---------------------------------------------------------
        // Helper Methods
        // ---------------------------------------------------------

        private void ResetSimulation()
        {
            _isSimulating = false;
            _currentTime = 0f;
            SetObjectToStartHeight();
            
            liveStatsText.text = "Time t: 0.0 s\nHeight: Max";
            velocityLiveStatsText.text = "Velocity v: 0.0 m/s";
            OnModeChanged(problemMode.value);

            if (velocityGraph != null)
            {
                // Clears the graph; _u is always 0 here.
                velocityGraph.InitializeGraph(_u, 0, 0);
            }
        }

        private static void SetGroupInteractable(TMP_InputField input, Slider slider, bool state)
        {
            if (input) input.interactable = state;
            if (slider) slider.interactable = state;
        }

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
                if (!input.isFocused) input.text = val.ToString("F2");
            });
            input.onValueChanged.AddListener((text) =>
            {
                if (!float.TryParse(text, out var val)) return;
                onValueChange(val);
                // Setting the slider fires its listener, which sets the value again and leaves the
                // focused field's text alone.
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });
            input.onEndEdit.AddListener((text) =>
            {
                // Formats the entry to two decimals when editing ends; text that does not parse is
                // kept.
                if (float.TryParse(text, out var val)) input.text = val.ToString("F2");
            });
        }
    }
}
