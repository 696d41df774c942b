/*
 * Animates a catch-up problem in which the tiger starts from rest with acceleration a and the deer
 * runs at constant speed V from a head start d. Input fields and sliders are kept in step and feed
 * _a, _V and _d, which refresh the panel and result texts and re-place the objects whenever no run
 * is playing. RunSimulation solves for the catch time and distance, rescales the track so the
 * catch point lands on visualEndX, snapshots the inputs and starts the run. Update then moves both
 * transforms and the velocity graph each frame until the catch time. ResetSimulation restores the
 * default scale and the starting layout.
 */
using System;
using _TALTANOR.Script.Physic.Chapter2Motion;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    public class TigerDeerCatchUp : MonoBehaviour
    {
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        [Header("--- Object Transforms ---")]
        public Transform tigerTransform;
        public Transform deerTransform;

        [Header("--- Visual Scale ---")]
        public float visualStartX = -8f;
        public float visualEndX = 8f;

        /// <summary>
        /// RunSimulation overwrites this with the solved catch distance, and ResetSimulation sets
        /// it back to 500, so the inspector value only lasts until the first reset or run.
        /// </summary>
        [Tooltip(
            "Max physical distance that maps to visualEndX. Set this to a value larger than your expected catch-up distance.")]
        public float physicalMaxX = 500f;

        /// <summary>
        /// The two rows keep tiger and deer apart vertically, and both objects use _startZ for
        /// depth.
        /// </summary>
        public float tigerVisualY = -1f;
        public float deerVisualY = 1f;

        // =====================================================================
        // TIGER PANEL (leftPlayMode) — starts from REST
        //   Tiger velocity = 0, Acceleration = a
        // =====================================================================
        [Header("=== TIGER PANEL (Starts from Rest) ===")]
        [Tooltip("Tiger acceleration")]
        public TMP_InputField tigerInputA;

        public Slider tigerSliderA;
        [SerializeField] TexDrawLib.TEXDraw tigerInfoTxt;

        // =====================================================================
        // DEER PANEL (rightPlayMode) — constant velocity, head start
        //   Deer velocity = V, Distance head start = d
        // =====================================================================
        [Header("=== DEER PANEL (Constant Velocity, Head Start) ===")]
        [Tooltip("Deer constant velocity")]
        public TMP_InputField deerInputV;

        public Slider deerSliderV;

        [Tooltip("Deer head start distance (d)")]
        public TMP_InputField deerInputD;

        public Slider deerSliderD;
        [SerializeField] TexDrawLib.TEXDraw deerInfoTxt;

        // =====================================================================
        // RESULT PANEL (animatedResultPanel)
        // =====================================================================
        [Header("=== RESULT PANEL ===")]
        [Tooltip("Equation 1 — Quadratic: at² - 2Vt - 2d = 0  →  t")]
        [SerializeField] TexDrawLib.TEXDraw eq1ExplanationTxt; // solution steps
        [SerializeField] TexDrawLib.TEXDraw eq1ResultTxt; // boxed t result

        [Tooltip("Equation 2 — Catch-up distance: S = ½at²")]
        [SerializeField] TexDrawLib.TEXDraw eq2ExplanationTxt; // shows S = ½at² with numbers
        [SerializeField] TexDrawLib.TEXDraw eq2ResultTxt; // boxed S result

        [Header("--- Live Labels ---")]
        [SerializeField] TextMeshProUGUI tigerVelocityLabel;
        [SerializeField] TextMeshProUGUI deerVelocityLabel;
        [SerializeField] TextMeshProUGUI timeLabel;
        [SerializeField] TextMeshProUGUI catchUpLabel;

        [Header("--- Simulation Controls ---")]
        public Button simulateButton;
        public Button restartButton;

        // --- Private state ---
        private float _a, _V, _d;
        private float _runA, _runV, _runD; // the values the playing run was solved with
        /// <summary>
        /// _catchTime and _catchDist are written only by a successful RunSimulation and are read by
        /// Update when the run ends.
        /// </summary>
        private float _catchTime;
        private float _catchDist;
        /// <summary>
        /// Seconds of run time, advanced by Time.deltaTime in Update.
        /// </summary>
        private float _currentTime;
        private bool _isSimulating;
        /// <summary>
        /// Depth is taken from the tiger in Awake, so the deer is drawn at the tiger's depth as
        /// well. It stays 0 if tigerTransform is unset.
        /// </summary>
        private float _startZ;

        // =====================================================================
        // LIFECYCLE
        // =====================================================================

        void OnEnable()
        {
            // OnEnable runs before Start on first activation, so this first reset uses _a, _V and
            // _d before Start fills them in; the depth is already taken in Awake.
            ResetSimulation();
        }

        void Awake()
        {
            if (tigerTransform != null) _startZ = tigerTransform.position.z;
        }

        void Start()
        {
            // Listeners are added in Start, which runs once, so re-enabling the component does not
            // register them again.
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);

            // These are only starting ranges, because SetInputAndSlider widens a slider when a
            // value falls outside it.
            SetupSliderRange(tigerSliderA, 0f, 20f);
            SetupSliderRange(deerSliderV, 0f, 100f);
            SetupSliderRange(deerSliderD, 0f, 200f);

            // Each callback stores its value and refreshes the panel. While no run plays, it also
            // re-solves the result text and re-places the objects, so the deer's head start
            // follows d. During a run the moving layout is left alone.
            SetupBidirectional(tigerInputA, tigerSliderA, val =>
            {
                _a = val;
                UpdatePanelTexts();
                if (!_isSimulating)
                {
                    UpdateResultText();
                    PlaceBothAtStart();
                }
            });
            SetupBidirectional(deerInputV, deerSliderV, val =>
            {
                _V = val;
                UpdatePanelTexts();
                if (!_isSimulating)
                {
                    UpdateResultText();
                    PlaceBothAtStart();
                }
            });
            SetupBidirectional(deerInputD, deerSliderD, val =>
            {
                _d = val;
                UpdatePanelTexts();
                if (!_isSimulating)
                {
                    UpdateResultText();
                    PlaceBothAtStart();
                }
            });

            // These defaults reach _a, _V and _d through the change listeners registered above, so
            // the Setup calls must come first. With a=4, V=28 and d=30, the result panel shows
            // t=15 s and S=450 m.
            SetInputAndSlider(tigerInputA, tigerSliderA, 4f);
            SetInputAndSlider(deerInputV, deerSliderV, 28f);
            SetInputAndSlider(deerInputD, deerSliderD, 30f);

            UpdatePanelTexts();
            UpdateResultText();
            ResetSimulation();
        }

        // =====================================================================
        // SIMULATION
        // =====================================================================

        void RunSimulation()
        {
            // Read current input values
            if (float.TryParse(tigerInputA.text, out float tA)) _a = tA;
            // Text that fails to parse leaves the previous value in place.
            if (float.TryParse(deerInputV.text, out float dV)) _V = dV;
            if (float.TryParse(deerInputD.text, out float dd)) _d = dd;

            // a must be positive because the solution divides by a.
            if (_a <= 0f)
            {
                if (catchUpLabel) catchUpLabel.text = " Tiger acceleration must be > 0!";
                return;
            }

            // Solve: at² - 2Vt - 2d = 0  →  t = (V + sqrt(V² + 2ad)) / a
            float discriminant = _V * _V + 2f * _a * _d;
            // With a > 0 the discriminant can only go negative when d is negative. For example,
            // V=0 with a typed d of -5 gives 0 + 2·4·(-5) < 0.
            if (discriminant < 0f)
            {
                if (catchUpLabel) catchUpLabel.text = " No real solution!";
                return;
            }

            // Taking the + root gives the positive time. For example, a=4, V=28, d=30 gives
            // disc=784+240=1024 and sqrt=32, so t=(28+32)/4=15 s and S=0.5·4·15²=450 m.
            _catchTime = (_V + Mathf.Sqrt(discriminant)) / _a;
            _catchDist = 0.5f * _a * _catchTime * _catchTime;

            // Sync physicalMaxX so visualEndX = actual catch-up distance
            physicalMaxX = _catchDist;

            // Push slider values back to inputs (keeps them in sync)
            SetInputAndSlider(tigerInputA, tigerSliderA, _a);
            SetInputAndSlider(deerInputV, deerSliderV, _V);
            SetInputAndSlider(deerInputD, deerSliderD, _d);

            UpdatePanelTexts();
            UpdateResultText();

            // The graph is initialised with 0, the tiger's final speed a·t (60 m/s for a=4, t=15
            // s) and the catch time.
            if (velocityGraph != null)
                velocityGraph.InitializeGraph(0f, _a * _catchTime, _catchTime);

            // Placing after physicalMaxX is updated puts the deer's head start on the run's scale.
            // For example, 30 of 450 m gives x = -8 + 16·(30/450) ≈ -6.93.
            PlaceBothAtStart();
            // This snapshot keeps slider edits made during the run from changing the motion
            // already playing.
            _runA = _a; _runV = _V; _runD = _d;
            _currentTime = 0f;
            _isSimulating = true;

            if (catchUpLabel) catchUpLabel.text = "";
        }

        void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;

            // When elapsed time reaches the catch time, the run ends. Both objects snap to
            // visualEndX, because the catch distance is the scale maximum, and the labels show the
            // exact catch values instead of the last frame's. A catch time of 0 (V=0, d=0) ends on
            // the first frame.
            if (_currentTime >= _catchTime)
            {
                _isSimulating = false;

                // Tiger at catch-up point
                if (tigerTransform)
                    tigerTransform.position = new Vector3(visualEndX, tigerVisualY, _startZ);

                // Deer at catch-up point (caught)
                if (deerTransform)
                    deerTransform.position = new Vector3(visualEndX, deerVisualY, _startZ);

                float tigerFinalV = _runA * _catchTime;
                if (velocityGraph) velocityGraph.UpdateLivePoint(_catchTime, tigerFinalV);
                if (tigerVelocityLabel) tigerVelocityLabel.text = $"Tiger  v = {tigerFinalV:F1} m/s";
                if (deerVelocityLabel) deerVelocityLabel.text = $"Deer   v = {_runV:F1} m/s  (constant)";
                if (timeLabel) timeLabel.text = $"t = {_catchTime:F2} s";
                if (catchUpLabel)
                    catchUpLabel.text =
                        "Tiger caught the Deer!\n" +
                        $"Time     = {_catchTime:F2} s\n" +
                        $"Distance = {_catchDist:F1} m";

                return;
            }

            float t = _currentTime;
            // The tiger covers ½at² from 0, and the deer covers d + Vt from its head start. Both
            // are converted with the run's scale, so they meet at visualEndX.
            float tigerS = 0.5f * _runA * t * t;
            float deerS = _runD + _runV * t;

            if (tigerTransform)
                tigerTransform.position = new Vector3(PhysToVisX(tigerS), tigerVisualY, _startZ);

            if (deerTransform)
                deerTransform.position = new Vector3(PhysToVisX(deerS), deerVisualY, _startZ);

            float tigerV = _runA * t;

            if (velocityGraph) velocityGraph.UpdateLivePoint(t, tigerV);
            if (tigerVelocityLabel) tigerVelocityLabel.text = $"Tiger  v = {tigerV:F1} m/s";
            if (deerVelocityLabel) deerVelocityLabel.text = $"Deer   v = {_runV:F1} m/s  (constant)";
            // Time is shown with one decimal while running and two decimals at the end.
            if (timeLabel) timeLabel.text = $"t = {t:F1} s";
        }

        void ResetSimulation()
        {
            // This runs from OnEnable and the restart button, stopping any run and restoring the
            // 500 m scale before placing the objects. With d=30 the deer then sits at x = -8 +
            // 16·30/500 = -7.04.
            _isSimulating = false;
            _currentTime = 0f;
            physicalMaxX = 500f; // reset scale so labels don't compress
            PlaceBothAtStart();

            if (tigerVelocityLabel) tigerVelocityLabel.text = "";
            if (deerVelocityLabel) deerVelocityLabel.text = "";
            if (timeLabel) timeLabel.text = "";
            if (catchUpLabel) catchUpLabel.text = "";
            // The graph is cleared by initialising it with zeros.
            if (velocityGraph) velocityGraph.InitializeGraph(0f, 0f, 0f);
            UpdatePanelTexts();
            UpdateResultText();
        }

        // =====================================================================
        // HELPERS
        // =====================================================================

        void PlaceBothAtStart()
        {
            // Tiger: starts at visualStartX (no head start)
            if (tigerTransform)
                tigerTransform.position = new Vector3(visualStartX, tigerVisualY, _startZ);

            // Deer: starts at visualStartX + d visual distance (head start)
            if (deerTransform)
            {
                // The deer's start depends on physicalMaxX, so it shifts between the reset layout
                // (500 m scale) and the run layout (catch-distance scale).
                float deerXStart = PhysToVisX(_d); // same scale as tiger
                deerTransform.position = new Vector3(deerXStart, deerVisualY, _startZ);
            }
        }

        void UpdatePanelTexts()
        {
            // The panel texts are TEXDraw markup, where \\ breaks lines and values are printed
            // with one decimal. They refresh even during a run.
            if (tigerInfoTxt)
                tigerInfoTxt.text = @"\underline{\textbf{Tiger}} \\" +
                                    @"u = 0\ \text{m/s} \\" +
                                    @"a = " + _a.ToString("F1") + @"\ \text{m/s}^2 \\" +
                                    @"S_{tiger} = \frac{1}{2}at^2";

            if (deerInfoTxt)
                deerInfoTxt.text = @"\underline{\textbf{Deer}} \\" +
                                   @"V = " + _V.ToString("F1") + @"\ \text{m/s (constant)} \\" +
                                   @"d = " + _d.ToString("F1") + @"\ \text{m (head start)} \\" +
                                   @"S_{deer} = d + Vt";
        }

        void UpdateResultText()
        {
            if (!eq1ExplanationTxt) return;

            // Equation 1: quadratic solution  t = (V + sqrt(V² + 2ad)) / a
            float disc             = _V * _V + 2f * _a * _d;
            // The displayed time falls back to 0 when a ≤ 0 or the discriminant is negative, so
            // the panel shows 0 rather than a division result. It never touches _catchTime.
            float catchTimeDisplay = _a > 0f && disc >= 0f
                                         ? (_V + Mathf.Sqrt(disc)) / _a
                                         : 0f;

            // Equation 2: S = ½at²  (substituting t into tiger distance)
            float catchDistDisplay = 0.5f * _a * catchTimeDisplay * catchTimeDisplay;

            // The steps restate the quadratic with the current a, V and d substituted, then the
            // closed form with the same numbers.
            eq1ExplanationTxt.text =
                @"\quad \Rightarrow \; \mathbf{at^2 - 2Vt - 2d = 0} \\" +
                @"\quad \Rightarrow \; " + _a.ToString("F1") + @"t^2 - 2 \times " + _V.ToString("F1") +
                @"t - 2 \times " + _d.ToString("F1") + @" = 0 \\" +
                @"\quad \Rightarrow \; t = \frac{V + \sqrt{V^2 + 2ad}}{a} \\" +
                @"\quad \Rightarrow \; t = \frac{" + _V.ToString("F1") + @" + \sqrt{" + _V.ToString("F1") +
                @"^2 + 2 \times " + _a.ToString("F1") + @" \times " + _d.ToString("F1") + @"}}{" + _a.ToString("F1") +
                @"}";
            eq1ResultTxt.text =
                @"\quad \Rightarrow \; \boxed{t = " + catchTimeDisplay.ToString("F2") + @"\ \text{s}}";

            eq2ExplanationTxt.text =
                @"\quad \Rightarrow \; \mathbf{S = \frac{1}{2}at^2} \\" +
                @"\quad \Rightarrow \; S = \frac{1}{2} \times " + _a.ToString("F1") + @" \times " +
                catchTimeDisplay.ToString("F2") + @"^2";
            eq2ResultTxt.text =
                @"\quad \Rightarrow \; \boxed{S = " + catchDistDisplay.ToString("F1") + @"\ \text{m}}";
        }

        float PhysToVisX(float physS)
        {
            // A non-positive scale pins every position to the start.
            if (physicalMaxX <= 0f) return visualStartX;
            // Clamping keeps objects inside the visual range. On the 450 m scale, 225 m gives norm
            // 0.5 and x = 0, while anything past 450 m stays at visualEndX.
            float norm = Mathf.Clamp01(physS / physicalMaxX);
            return Mathf.Lerp(visualStartX, visualEndX, norm);
        }

        // =====================================================================
        // SLIDER / INPUT UTILITIES
        // =====================================================================

        private static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            // The text is set to two decimals first. The slider range then widens if needed so
            // slider.value is not clamped; for example, a typed 250 on the 0–200 d slider raises
            // its max to 250.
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
        /// Wires one field pair so that either side drives onValueChange.
        /// </summary>
        private static void SetupBidirectional(TMP_InputField input, Slider slider, Action<float> onValueChange)
        {
            if (!slider || !input) return;

            slider.onValueChanged.AddListener(val =>
            {
                onValueChange(val);
                // Text is not overwritten while the user is typing in the field.
                if (!input.isFocused) input.text = val.ToString("F2");
            });

            input.onValueChanged.AddListener(text =>
            {
                // Partial input that does not parse, such as an empty field or a lone minus, is
                // ignored.
                if (!float.TryParse(text, out float val)) return;
                onValueChange(val);
                // While the field is focused, null is passed so only the slider moves and the
                // typed text is not reformatted mid-entry.
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });

            input.onEndEdit.AddListener(text =>
            {
                // On commit, the text is reformatted to two decimals.
                if (float.TryParse(text, out float v)) input.text = v.ToString("F2");
            });
        }
    }
}
