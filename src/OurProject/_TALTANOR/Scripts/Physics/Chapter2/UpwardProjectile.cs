/*
 * Simulates a ball thrown straight up that lands back at its launch point. A dropdown picks one of
 * three problem modes: given launch speed u, find height H and flight time T; given T, find u and
 * H; or given H, find u and T. Each quantity has an input field and a slider kept in sync, and the
 * mode locks the two unknowns and shows "?" in them. The simulate button solves the unknowns,
 * writes them back to the UI, starts the velocity graph and lets Update move the object along y =
 * ut − ½gt² until time T. The equation panels show the worked formulas as TEXDraw markup.
 */
using _TALTANOR.Script.Physic.Chapter2Motion;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    public class UpwardProjectile : MonoBehaviour
    {
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        [Header("--- Setup References ---")]
        public Transform objectTransform;

        /// <summary>
        /// World y of the resting object; a physical height of 0 maps here.
        /// </summary>
        public float groundY;

        [Header("--- Visual Scale ---")]
        public float visualMaxY = 12f; // Max distance object goes up in World

        /// <summary>
        /// Heights above this are clamped to visualMaxY, so 300 m is drawn at the same place as 200
        /// m.
        /// </summary>
        public float physicalHeightForMaxY = 200f; // Math Y value corresponding to Max Visual Y

        [Header("--- UI Inputs ---")]
        public TMP_Dropdown problemMode;

        public TMP_InputField inputU;
        public TMP_InputField inputH;
        public TMP_InputField inputT;

        [Header("--- UI Inputs (Sliders) ---")]
        public Slider sliderU;

        public Slider sliderH;
        public Slider sliderT;

        [Header("--- Equation Display ---")]
        [SerializeField] private TexDrawLib.TEXDraw eq1ExplanationTxt;

        [SerializeField] private TexDrawLib.TEXDraw eq2ExplanationTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq3ExplanationTxt;

        [SerializeField] private TexDrawLib.TEXDraw eq1ResultTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq2ResultTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq3ResultTxt;

        [Header("--- Live Velocity Label ---")]
        [SerializeField] private TextMeshProUGUI velocityLabel;

        [Header("--- Simulation Controls ---")]
        public Button simulateButton;

        public Button restartButton;

        /// <summary>
        /// Current u, H and T in m/s, m and s. The slider and input callbacks set them, and
        /// RunSimulation overwrites them with the solved values.
        /// </summary>
        private float _u;
        private float _H;
        private float _T;

        private float _tmax;

        /// <summary>
        /// The literals 19.6f (2G) and 4.9f (G/2) used below are written out separately, so they do
        /// not follow this constant.
        /// </summary>
        private const float G = 9.8f;

        private float _currentTime;
        private bool _isSimulating;

        /// <summary>
        /// Launch x and z, captured in Awake; the object only ever moves along y.
        /// </summary>
        private float _startX;
        private float _startZ;

        /// <summary>
        /// OnEnable runs after Awake, so the start position is already cached when the object is
        /// snapped to the ground.
        /// </summary>
        private void OnEnable() => ResetSimulation();

        private void Awake()
        {
            if (objectTransform != null)
            {
                _startX = objectTransform.position.x;
                _startZ = objectTransform.position.z;
            }
        }

        private void Start()
        {
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);

            problemMode.onValueChanged.AddListener(OnModeChanged);

            // --- Initialize Slider Ranges ---
            SetupSliderRange(sliderU, 0f, 200f);
            SetupSliderRange(sliderH, 0f, 500f);
            SetupSliderRange(sliderT, 0f, 50f);

            // --- Setup Bidirectional with RANGE UPDATE ---
            SetupBidirectional(inputU, sliderU, val =>
            {
                // The callback stores the value; the equations refresh only while no run is in
                // progress.
                _u = val;
                if (!_isSimulating) UpdateEquationText();
            });
            SetupBidirectional(inputH, sliderH, val =>
            {
                _H = val;
                if (!_isSimulating) UpdateEquationText();
            });
            SetupBidirectional(inputT, sliderT, val =>
            {
                _T = val;
                if (!_isSimulating) UpdateEquationText();
            });

            // --- SET DEFAULTS ---
            SetInputAndSlider(inputU, sliderU, 49f);
            // The defaults agree with each other: u = 49 gives H = 2401/19.6 = 122.5 m and T =
            // 98/9.8 = 10 s.
            SetInputAndSlider(inputH, sliderH, 122.5f);
            SetInputAndSlider(inputT, sliderT, 10f);

            // Mode 0 is applied first, and then ResetSimulation reapplies whatever mode the
            // dropdown actually holds.
            OnModeChanged(0);
            ResetSimulation();
        }

        private void OnModeChanged(int mode)
        {
            // All three groups are unlocked first, so no field stays locked from the previous
            // mode; then the two unknowns are locked.
            SetGroupInteractable(inputU, sliderU, true);
            SetGroupInteractable(inputH, sliderH, true);
            SetGroupInteractable(inputT, sliderT, true);

            switch (mode)
            {
                case 0:
                    SetGroupInteractable(inputH, sliderH, false);
                    SetGroupInteractable(inputT, sliderT, false);
                    // Writing "?" fires the input's change listener, but the text fails to parse,
                    // so _H and _T keep their values.
                    inputH.text = "?";
                    inputT.text = "?";
                    break;
                case 1:
                    SetGroupInteractable(inputU, sliderU, false);
                    SetGroupInteractable(inputH, sliderH, false);
                    inputU.text = "?";
                    inputH.text = "?";
                    break;
                case 2:
                    SetGroupInteractable(inputU, sliderU, false);
                    SetGroupInteractable(inputT, sliderT, false);
                    inputU.text = "?";
                    inputT.text = "?";
                    break;
            }

            UpdateEquationText();
        }

        private void RunSimulation()
        {
            var mode = problemMode.value;

            // Only the unlocked field is read back. Text that does not parse, such as a "?" left
            // by the previous mode, keeps the stored value.
            if (inputU.interactable && float.TryParse(inputU.text, out var u)) _u = u;
            if (inputH.interactable && float.TryParse(inputH.text, out var h)) _H = h;
            if (inputT.interactable && float.TryParse(inputT.text, out var t)) _T = t;

            switch (mode)
            {
                case 0:
                    // Mode 0, u known: with u = 49, H = 122.5 m and T = 10 s.
                    _H = (_u * _u) / 19.6f;
                    _T = 2f * _u / G;
                    SetInputAndSlider(inputH, sliderH, _H);
                    SetInputAndSlider(inputT, sliderT, _T);
                    break;
                case 1:
                    // Mode 1, T known, u = Tg/2: T = 50 gives u = 245 m/s and H = 3062.5 m. Both
                    // are past the default slider maxima of 200 and 500, so SetInputAndSlider
                    // widens those sliders.
                    _u = _T * G / 2f;
                    _H = (_u * _u) / 19.6f;
                    SetInputAndSlider(inputU, sliderU, _u);
                    SetInputAndSlider(inputH, sliderH, _H);
                    break;
                case 2:
                    // Mode 2, H known, u = √(2gH): H = 122.5 gives u = √2401 = 49 and T = 10.
                    _u = Mathf.Sqrt(19.6f * _H);
                    _T = 2f * _u / G;
                    SetInputAndSlider(inputU, sliderU, _u);
                    SetInputAndSlider(inputT, sliderT, _T);
                    break;
            }

            _tmax = _u / G;

            UpdateEquationText();

            if (velocityGraph != null)
            {
                // Passes the launch velocity u, the landing velocity −u and the flight time T.
                velocityGraph.InitializeGraph(_u, -_u, _T);
            }

            // The object restarts from the ground and the clock from zero before Update starts
            // stepping.
            PlaceObjectAtGround();
            _currentTime = 0f;
            _isSimulating = true;
        }

        private void Update()
        {
            if (!_isSimulating) return;

            // Time accumulates from frame deltas, so a run lasts about T real seconds.
            _currentTime += Time.deltaTime;

            var physicalY = _u * _currentTime - 4.9f * _currentTime * _currentTime;
            // Clamped so that a frame overshooting T never puts the object below ground.
            physicalY = Mathf.Max(0, physicalY);

            if (objectTransform)
            {
                objectTransform.position = new Vector3(_startX, PhysicalToVisualY(physicalY), _startZ);
            }

            // Positive while rising, zero at the peak t = u/g, and −u at landing.
            var velocity = _u - G * _currentTime;

            if (velocityGraph)
            {
                velocityGraph.UpdateLivePoint(_currentTime, velocity);
            }

            if (velocityLabel)
            {
                velocityLabel.text = $"v = {velocity:F2} m/s";
            }

            // Once T is reached, the object is snapped to the ground and the label shows the exact
            // landing velocity, replacing the overshoot value from the last frame. When u is 0, T
            // is 0 and the run ends on its first frame.
            if (!(_currentTime >= _T)) return;
            _isSimulating = false;
            PlaceObjectAtGround();
            if (velocityLabel)
                velocityLabel.text = $"v = {-_u:F2} m/s";
        }

        private void ResetSimulation()
        {
            _isSimulating = false;
            _currentTime = 0f;
            PlaceObjectAtGround();
            if (velocityLabel) velocityLabel.text = "";

            // --- Clear the Graph ---
            if (velocityGraph != null)
            {
                // Zeros clear the graph.
                velocityGraph.InitializeGraph(0, 0, 0);
            }

            // Reapplying the current mode relocks the unknowns and puts "?" back in them.
            OnModeChanged(problemMode != null ? problemMode.value : 0);
        }

        /// <summary>
        /// Recomputes every shown value from the stored inputs for the current mode, independent of
        /// RunSimulation, so the panels preview answers while values are edited. Inputs print with
        /// one or two decimals and results with two.
        /// </summary>
        private void UpdateEquationText()
        {
            // When the first explanation panel is unassigned, no panel is written.
            if (!eq1ExplanationTxt) return;

            var mode = problemMode.value;

            switch (mode)
            {
                case 0:
                    var calcH = (_u * _u) / 19.6f;
                    var calcT = 2f * _u / G;
                    var calcTMax = _u / G;
                    eq1ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{H = \frac{u^2}{2g}} \\\quad \Rightarrow \; H = \frac{" + _u.ToString("F1") + "^2}{2 \\times " +
                        G.ToString("F1") + "}";
                    eq1ResultTxt.text = @"\quad \Rightarrow \; H = " + calcH.ToString("F2") + @"\ \text{m}";
                    eq2ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{T = \frac{2u}{g}} \\\quad \Rightarrow \; T = \frac{2 \times " + _u.ToString("F1") + "}{" +
                        G.ToString("F1") + "}";
                    eq2ResultTxt.text = @"\quad \Rightarrow \; T = " + calcT.ToString("F2") + @"\ \text{s}";
                    eq3ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{t_{max} = \frac{u}{g}} \\\quad \Rightarrow \; t_{max} = \frac{" + _u.ToString("F1") + "}{" +
                        G.ToString("F1") + "}";
                    eq3ResultTxt.text = @"\quad \Rightarrow \; t_{max} = " + calcTMax.ToString("F2") + @"\ \text{s}";
                    break;
                case 1:
                    var uCalc = (_T * G) / 2f;
                    var hCalc = (uCalc * uCalc) / 19.6f;
                    // Half the flight time, equal to u/g because the climb and the fall take
                    // equally long.
                    var tMaxCalc = _T / 2f;
                    eq1ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{u = \frac{Tg}{2}} \\\quad \Rightarrow \; u = \frac{" + _T.ToString("F1") + " \\times " +
                        G.ToString("F1") + "}{2}";
                    eq1ResultTxt.text = @"\quad \Rightarrow \; u = " + uCalc.ToString("F2") + @"\ \text{m/s}";
                    eq2ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{H = \frac{u^2}{2g}} \\\quad \Rightarrow \; H = \frac{" + uCalc.ToString("F2") + "^2}{2 \\times " +
                        G.ToString("F1") + "}";
                    eq2ResultTxt.text = @"\quad \Rightarrow \; H = " + hCalc.ToString("F2") + @"\ \text{m}";
                    eq3ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{t_{max} = \frac{T}{2}} \\\quad \Rightarrow \; t_{max} = \frac{" + _T.ToString("F2") + "}{2}";
                    eq3ResultTxt.text = @"\quad \Rightarrow \; t_{max} = " + tMaxCalc.ToString("F2") + @"\ \text{s}";
                    break;
                case 2:
                    var uFromH = Mathf.Sqrt(19.6f * _H);
                    var tFromH = 2f * uFromH / G;
                    var tMaxFromH = uFromH / G;
                    eq1ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{u = \sqrt{2gH}} \\\quad \Rightarrow \; u = \sqrt{2 \times " +
                        G.ToString("F1") + @" \times " + _H.ToString("F2") + "}";
                    eq1ResultTxt.text = @"\quad \Rightarrow \; u = " + uFromH.ToString("F2") + @"\ \text{m/s}";
                    eq2ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{T = \frac{2u}{g}} \\\quad \Rightarrow \; T = \frac{2 \times " + uFromH.ToString("F2") + "}{" +
                        G.ToString("F1") + "}";
                    eq2ResultTxt.text = @"\quad \Rightarrow \; T = " + tFromH.ToString("F2") + @"\ \text{s}";
                    eq3ExplanationTxt.text =
                        @"\quad \Rightarrow \; \mathbf{t_{max} = \frac{u}{g}} \\\quad \Rightarrow \; t_{max} = \frac{" + uFromH.ToString("F2") + "}{" +
                        G.ToString("F1") + "}";
                    eq3ResultTxt.text = @"\quad \Rightarrow \; t_{max} = " + tMaxFromH.ToString("F2") + @"\ \text{s}";
                    break;
            }
        }

        /// <summary>
        /// Linear map from metres to world y. With groundY 0, visualMaxY 12 and
        /// physicalHeightForMaxY 200, a height of 122.5 m gives 0.6125 × 12 ≈ 7.35.
        /// </summary>
        private float PhysicalToVisualY(float physicalY)
        {
            var percent = Mathf.Clamp01(physicalY / physicalHeightForMaxY);
            return Mathf.Lerp(groundY, visualMaxY, percent);
        }

        private void PlaceObjectAtGround()
        {
            if (objectTransform != null)
                objectTransform.position = new Vector3(_startX, groundY, _startZ);
        }

        private static void SetGroupInteractable(TMP_InputField input, Slider slider, bool state)
        {
            if (input) input.interactable = state;
            if (slider) slider.interactable = state;
        }

        /// <summary>
        /// Writes the value with two decimals and grows the slider's range when needed, so the
        /// slider shows the value instead of clamping it.
        /// </summary>
        private static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            if (input) input.text = value.ToString("F2");
            if (!slider) return;
            if (value > slider.maxValue) slider.maxValue = value;
            if (value < slider.minValue) slider.minValue = value;
            slider.value = value;
        }

        private static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        /// <summary>
        /// Links a field and a slider both ways. Moving the slider updates the text unless the user
        /// is typing in the field. Parsable text moves the slider, and a null field is passed while
        /// focused so the typed text is not reformatted. Unparsable text such as "?" or "" changes
        /// nothing, and onEndEdit reformats the text to two decimals once editing ends.
        /// </summary>
        private static void SetupBidirectional(TMP_InputField input, Slider slider,
            System.Action<float> onValueChange)
        {
            if (!slider || !input) return;
            slider.onValueChanged.AddListener(val =>
            {
                onValueChange(val);
                if (!input.isFocused) input.text = val.ToString("F2");
            });
            input.onValueChanged.AddListener(text =>
            {
                if (!float.TryParse(text, out var val)) return;
                onValueChange(val);
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });
            input.onEndEdit.AddListener(text =>
            {
                if (float.TryParse(text, out var val)) input.text = val.ToString("F2");
            });
        }
    }
}
