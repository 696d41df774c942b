/*
 * Animates a catch-up in which a bus runs at constant speed V and a train starts from rest at the
 * same point with acceleration a. Setting ½at² = Vt and dropping the t = 0 root gives the catch
 * time t = 2V/a, and the catch distance is V·t. Input fields and sliders feed _V and _a,
 * refreshing the bus panel and, while no run plays, the result text. RunSimulation solves,
 * snapshots the values and starts the run. Update moves both transforms on a scale where the catch
 * distance maps to visualEndX, then snaps them there and shows the final values.
 */
using System;
using _TALTANOR.Script.Physic.Chapter2Motion;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    public class TrainBusCatchUp : MonoBehaviour
    {
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        [Header("--- Object Transforms ---")]
        public Transform trainTransform;
        public Transform busTransform;

        [Header("--- Visual Scale ---")]
        public float visualStartX = -8f;
        /// <summary>
        /// visualStartX to visualEndX is the on-screen range, and PhysicalToVisualX maps 0 to
        /// _catchDist onto it.
        /// </summary>
        public float visualEndX   =  8f;
        public float physicalMaxS = 3000f;
        /// <summary>
        /// Train and bus both default to Y = 1, so they share a row unless the inspector changes
        /// one.
        /// </summary>
        public float trainVisualY = 1f;
        public float busVisualY   = 1f;

        // =====================================================================
        // BUS PANEL  (leftPlayMode)
        //   Bus has constant velocity V, acceleration = 0
        // =====================================================================
        [Header("=== BUS PANEL ===")]
        public TMP_InputField busInputV;
        public Slider busSliderV;
        [SerializeField] TexDrawLib.TEXDraw busInfoTxt;

        // =====================================================================
        // TRAIN PANEL  (rightPlayMode)
        //   Train starts from REST, acceleration = a
        // =====================================================================
        [Header("=== TRAIN PANEL ===")]
        public TMP_InputField trainInputA;
        public Slider trainSliderA;

        // =====================================================================
        // RESULT PANEL  (animatedResultPanel)  — 2 equations
        // =====================================================================
        [Header("=== RESULT PANEL (2 Equations) ===")]
        [Tooltip("Equation 1 formula:  t = 2V/a")]
        [SerializeField] TexDrawLib.TEXDraw eq1ExplanationTxt;   // solution steps
        [SerializeField] TexDrawLib.TEXDraw eq1ResultTxt;        // boxed t result

        [Tooltip("Equation 2 formula:  S = V·t")]
        [SerializeField] TexDrawLib.TEXDraw eq2ExplanationTxt;   // solution steps
        [SerializeField] TexDrawLib.TEXDraw eq2ResultTxt;        // boxed S result

        [Header("--- Live Labels ---")]
        [SerializeField] TextMeshProUGUI trainVelocityLabel;
        [SerializeField] TextMeshProUGUI busVelocityLabel;
        [SerializeField] TextMeshProUGUI timeLabel;
        [SerializeField] TextMeshProUGUI catchUpLabel;

        [Header("--- Simulation Controls ---")]
        public Button simulateButton;
        public Button restartButton;

        // --- Private state ---
        private float _V;
        private float _a;
        private float _runV, _runA; // the values the playing run was solved with
        /// <summary>
        /// Written only by a successful RunSimulation. _catchDist also sets the display scale, so
        /// it is 0 before the first run and PhysicalToVisualX then returns visualStartX.
        /// </summary>
        private float _catchTime;
        private float _catchDist;
        private float _currentTime;
        private bool  _isSimulating;

        // =====================================================================
        // LIFECYCLE
        // =====================================================================

        void OnEnable()
        {
            // On first activation this runs before Start, so this reset sees _V and _a still at 0.
            // Start resets again once the defaults are loaded.
            ResetSimulation();
        }

        void Start()
        {
            // Listeners are added in Start, which runs once, so they are registered a single time.
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);

            // These are starting ranges only, because SetInputAndSlider widens them for values
            // outside.
            SetupSliderRange(busSliderV,   0f, 300f);
            SetupSliderRange(trainSliderA, 0f,  50f);

            // Callbacks store the value and refresh the bus panel. The result text is re-solved
            // only while no run plays, and the objects are not moved here.
            SetupBidirectional(busInputV, busSliderV, val =>
            {
                _V = val;
                UpdatePanelTexts();
                if (!_isSimulating) UpdateResultText();
            });
            SetupBidirectional(trainInputA, trainSliderA, val =>
            {
                _a = val;
                UpdatePanelTexts();
                if (!_isSimulating) UpdateResultText();
            });

            // Defaults reach _V and _a through the listeners just registered. With V=100 and a=10,
            // t = 2·100/10 = 20 s and S = 100·20 = 2000 m.
            SetInputAndSlider(busInputV,   busSliderV,   100f);
            SetInputAndSlider(trainInputA, trainSliderA,  10f);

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
            if (float.TryParse(busInputV.text,   out float vv)) _V = vv;
            // Text that fails to parse keeps the previous value.
            if (float.TryParse(trainInputA.text, out float aa)) _a = aa;

            // a must be positive because the catch time divides by a.
            if (_a <= 0f)
            {
                if (catchUpLabel) catchUpLabel.text = "⚠ Train acceleration must be > 0!";
                return;
            }

            // Compute catch-up
            _catchTime = 2f * _V / _a;
            // The distance uses the bus side, V·t. The train's ½at² gives the same figure:
            // ½·10·20² = 2000 m. A V of 0 gives t = 0, so the run ends on the first frame.
            _catchDist = _V * _catchTime;

            // Push current slider values back into inputs (keeps them in sync)
            SetInputAndSlider(busInputV,   busSliderV,   _V);
            SetInputAndSlider(trainInputA, trainSliderA, _a);

            UpdatePanelTexts();
            UpdateResultText();

            // The graph is initialised with 0, the train's final speed a·t (200 m/s, twice the
            // bus's 100) and the catch time.
            if (velocityGraph != null)
                velocityGraph.InitializeGraph(0f, _a * _catchTime, _catchTime);

            PlaceBothAtStart();
            _runV = _V; _runA = _a;
            _currentTime  = 0f;
            _isSimulating = true;

            if (catchUpLabel) catchUpLabel.text = "";
        }

        void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;

            // At the catch time both objects snap to the mapped catch distance, which is
            // visualEndX. The labels show the exact catch values rather than the last frame's.
            if (_currentTime >= _catchTime)
            {
                _isSimulating = false;

                float finalVisX = PhysicalToVisualX(_catchDist);
                if (trainTransform)
                    trainTransform.position = new Vector3(finalVisX, trainVisualY, trainTransform.position.z);
                if (busTransform)
                    busTransform.position   = new Vector3(finalVisX, busVisualY,   busTransform.position.z);

                float finalTrainV = _runA * _catchTime;
                if (velocityGraph) velocityGraph.UpdateLivePoint(_catchTime, finalTrainV);
                if (trainVelocityLabel) trainVelocityLabel.text = $"Train  v = {finalTrainV:F1} m/s";
                if (busVelocityLabel)   busVelocityLabel.text   = $"Bus    v = {_runV:F1} m/s  (constant)";
                if (timeLabel)          timeLabel.text          = $"t = {_catchTime:F2} s";
                if (catchUpLabel)
                    catchUpLabel.text =
                        "Train caught the Bus!\n" +
                        $"Time     =  {_catchTime:F2} s\n" +
                        $"Distance =  {_catchDist:F1} m";
                return;
            }

            float t          = _currentTime;
            // The bus covers Vt and the train ½at², so the bus leads until they meet. At t=10 s
            // with the defaults, the bus is at 1000 m (x = 0) and the train at 500 m (x = -4).
            float trainS     = 0.5f * _runA * t * t;
            float busS       = _runV * t;

            // Each transform keeps its own current Z.
            if (trainTransform)
                trainTransform.position = new Vector3(PhysicalToVisualX(trainS), trainVisualY, trainTransform.position.z);
            if (busTransform)
                busTransform.position   = new Vector3(PhysicalToVisualX(busS),   busVisualY,   busTransform.position.z);

            float trainV = _runA * t;

            if (velocityGraph) velocityGraph.UpdateLivePoint(t, trainV);
            if (trainVelocityLabel) trainVelocityLabel.text = $"Train  v = {trainV:F1} m/s";
            if (busVelocityLabel)   busVelocityLabel.text   = $"Bus    v = {_runV:F1} m/s  (constant)";
            // Time shows one decimal while running and two decimals at the end.
            if (timeLabel)          timeLabel.text           = $"t = {t:F1} s";
        }

        void ResetSimulation()
        {
            // Clearing _isSimulating first makes the next Update return at once.
            _isSimulating = false;
            _currentTime  = 0f;
            PlaceBothAtStart();

            if (trainVelocityLabel) trainVelocityLabel.text = "";
            if (busVelocityLabel)   busVelocityLabel.text   = "";
            if (timeLabel)          timeLabel.text          = "";
            if (catchUpLabel)       catchUpLabel.text       = "";
            // Initialising the graph with zeros clears it.
            if (velocityGraph) velocityGraph.InitializeGraph(0f, 0f, 0f);
            UpdatePanelTexts();
            UpdateResultText();
        }

        // =====================================================================
        // HELPERS
        // =====================================================================

        void UpdatePanelTexts()
        {
            // Only the bus panel text is built here, with V printed to one decimal in TEXDraw
            // markup.
            if (busInfoTxt)
                busInfoTxt.text =
                    @"\underline{\textbf{Bus}} \\" +
                    @"u = " + _V.ToString("F1") + @"\ \text{m/s (constant)} \\" +
                    @"a = 0\ \text{m/s}^2 \\" +
                    @"S_{bus} = V \cdot t";
        }

        void UpdateResultText()
        {
            if (!eq1ExplanationTxt) return;

            // The displayed time falls back to 0 when a ≤ 0, so the texts never show a division by
            // zero. _catchTime is not touched.
            float catchTimeDisplay = _a > 0f ? 2f * _V / _a : 0f;
            float catchDistDisplay = _V * catchTimeDisplay;

            // The steps show the formula, then the same formula with V and a substituted.
            eq1ExplanationTxt.text =
                @"\quad \Rightarrow \; \mathbf{t = \frac{2V}{a}} \\" +
                @"\quad \Rightarrow \; t = \frac{2 \times " + _V.ToString("F1") + @"}{" + _a.ToString("F1") + @"}";
            eq1ResultTxt.text =
                @"\quad \Rightarrow \; \boxed{t = " + catchTimeDisplay.ToString("F2") + @"\ \text{s}}";

            eq2ExplanationTxt.text =
                @"\quad \Rightarrow \; \mathbf{S = V \times t} \\" +
                @"\quad \Rightarrow \; S = " + _V.ToString("F1") + @" \times " + catchTimeDisplay.ToString("F2");
            eq2ResultTxt.text =
                @"\quad \Rightarrow \; \boxed{S = " + catchDistDisplay.ToString("F1") + @"\ \text{m}}";
        }

        float PhysicalToVisualX(float physS)
        {
            // Before the first successful run _catchDist is 0, so every position maps to
            // visualStartX.
            if (_catchDist <= 0f) return visualStartX;
            // norm is 1 at the catch distance. With the defaults, 1000 of 2000 m gives norm 0.5
            // and x = 0.
            float norm = physS / _catchDist;
            return Mathf.Lerp(visualStartX, visualEndX, norm);
        }

        void PlaceBothAtStart()
        {
            // Both objects start at visualStartX with no head start, and each keeps its own Z.
            if (trainTransform)
                trainTransform.position = new Vector3(visualStartX, trainVisualY, trainTransform.position.z);
            if (busTransform)
                busTransform.position   = new Vector3(visualStartX, busVisualY,   busTransform.position.z);
        }

        // =====================================================================
        // SLIDER / INPUT UTILITIES
        // =====================================================================

        private static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            // The text is set to two decimals first, then the slider range widens for out-of-range
            // values so slider.value is not clamped. For example, V=350 raises the bus max from
            // 300 to 350.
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

        /// <summary>Connects Slider ↔ TMP_InputField events manually.</summary>
        private static void SetupBidirectional(TMP_InputField input, Slider slider, Action<float> onValueChange)
        {
            if (!slider || !input) return;

            // Slider moved → update input + callback
            slider.onValueChanged.AddListener(val =>
            {
                onValueChange(val);
                // Text is not rewritten while the user is typing in the field.
                if (!input.isFocused) input.text = val.ToString("F2");
            });

            // Input typed → update slider + callback
            input.onValueChanged.AddListener(text =>
            {
                // Partial text that does not parse, such as an empty field, "-" or ".", is ignored
                // until it parses.
                if (!float.TryParse(text, out float val)) return;
                onValueChange(val);
                // Passing null while the field is focused moves only the slider, leaving the typed
                // text as it is.
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });

            // Input committed → format display
            input.onEndEdit.AddListener(text =>
            {
                // Reformats the text to two decimals once editing ends.
                if (float.TryParse(text, out float v)) input.text = v.ToString("F2");
            });
        }
    }
}
