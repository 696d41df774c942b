/*
 * Simulates two buses that start side by side, where bus 2 starts faster and bus 1 accelerates
 * harder, and shows when and where bus 1 catches up. Each bus's u and a come from a slider paired
 * with an input field. Both feed the same fields, which refresh the info panels and, when no run
 * is playing, the result panels. RunSimulation validates and solves t = 2(u2 − u1)/(a1 − a2) and S
 * = u1t + ½a1t², copies the inputs into run values and starts the clock. Update then moves both
 * buses by their SUVAT positions, scaled so S spans the visual range, and snaps them to the
 * meeting point once the clock reaches the catch time; ResetSimulation stops a run and clears the
 * readouts.
 */
using TexDrawLib;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using _TALTANOR.Script.Physic.Chapter2Motion;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    /// <summary>
    /// The buttons, and the three result texts other than eq1ExplanationTxt, are used without their
    /// own null check, so they must be assigned whenever eq1ExplanationTxt is.
    /// </summary>
    public class TwoBusesCatchUp : MonoBehaviour
    {
        /* =======================================================================
         * TwoBusesCatchUp
         * ---------------
         *   - Two sliders + inputs (u, a) per bus
         *   - One info panel per bus plus two result panels showing the
         *     reference formula and the substituted values
         *   - VelocityGraphUI + live velocity readouts via UpdateLivePoint(t, v)
         * ======================================================================= */

        /* -----------------------------------------------------------------------
         * GRAPH SYSTEM
         * --------------------------------------------------------------------- */
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        /// <summary>
        /// Only the x of each transform is driven; z is kept from the transform and y comes from
        /// bus1VisualY or bus2VisualY.
        /// </summary>
        [Header("--- Object Transforms ---")]
        public Transform bus1Transform;
        public Transform bus2Transform;

        /* -----------------------------------------------------------------------
         * BUS 1  IS PANEL  (user-tunable u1, a1)
         * --------------------------------------------------------------------- */
        [Header("=== BUS 1 PANEL ===")]
        public TMP_InputField bus1InputU;
        public Slider bus1SliderU;

        public TMP_InputField bus1InputA;
        public Slider bus1SliderA;

        [SerializeField]
        private TEXDraw bus1InfoTxt;

        /* -----------------------------------------------------------------------
         * BUS 2  IS PANEL  (user-tunable u2, a2)
         * --------------------------------------------------------------------- */
        [Header("=== BUS 2 PANEL ===")]
        public TMP_InputField bus2InputU;
        public Slider bus2SliderU;

        public TMP_InputField bus2InputA;
        public Slider bus2SliderA;

        [SerializeField]
        private TEXDraw bus2InfoTxt;

        /* -----------------------------------------------------------------------
         * RESULT PANEL  (CatchUp :  t = 2(u2-u1)/(a1-a2)  and  S = u1 t + 1/2 a1 t^2)
         * --------------------------------------------------------------------- */
        [Header("=== RESULT PANEL (2 Equations) ===")]

        [Tooltip("Equation 1:  t = 2(u₂ - u₁) / (a₁ - a₂)")]
        [SerializeField]
        private TEXDraw eq1ExplanationTxt;

        [SerializeField]
        private TEXDraw eq1ResultTxt;

        [Tooltip("Equation 2:  S = u₁t + ½a₁t²")]
        [SerializeField]
        private TEXDraw eq2ExplanationTxt;

        [SerializeField]
        private TEXDraw eq2ResultTxt;

        /* -----------------------------------------------------------------------
         * LIVE LABELS  (per-bus velocity + time + catch message)
         * --------------------------------------------------------------------- */
        [Header("--- Live Labels ---")]
        [SerializeField]
        private TextMeshProUGUI bus1VelocityLabel;
        [SerializeField]
        private TextMeshProUGUI bus2VelocityLabel;
        [SerializeField]
        private TextMeshProUGUI timeLabel;
        [SerializeField]
        private TextMeshProUGUI catchUpLabel;

        /* -----------------------------------------------------------------------
         * SIMULATION CONTROLS
         * --------------------------------------------------------------------- */
        [Header("--- Simulation Controls ---")]
        public Button simulateButton;
        public Button restartButton;

        /* -----------------------------------------------------------------------
         * Visual scale (so our big SUVAT-based distances fit on screen).
         * --------------------------------------------------------------------- */
        [Header("--- Visual Scale ---")]
        public float visualStartX = -8f;
        /// <summary>
        /// Physical distance 0 maps to visualStartX and the catch distance maps to visualEndX, in
        /// world units.
        /// </summary>
        public float visualEndX   =  8f;
        public float bus1VisualY  =  1f;     // where bus 1 sits on screen
        public float bus2VisualY  = -1f;     // where bus 2 sits on screen

        /* -----------------------------------------------------------------------
         * INTERNAL STATE
         * --------------------------------------------------------------------- */
        private float _u1, _a1;
        private float _u2, _a2;
        /// <summary>
        /// Copied from _u1.._a2 only when a run starts, so slider edits during a run change the
        /// panels but not the motion already playing.
        /// </summary>
        private float _runU1, _runA1, _runU2, _runA2; // the values the playing run was solved with
        /// <summary>
        /// Holds the last successful solve; a rejected RunSimulation leaves it unchanged.
        /// </summary>
        private float _catchTime;
        /// <summary>
        /// Also the scale for PhysicalToVisualX, so it must be set before buses are positioned
        /// during a run.
        /// </summary>
        private float _catchDist;
        /// <summary>
        /// Seconds since the run started, advanced by Time.deltaTime in Update.
        /// </summary>
        private float _currentTime;
        private bool  _isSimulating;

        private float _uiUpdateTimer;
        private const float UiUpdateInterval = 0.1f;

        /* -----------------------------------------------------------------------
         * INIT
         * --------------------------------------------------------------------- */
        void OnEnable()
        {
            // On first activation OnEnable runs before Start, so the fields are still zero here;
            // Start calls ResetSimulation again once the defaults are in.
            ResetSimulation();     // Reset simulation when scene becomes active
        }

        void Start()
        {
            // ==== Wire Buttons ====
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);

            // ==== Wire Sliders + Inputs ====
            SetupSliderRange(bus1SliderU,  0f, 100f);
            // Ranges are set before the listeners and initial values; SetInputAndSlider widens
            // them later if a value falls outside.
            SetupSliderRange(bus1SliderA,  0f,  20f);
            SetupSliderRange(bus2SliderU,  0f, 100f);
            SetupSliderRange(bus2SliderA,  0f,  20f);

            // Each callback stores its value and redraws the info panel. The result panel
            // refreshes only when no run is playing, so during a run it keeps showing the solution
            // being animated.
            SetupBidirectional(bus1InputU, bus1SliderU, val => { _u1 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
            SetupBidirectional(bus1InputA, bus1SliderA, val => { _a1 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
            SetupBidirectional(bus2InputU, bus2SliderU, val => { _u2 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
            SetupBidirectional(bus2InputA, bus2SliderA, val => { _a2 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });

            // ==== Initial Values ====
            SetInputAndSlider(bus1InputU, bus1SliderU, 5f);    // Bus 1 currently travelling 5 m/s
            // The listeners wired above fire on these writes and store the defaults in _u1.._a2.
            SetInputAndSlider(bus1InputA, bus1SliderA, 3f);    // Bus 1 accelerating 3 m/s²
            SetInputAndSlider(bus2InputU, bus2SliderU, 10f);   // Bus 2 at 10 m/s
            SetInputAndSlider(bus2InputA, bus2SliderA, 2f);    // Bus 2 slow accel 2 m/s²

            // With the defaults, t = 2(10 − 5)/(3 − 2) = 10 s and S = 5×10 + ½×3×10² = 200 m.
            UpdatePanelTexts();
            UpdateResultText();
            ResetSimulation();
        }

        /* -----------------------------------------------------------------------
         * RUN SIMULATION  -- solves the catch-up equations and animates.
         * --------------------------------------------------------------------- */
        void RunSimulation()
        {
            // ---- Read the latest typed values ----
            if (float.TryParse(bus1InputU.text, out float typedU1)) _u1 = typedU1;
            // Typed text is re-read so a value still being edited counts; text that fails to parse
            // keeps the previous field value.
            if (float.TryParse(bus1InputA.text, out float typedA1)) _a1 = typedA1;
            if (float.TryParse(bus2InputU.text, out float typedU2)) _u2 = typedU2;
            if (float.TryParse(bus2InputA.text, out float typedA2)) _a2 = typedA2;

            // ---- Equation 1: 2(u2 - u1) / (a1 - a2) ----
            float tDenom  = _a1 - _a2;
            float tNum    = _u2 - _u1;

            // These checks keep t positive: a1 must exceed a2 or the gap never closes, and u2 must
            // exceed u1 or bus 1 is never behind. On either failure the method returns before
            // touching the catch values or run state, so a run already playing carries on.
            if (tDenom <= 0f) { if (catchUpLabel) catchUpLabel.text = "Bus 1 acceleration must be > Bus 2"; return; }
            if (tNum  <= 0f) { if (catchUpLabel) catchUpLabel.text = " Bus 2 initial velocity must be > Bus 1!"; return; }
            // With equal starting points, u1t + ½a1t² = u2t + ½a2t² has the nonzero root t = 2(u2
            // − u1)/(a1 − a2).
            _catchTime = (2f * tNum) / tDenom;

            // ---- Equation 2: u1 t + 0.5 * a1 * t^2 ----
            _catchDist = _u1 * _catchTime + 0.5f * _a1 * _catchTime * _catchTime;

            // Re-push sliders to ensure they match the latest editable values
            SetInputAndSlider(bus1InputU, bus1SliderU, _u1);
            // Writes the parsed values back to both controls, reformatted to two decimals,
            // widening a slider's range if a typed value lies outside it.
            SetInputAndSlider(bus1InputA, bus1SliderA, _a1);
            SetInputAndSlider(bus2InputU, bus2SliderU, _u2);
            SetInputAndSlider(bus2InputA, bus2SliderA, _a2);

            UpdatePanelTexts();
            UpdateResultText();

            // ---- Initialize Velocity Graph ----
            if (velocityGraph != null)
                velocityGraph.InitializeGraph(_u1, _u1 + _a1 * _catchTime, _catchTime);

            // The graph above gets bus 1's start and end velocity over the catch time, 5 to 35 m/s
            // across 10 s for the defaults; the buses return to visualStartX before the clock
            // starts.
            PlaceBothAtStart();
            _runU1 = _u1; _runA1 = _a1; _runU2 = _u2; _runA2 = _a2;
            _currentTime  = 0f;
            _isSimulating = true;

            if (catchUpLabel) catchUpLabel.text = "";
        }

        /* -----------------------------------------------------------------------
         * UPDATE  -- per-frame integration, visual position + velocity UI.
         * --------------------------------------------------------------------- */
        void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;
            // The last frame usually overshoots _catchTime, so the end state uses _catchTime
            // instead of _currentTime. This puts both buses exactly on the meeting point and the
            // readouts on exact values.
            if (_currentTime >= _catchTime)
            {
                _isSimulating = false;

                // Snap to exact meeting position.
                float finalVisualX = PhysicalToVisualX(_catchDist);
                if (bus1Transform)
                    bus1Transform.position = new Vector3(finalVisualX, bus1VisualY, bus1Transform.position.z);
                if (bus2Transform)
                    bus2Transform.position = new Vector3(finalVisualX, bus2VisualY, bus2Transform.position.z);

                // For the defaults these are 35 and 30 m/s: bus 1 ends faster, as a1 > a2
                // requires.
                float finalV1 = _runU1 + _runA1 * _catchTime;
                float finalV2 = _runU2 + _runA2 * _catchTime;

                // Only bus 1's velocity is plotted; bus 2 appears only in its label.
                if (velocityGraph) velocityGraph.UpdateLivePoint(_catchTime, finalV1);

                if (bus1VelocityLabel) bus1VelocityLabel.text = $"Bus 1  v = {finalV1:F1} m/s";
                if (bus2VelocityLabel) bus2VelocityLabel.text = $"Bus 2  v = {finalV2:F1} m/s";
                if (timeLabel)         timeLabel.text         = $"t = {_catchTime:F2} s";
                if (catchUpLabel)      catchUpLabel.text      =
                    $"Bus 1 caught Bus 2!\n" +
                    $"Time     = {_catchTime:F2} s\n" +
                    $"Distance = {_catchDist:F1} m";
                return;
            }

            // Use real SUVAT positions in physics units.
            float t = _currentTime;
            // Both buses start at s = 0. With the defaults at t = 5 s, s1 = 62.5 m and s2 = 75 m,
            // so bus 2 leads until the catch.
            float s1 = _runU1 * t + 0.5f * _runA1 * t * t;
            float s2 = _runU2 * t + 0.5f * _runA2 * t * t;

            // Map physical positions to visual positions (scaled to fit screen).
            if (bus1Transform)
                bus1Transform.position = new Vector3(PhysicalToVisualX(s1), bus1VisualY, bus1Transform.position.z);
            if (bus2Transform)
                bus2Transform.position = new Vector3(PhysicalToVisualX(s2), bus2VisualY, bus2Transform.position.z);

            // Velocity readouts and graph update (every frame).
            float v1 = _runU1 + _runA1 * t;
            float v2 = _runU2 + _runA2 * t;
            if (velocityGraph)      velocityGraph.UpdateLivePoint(t, v1);
            if (bus1VelocityLabel)  bus1VelocityLabel.text = $"Bus 1  v = {v1:F1} m/s";
            if (bus2VelocityLabel)  bus2VelocityLabel.text = $"Bus 2  v = {v2:F1} m/s";
            // Time shows one decimal while running and two decimals in the final readout.
            if (timeLabel)          timeLabel.text         = $"t = {t:F1} s";
        }

        /* -----------------------------------------------------------------------
         * RESET
         * --------------------------------------------------------------------- */
        void ResetSimulation()
        {
            // Clearing _isSimulating first stops Update from moving the buses placed below.
            _isSimulating = false;
            _currentTime  = 0f;

            PlaceBothAtStart();

            if (bus1VelocityLabel) bus1VelocityLabel.text = "";
            if (bus2VelocityLabel) bus2VelocityLabel.text = "";
            if (timeLabel)         timeLabel.text         = "";
            if (catchUpLabel)      catchUpLabel.text      = "";

            if (velocityGraph) velocityGraph.InitializeGraph(0f, 0f, 0f);

            UpdatePanelTexts();
            UpdateResultText();
        }

        /* -----------------------------------------------------------------------
         * UPDATE PANEL TEXTS  (per-bus values + motion formula)
         * --------------------------------------------------------------------- */
        void UpdatePanelTexts()
        {
            // Bus 1 IS panel
            if (bus1InfoTxt)
            {
                // Verbatim interpolated strings keep the TeX backslashes literal, and doubled
                // braces become single TeX braces; values appear with one decimal.
                string txt = $@"\underline{{\textbf{{Bus 1}}}} \\" +
                             $@"u_1 = {_u1:F1}\ \text{{m/s}} \\" +
                             $@"a_1 = {_a1:F1}\ \text{{m/s}}^2 \\" +
                             $@"S_1 = u_1 t + \frac{{1}}{{2}} a_1 t^2";
                bus1InfoTxt.text = txt;
            }

            // Bus 2 IS panel
            if (bus2InfoTxt)
            {
                string txt = $@"\underline{{\textbf{{Bus 2}}}} \\" +
                             $@"u_2 = {_u2:F1}\ \text{{m/s}} \\" +
                             $@"a_2 = {_a2:F1}\ \text{{m/s}}^2 \\" +
                             $@"S_2 = u_2 t + \frac{{1}}{{2}} a_2 t^2";
                bus2InfoTxt.text = txt;
            }
        }

        /* -----------------------------------------------------------------------
         * UPDATE RESULT TEXT  (2 SUVAT Equations, reference + substituted)
         *  Eq 1 :  t = 2(u2 - u1) / (a1 - a2)
         *  Eq 2 :  S = u1 t + 1/2 a1 t^2
         * --------------------------------------------------------------------- */
        void UpdateResultText()
        {
            // All four result texts are filled together, guarded by eq1ExplanationTxt alone.
            if (!eq1ExplanationTxt) return;

            float num = _u2 - _u1;
            float denom = _a1 - _a2;

            // When a1 ≤ a2 no catch exists, so the panel shows t = 0, and therefore S = 0, instead
            // of dividing by zero or by a negative value.
            float t = denom > 0 ? (2f * num) / denom : 0f;
            float S = _u1 * t + 0.5f * _a1 * t * t;

            // ---- Eq 1 reference + substituted ----
            string eq1Ref = $@"\quad \Rightarrow \; \mathbf{{t = \frac{{2(u_2 - u_1)}}{{a_1 - a_2}}}} \\" +
                            $@"\quad \Rightarrow \; t = \frac{{2({_u2:F1} - {_u1:F1})}}{{{_a1:F1} - {_a2:F1}}}";
            eq1ExplanationTxt.text = eq1Ref;
            // Time is boxed with two decimals, matching the t substituted into Eq 2.
            eq1ResultTxt.text      = $@"\quad \Rightarrow \; \boxed{{t = {t:F2}\ \text{{s}}}}";

            // ---- Eq 2 reference + substituted ----
            string eq2Ref = $@"\quad \Rightarrow \; \mathbf{{S = u_1 t + \frac{{1}}{{2}} a_1 t^2}} \\" +
                            $@"\quad \Rightarrow \; S = {_u1:F1} \times {t:F2} + \frac{{1}}{{2}} \times {_a1:F1} \times {t:F2}^2";
            eq2ExplanationTxt.text = eq2Ref;
            eq2ResultTxt.text      = $@"\quad \Rightarrow \; \boxed{{S = {S:F1}\ \text{{m}}}}";
        }

        /* -----------------------------------------------------------------------
         * COORDINATE MAPPING  -- physical s -> visual x (linear, clamped)
         * --------------------------------------------------------------------- */
        float PhysicalToVisualX(float physS)
        {
            // Before any valid solve _catchDist is 0, so every position maps to the start instead
            // of dividing by zero.
            if (_catchDist <= 0f) return visualStartX;
            float frac = physS / _catchDist;
            // Mathf.Lerp clamps frac to 0–1, so distances past the catch distance stay at
            // visualEndX. For example, 100 m of 200 m gives frac 0.5 and x = 0 with the default
            // range.
            return Mathf.Lerp(visualStartX, visualEndX, frac);
        }

        void PlaceBothAtStart()
        {
            if (bus1Transform)
                bus1Transform.position = new Vector3(visualStartX, bus1VisualY, bus1Transform.position.z);
            if (bus2Transform)
                bus2Transform.position = new Vector3(visualStartX, bus2VisualY, bus2Transform.position.z);
        }

        /* =======================================================================
         * CONFIGURATION HELPERS
         * --------------------------------------------------------------------- */
        static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            // A null input is skipped, which lets a caller update only the slider.
            if (input) input.text = value.ToString("F2");
            if (!slider) return;
            // Out-of-range values widen the slider rather than being clamped; a typed u of 150
            // raises maxValue from 100 to 150.
            if (value > slider.maxValue) slider.maxValue = value;
            if (value < slider.minValue) slider.minValue = value;
            slider.value = value;
        }

        static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        static void SetupBidirectional(TMP_InputField input, Slider slider, System.Action<float> onValueChange)
        {
            // Both controls must be present, otherwise neither listener is wired for this value.
            if (!slider || !input) return;

            slider.onValueChanged.AddListener(val =>
            {
                onValueChange(val);
                // Text is rewritten only when the field is not focused, so dragging the slider
                // updates the field without overwriting text the user is typing.
                if (!input.isFocused) input.text = val.ToString("F2");
            });

            input.onValueChanged.AddListener(text =>
            {
                // Partial entries, such as an empty field or a lone minus sign, don't parse and
                // are ignored until they form a number.
                if (!float.TryParse(text, out float val)) return;
                onValueChange(val);
                // This sets slider.value, which fires the slider listener and calls onValueChange
                // a second time with the same value. The focused field's text is left as typed.
                SetInputAndSlider(input.isFocused ? null : input, slider, val);
            });

            input.onEndEdit.AddListener(text =>
            {
                // Once editing ends the field is normalized to two decimals; unparseable text is
                // left as typed.
                if (float.TryParse(text, out float val)) input.text = val.ToString("F2");
            });
        }
    }
}
