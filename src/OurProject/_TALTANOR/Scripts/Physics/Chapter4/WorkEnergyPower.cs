/*
 * Drives an interactive work calculator with four modes picked from a dropdown. The modes are a
 * push from rest over a distance and time, a change of speed, a change of speed over a distance,
 * and motion at constant speed using W = mgS. Paired input fields and sliders write mass, speeds,
 * distance and time into private fields, and each change rebuilds TeX panels with the formula, the
 * substituted values and the resulting work. Pressing simulate computes work, duration and start
 * and end speeds, and Update then moves the active mode's model by the elapsed fraction and writes
 * live speed and time labels. Changing mode swaps the visible model and background, shows only
 * that mode's inputs, loads its defaults and resets the run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter4
{
    public class WorkEnergyPower : MonoBehaviour
    {
        /// <summary>
        /// Gravitational acceleration in m/s², used only by mode 3 in both the work result and the
        /// result panel, where it is also written literally as 9.8.
        /// </summary>
        private const float G = 9.8f;
        /// <summary>
        /// Hex colour strings passed into TeX \color groups, so each quantity keeps one colour in
        /// both its symbol and its substituted value.
        /// </summary>
        private const string ColM      = "#38BDF8";
        private const string ColU      = "#22C35D";
        private const string ColV      = "#FF4C00";
        private const string ColS      = "#DFFF00";
        private const string ColT      = "#F97316";
        private const string ColVc     = "#00EDFD";
        private const string ColResult = "#FFFFFF";

        // ── Per-mode scene setup ──────────────────────────────────────────────
        [System.Serializable]
        public struct ModeScene
        {
            [Tooltip("The 3-D model / character that moves during simulation.")]
            public GameObject model;
            [Tooltip("The background object shown only for this mode.")]
            public GameObject background;
        }

        [Header("═══  Per-Mode Scene Pairs  ═══")]
        public ModeScene carScene;
        public ModeScene ballScene;
        public ModeScene trainScene;
        public ModeScene boxScene;

        /// <summary>
        /// World Y for the car, ball and train paths, and the rest height the ball bounces up from;
        /// the box in mode 3 uses boxStartY and boxEndY instead.
        /// </summary>
        public float objectVisualY;

        /// <summary>
        /// Transform of the current mode's model, or null when that model is unassigned or the mode
        /// is outside 0–3, in which case placing and animating do nothing.
        /// </summary>
        private Transform _activeTransform;
        /// <summary>
        /// Model's own Z, captured when the mode is chosen so every reposition keeps it, and so the
        /// train's sway is an offset from it.
        /// </summary>
        private float _startZ;

        [Header("--- Visual Scale ---")]
        public float visualStartX = -8f;
        public float visualEndX   =  8f;

        [Tooltip("How high the ball bounces at its peak (world units)")]
        public float ballBounceHeight = 2f;
        [Tooltip("How many bounces the ball does across the full path")]
        public float ballBounceCount = 3f;

        [Tooltip("Max Z sway for the train (world units)")]
        public float trainSwayAmount = 0.08f;
        [Tooltip("How fast the train sways side to side")]
        public float trainSwaySpeed = 18f;

        [Tooltip("Y position where the box starts (ground level)")]
        public float boxStartY = -2f;
        [Tooltip("Y position where the box ends (lifted height)")]
        public float boxEndY = 2f;

        [Header("--- Mode ---")]
        public TMP_Dropdown modeDropdown;

        [Header("=== INPUTS ===")]
        public TMP_InputField  inputM;
        public Slider          sliderM;

        public TMP_InputField  inputU;
        public Slider          sliderU;

        public TMP_InputField  inputV;
        public Slider          sliderV;

        public TMP_InputField  inputS;
        public Slider          sliderS;

        public TMP_InputField  inputT;
        public Slider          sliderT;

        public TMP_InputField  inputVconst;
        public Slider          sliderVconst;

        [Header("=== Example Label ===")]
        [SerializeField] private TextMeshProUGUI exampleLabel;

        [Header("=== PANEL INFO ===")]
        [SerializeField] private TexDrawLib.TEXDraw panelInfoTxt;

        [Header("=== RESULT PANEL ===")]
        [SerializeField] private TexDrawLib.TEXDraw eq1ExplanationTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq1ResultTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq2ExplanationTxt;
        [SerializeField] private TexDrawLib.TEXDraw eq2ResultTxt;

        [Header("--- Live Labels ---")]
        [SerializeField] private TextMeshProUGUI velocityLabel;
        [SerializeField] private TextMeshProUGUI workLabel;
        [SerializeField] private TextMeshProUGUI timeLabel;

        [Header("--- Simulation Controls ---")]
        public Button simulateButton;
        public Button restartButton;

        /// <summary>
        /// Current input values, written by the input and slider callbacks and by SetModeDefaults;
        /// RunSimulation reads them once per run.
        /// </summary>
        private float _m, _u, _v, _s, _t, _vConst;
        private float _work;

        /// <summary>
        /// Run parameters fixed by RunSimulation: playback length in seconds and the speeds that
        /// the live speed label interpolates between.
        /// </summary>
        private float _simDuration;
        private float _simStartV;
        private float _simEndV;

        private float _currentTime     = 0f;
        internal bool _isSimulating    = false;
        /// <summary>
        /// Last values written to the live labels; -1 makes the first frame of a run always write
        /// both labels.
        /// </summary>
        private float _lastDispTime    = -1f;
        private float _lastDispVel     = -1f;
        /// <summary>
        /// Starts at -1 so the first OnModeChanged call from Start is never skipped by the
        /// same-mode check.
        /// </summary>
        private int   _activeMode      = -1;

        private string _symM, _symU, _symV, _symS, _symT, _symVC;

        /// <summary>
        /// Wraps a letter in a TeX colour group, for example Sym(ColM, "m") gives {\color{...}m}
        /// with ColM's hex inside.
        /// </summary>
        private static string Sym(string hex, string letter) =>
            "{\\color{" + hex + "}" + letter + "}";

        /// <summary>
        /// Same colour group as Sym but for a number formatted to one decimal, so 2.5 becomes 2.5
        /// and 4 becomes 4.0.
        /// </summary>
        private static string Val(string hex, float v) =>
            "{\\color{" + hex + "}" + v.ToString("F1") + "}";

        private static string Num(float v) => v.ToString("F1");

        private void Awake()
        {
            // Builds the coloured symbols once, since they never change while values are rebuilt
            // on every refresh.
            _symM  = Sym(ColM, "m");
            _symU  = Sym(ColU, "u");
            _symV  = Sym(ColV, "v");
            _symS  = Sym(ColS, "S");
            _symT  = Sym(ColT, "t");
            _symVC = Sym(ColVc, "V");
        }

        /// <summary>
        /// Runs on every enable; on the first enable it comes before Start, so no model is assigned
        /// yet and no mode is active, and only the labels are cleared.
        /// </summary>
        private void OnEnable()  => ResetSimulation();

        private void Start()
        {
            simulateButton?.onClick.AddListener(RunSimulation);
            restartButton?.onClick.AddListener(ResetSimulation);
            modeDropdown?.onValueChanged.AddListener(OnModeChanged);

            // Sets initial slider ranges; typing a value outside a range later widens it in
            // SetupBidirectional.
            SetupSliderRange(sliderM, 0f, 100f);
            SetupSliderRange(sliderU, 0f, 100f);
            SetupSliderRange(sliderV, 0f, 100f);
            SetupSliderRange(sliderS, 0f, 500f);
            SetupSliderRange(sliderT, 0f, 60f);
            SetupSliderRange(sliderVconst, 0f, 100f);

            // Each callback stores the value and rebuilds the panels; RefreshUI itself does
            // nothing while a run is playing.
            SetupBidirectional(inputM,      sliderM,      (val) => { _m = val; RefreshUI(); });
            SetupBidirectional(inputU,      sliderU,      (val) => { _u = val; RefreshUI(); });
            SetupBidirectional(inputV,      sliderV,      (val) => { _v = val; RefreshUI(); });
            SetupBidirectional(inputS,      sliderS,      (val) => { _s = val; RefreshUI(); });
            SetupBidirectional(inputT,      sliderT,      (val) => { _t = val; RefreshUI(); });
            SetupBidirectional(inputVconst, sliderVconst, (val) => { _vConst = val; RefreshUI(); });

            // Without a dropdown the component falls back to mode 0.
            OnModeChanged(modeDropdown != null ? modeDropdown.value : 0);
        }

        private void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;
            // Fraction of the run done, clamped to 0–1. With a zero duration the first positive
            // deltaTime gives infinity, which clamps to 1, so the run ends on its first frame.
            float ratio = Mathf.Clamp01(_currentTime / _simDuration);

            AnimateActiveObject(ratio);
            UpdateLiveReadouts(ratio);

            // The run stops once the fraction reaches 1, and only then is the work value shown;
            // RunSimulation clears it at the start.
            if (ratio >= 1f)
            {
                _isSimulating = false;
                if (workLabel) workLabel.text = $"W = {_work:F1} J";
            }
        }

        private void OnModeChanged(int mode)
        {
            // Ignores a repeat of the current mode so its values are not overwritten with
            // defaults.
            if (_activeMode == mode) return;
            _activeMode = mode;

            ApplySceneVisibility(carScene,   mode == 0);
            ApplySceneVisibility(ballScene,  mode == 1);
            ApplySceneVisibility(trainScene, mode == 2);
            ApplySceneVisibility(boxScene,   mode == 3);

            ModeScene newScene = GetScene(mode);
            // Picks the new model's transform and records its Z before any repositioning.
            _activeTransform = newScene.model != null ? newScene.model.transform : null;
            _startZ = _activeTransform != null ? _activeTransform.position.z : 0f;

            // Shows every input group first so groups hidden by the previous mode come back, then
            // the switch hides the ones this mode does not use.
            SetGroupActive(inputM, sliderM, true);
            SetGroupActive(inputU, sliderU, true);
            SetGroupActive(inputV, sliderV, true);
            SetGroupActive(inputS, sliderS, true);
            SetGroupActive(inputT, sliderT, true);
            SetGroupActive(inputVconst, sliderVconst, true);

            switch (mode)
            {
                case 0:
                    SetGroupActive(inputU, sliderU, false);
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputVconst, sliderVconst, false);
                    // Example text for each mode is stored in a legacy glyph encoding and is shown
                    // as is.
                    SetModeDefaults(m: 10f, u: 0f, v: 0f, s: 50f, t: 5f, vc: 0f);
                    if (exampleLabel) exampleLabel.text = "10 †KwR f‡ii GKwU e¯‘‡K w¯’i Ae¯’v n‡Z mgZ¡i‡Y Pj‡Z ïiæ Kiv‡bv n‡jv| e¯‘wU 5 †m‡KÛ G 50 wgUvi `~iZ¡ AwZµg K‡i| e¯‘i K…Z KvR KZ?";
                    break;

                case 1:
                    SetGroupActive(inputS, sliderS, false);
                    SetGroupActive(inputT, sliderT, false);
                    SetGroupActive(inputVconst, sliderVconst, false);
                    SetModeDefaults(m: 1f, u: 5f, v: 25f, s: 0f, t: 0f, vc: 0f);
                    if (exampleLabel) exampleLabel.text = "1 †KwR f‡ii †Kv‡bv e¯‘i †eM 5 †m‡K‡Û 5 wgUvi/‡m‡KÛ †_‡K 25 wgUvi/‡m‡KÛ nq| GB †eM cwieZ©‡b e¯‘wUi K…Z Kv‡Ri cwigvY wbY©q Ki|";
                    break;

                case 2:
                    SetGroupActive(inputT, sliderT, false);
                    SetGroupActive(inputVconst, sliderVconst, false);
                    SetModeDefaults(m: 10f, u: 10f, v: 30f, s: 50f, t: 0f, vc: 0f);
                    if (exampleLabel) exampleLabel.text = "10 †KwR f‡ii GKwU e¯‘i †eM 10 wgUvi/‡m‡KÛ †_‡K 50 wgUvi AwZµ‡gi ci 30 wgUvi/‡m‡KÛ n‡j e¯‘wU wK cwigvY KvR m¤úbœ K‡i?";
                    break;

                case 3:
                    SetGroupActive(inputU, sliderU, false);
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputS, sliderS, false);
                    SetModeDefaults(m: 10f, u: 0f, v: 0f, s: 0f, t: 10f, vc: 10f);
                    if (exampleLabel) exampleLabel.text = "10 †KwR f‡ii e¯‘i Ici IR‡bi mgvb ej cÖ‡qv‡M 10 wgUvi/‡m‡KÛ mg‡e‡M Pj‡Z _vK‡j 10 †m‡KÛ ci K…ZKvR KZ?";
                    break;
            }

            // Places the new model at its start and rebuilds the panels with the defaults just
            // loaded.
            ResetSimulation();
        }

        private static void ApplySceneVisibility(ModeScene scene, bool visible)
        {
            SetObjectActive(scene.model, visible);
            SetObjectActive(scene.background, visible);
        }

        /// <summary>
        /// Modes outside 0–3 give an empty ModeScene with null objects.
        /// </summary>
        private ModeScene GetScene(int mode) => mode switch
        {
            0 => carScene,
            1 => ballScene,
            2 => trainScene,
            3 => boxScene,
            _ => default
        };

        private void RunSimulation()
        {
            switch (_activeMode)
            {
                case 0:
                    // a = 2S/t² from S = ½at² with u = 0; defaults S = 50, t = 5 give a = 4, W =
                    // 10 × 4 × 50 = 2000 J and an end speed of 20 m/s. A zero t gives a = 0 rather
                    // than dividing.
                    float accel0 = _t > 0 ? (2f * _s) / (_t * _t) : 0f;
                    _work        = _m * accel0 * _s;
                    _simDuration = _t;
                    _simStartV   = 0f;
                    _simEndV     = accel0 * _t;
                    break;

                case 1:
                    // Work as change in kinetic energy; defaults m = 1, u = 5, v = 25 give 0.5 × 1
                    // × (625 − 25) = 300 J. Playback length is a fixed 5 s whatever the inputs.
                    _work        = 0.5f * _m * (_v * _v - _u * _u);
                    _simDuration = 5f;
                    _simStartV   = _u;
                    _simEndV     = _v;
                    break;

                case 2:
                    _work        = 0.5f * _m * (_v * _v - _u * _u);
                    // Playback time is distance over average speed; defaults u = 10, v = 30, S =
                    // 50 give 50 / 20 = 2.5 s, with W = 0.5 × 10 × (900 − 100) = 4000 J. A
                    // non-positive average falls back to 5 s.
                    float avgV   = (_u + _v) / 2f;
                    _simDuration = avgV > 0 ? (_s / avgV) : 5f;
                    _simStartV   = _u;
                    _simEndV     = _v;
                    break;

                case 3:
                    // Distance is V × t, so defaults m = 10, V = 10, t = 10 give 10 × 9.8 × 100 =
                    // 9800 J; speed stays constant, so the live label shows V throughout.
                    _work        = _m * G * _vConst * _t;
                    _simDuration = _t;
                    _simStartV   = _vConst;
                    _simEndV     = _vConst;
                    break;
            }

            // Resets position and counters before starting, so pressing simulate during a run
            // restarts it from the beginning.
            PlaceAtStart();
            _currentTime   = 0f;
            _lastDispTime  = -1f;
            _lastDispVel   = -1f;
            _isSimulating  = true;
            if (workLabel) workLabel.text = string.Empty;
        }

        private void ResetSimulation()
        {
            // Stops first so that RefreshUI, which is skipped while a run plays, rebuilds the
            // panels.
            _isSimulating = false;
            _currentTime  = 0f;
            PlaceAtStart();
            if (velocityLabel) velocityLabel.text = string.Empty;
            if (timeLabel)     timeLabel.text     = string.Empty;
            if (workLabel)     workLabel.text     = string.Empty;
            RefreshUI();
        }

        // ── Object Animation ──────────────────────────────────────────────────

        private void AnimateActiveObject(float ratio)
        {
            if (!_activeTransform) return;

            switch (_activeMode)
            {
                case 0:
                    // Car moves linearly in X with the fraction, not with the computed
                    // acceleration.
                    float x0 = Mathf.Lerp(visualStartX, visualEndX, ratio);
                    _activeTransform.position = new Vector3(x0, objectVisualY, _startZ);
                    break;

                case 1:
                    float x1 = Mathf.Lerp(visualStartX, visualEndX, ratio);
                    float bounceAngle = Mathf.PI * ratio * ballBounceCount;
                    // sin² makes arches that touch the rest height at multiples of
                    // 1/ballBounceCount; with 3 bounces the ball lands at fractions 0, 1/3, 2/3
                    // and 1 and peaks ballBounceHeight above objectVisualY.
                    float y1 = objectVisualY + ballBounceHeight * Mathf.Pow(Mathf.Sin(bounceAngle), 2);
                    _activeTransform.position = new Vector3(x1, y1, _startZ);
                    break;

                case 2:
                    float x2 = Mathf.Lerp(visualStartX, visualEndX, ratio);
                    // Sway follows elapsed seconds rather than the fraction, so its rate is the
                    // same for any run length and the final Z can sit off _startZ until the next
                    // reset.
                    float sway = trainSwayAmount * Mathf.Sin(_currentTime * trainSwaySpeed);
                    _activeTransform.position = new Vector3(x2, objectVisualY, _startZ + sway);
                    break;

                case 3:
                    // Box rises straight up at the midpoint of the horizontal range.
                    float y3 = Mathf.Lerp(boxStartY, boxEndY, ratio);
                    _activeTransform.position = new Vector3((visualStartX + visualEndX) * 0.5f, y3, _startZ);
                    break;
            }
        }

        private void PlaceAtStart()
        {
            if (!_activeTransform) return;
            // Start pose mirrors frame zero of AnimateActiveObject: the box at the bottom of the
            // centre line, the other models at the left end.
            if (_activeMode == 3)
                _activeTransform.position = new Vector3((visualStartX + visualEndX) * 0.5f, boxStartY, _startZ);
            else
                _activeTransform.position = new Vector3(visualStartX, objectVisualY, _startZ);
        }

        private void UpdateLiveReadouts(float ratio)
        {
            // Both values are rounded to one decimal, and a label is rewritten only when its
            // rounded value changes, so the text is not reassigned every frame.
            float liveVelocity = Mathf.Round(Mathf.Lerp(_simStartV, _simEndV, ratio) * 10f) / 10f;
            float liveTime     = Mathf.Round(_currentTime * 10f) / 10f;

            if (Mathf.Abs(liveVelocity - _lastDispVel) > 0.01f)
            {
                _lastDispVel = liveVelocity;
                if (velocityLabel) velocityLabel.text = $"v = {liveVelocity:F1} m/s";
            }

            if (Mathf.Abs(liveTime - _lastDispTime) > 0.01f)
            {
                _lastDispTime = liveTime;
                if (timeLabel) timeLabel.text = $"t = {liveTime:F1} s";
            }
        }

        private void RefreshUI()
        {
            // Skipped during a run so the formulas stay matched to the values the run started
            // with; only these two of the four-plus panels are checked for assignment.
            if (_isSimulating || panelInfoTxt == null || eq1ExplanationTxt == null) return;

            string mVal  = Val(ColM,  _m);
            string uVal  = Val(ColU,  _u);
            string vVal  = Val(ColV,  _v);
            string sVal  = Val(ColS,  _s);
            string tVal  = Val(ColT,  _t);
            string vcVal = Val(ColVc, _vConst);

            switch (_activeMode)
            {
                // First panel lists the formula chain and the given values the mode uses.
                case 0:
                    panelInfoTxt.text =
                        "\\textbf{W = FS} \\\\ " +
                        "\\Rightarrow \\textbf{W = mas} " + "\\quad [\\because F = ma] \\\\ " +
                        _symM + " = " + mVal + "\\ \\text{kg} \\\\ " +
                        _symS + " = " + sVal + "\\ \\text{m} \\\\ " +
                        _symT + " = " + tVal + "\\ \\text{s}";
                    break;

                case 1:
                    panelInfoTxt.text =
                        "\\textbf{W = FS} \\\\ " +
                        "\\Rightarrow \\textbf{W = mas} " + "\\quad [\\because F = ma] \\\\ " +
                        _symM + " = " + mVal + "\\ \\text{kg} \\\\ " +
                        _symU + " = " + uVal + "\\ \\text{m/s} \\\\ " +
                        _symV + " = " + vVal + "\\ \\text{m/s}";
                    break;

                case 2:
                    panelInfoTxt.text =
                        "\\textbf{W = mas} \\\\ " +
                        _symM + " = " + mVal + "\\ \\text{kg} \\\\ " +
                        _symU + " = " + uVal + "\\ \\text{m/s} \\\\ " +
                        _symV + " = " + vVal + "\\ \\text{m/s} \\\\ " +
                        _symS + " = " + sVal + "\\ \\text{m}";
                    break;

                case 3:
                    panelInfoTxt.text =
                        "\\textbf{W = FS} \\\\ " +
                        "\\Rightarrow \\textbf{W = mgS} " + "\\quad [\\because F = mg] \\\\ " +
                        _symM  + " = " + mVal  + "\\ \\text{kg} \\\\ " +
                        _symVC + " = " + vcVal + "\\ \\text{m/s} \\\\ " +
                        _symT  + " = " + tVal  + "\\ \\text{s}";
                    break;
            }

            switch (_activeMode)
            {
                case 0:
                {
                    // Repeats RunSimulation's calculation so the panel matches before the run; the
                    // acceleration prints with two decimals in the result but one decimal in the
                    // substituted line, so 4 shows as 4.00 and 4.0.
                    float accel = _t > 0 ? (2f * _s) / (_t * _t) : 0f;
                    float workA = _m * accel * _s;

                    string accelVal  = Val(ColResult, accel);

                    eq1ExplanationTxt.text =
                        "\\quad \\mathbf{S = ut + \\tfrac{1}{2}at^2} \\\\ " +
                        "\\quad \\Rightarrow \\mathbf{a = \\dfrac{2S}{t^2}} " + "\\quad [\\because u = 0] \\\\ " +
                        "\\quad \\Rightarrow a = \\dfrac{2 \\times " + sVal + "}{" + tVal + "^2}";
                    eq1ResultTxt.text =
                        "\\quad a = " + accel.ToString("F2") + "\\ \\text{m/s}^2";

                    eq2ExplanationTxt.text =
                        "\\quad \\Rightarrow \\mathbf{W = m \\times a \\times S} \\\\ " +
                        "\\quad \\Rightarrow W = " + mVal + " \\times " + accelVal + " \\times " + sVal;
                    eq2ResultTxt.text =
                        "\\quad \\Rightarrow \\boxed{W = " + workA.ToString("F1") + "\\ \\text{J}}";
                    break;
                }

                case 1:
                case 2:
                {
                    // Modes 1 and 2 share this panel: as = (v² − u²) / 2 and W = m × as, so u = 5,
                    // v = 25, m = 1 give as = 300 and W = 300 J.
                    float aTimesS = (_v * _v - _u * _u) / 2f;
                    float workA = _m * aTimesS;

                    string aTimesSVal = Val(ColResult, aTimesS);

                    eq1ExplanationTxt.text =
                        "\\quad \\mathbf{v^2 = u^2 + 2as} \\\\ " +
                        "\\quad \\Rightarrow 2as = v^2 - u^2 \\\\ " +
                        "\\quad \\Rightarrow as = \\dfrac{v^2 - u^2}{2} \\\\ " +
                        "\\quad \\Rightarrow as = \\dfrac{" + vVal + "^2 - " + uVal + "^2}{2}";
                    eq1ResultTxt.text =
                        "\\quad as = " + aTimesS.ToString("F1");

                    eq2ExplanationTxt.text =
                        "\\quad \\Rightarrow \\mathbf{W = mas} \\\\ " +
                        "\\quad \\Rightarrow W = " + mVal + " \\times " + aTimesSVal;
                    eq2ResultTxt.text =
                        "\\quad \\boxed{W = " + workA.ToString("F1") + "\\ \\text{J}}";
                    break;
                }

                case 3:
                {
                    // Works out distance from constant speed and time, then W = mgS; V = 10, t =
                    // 10 give S = 100 m.
                    float dist  = _vConst * _t;
                    float workA = _m     * G * dist;

                    string distVal   = Val(ColResult, dist);

                    eq1ExplanationTxt.text =
                        "\\quad \\Rightarrow \\mathbf{S = Vt} \\\\ " +
                        "\\quad \\Rightarrow S = " + vcVal + " \\times " + tVal;
                    eq1ResultTxt.text =
                        "\\quad S = " + dist.ToString("F1") + "\\ \\text{m}";

                    eq2ExplanationTxt.text =
                        "\\quad \\Rightarrow \\mathbf{W = mgS} \\\\ " +
                        "\\quad \\Rightarrow W = " + mVal + " \\times 9.8 \\times " + distVal;
                    eq2ResultTxt.text =
                        "\\quad \\boxed{W = " + workA.ToString("F1") + "\\ \\text{J}}";
                    break;
                }
            }
        }

        private static void SetObjectActive(GameObject obj, bool state)
        {
            if (obj != null) obj.SetActive(state);
        }

        private static void SetGroupActive(TMP_InputField input, Slider slider, bool state)
        {
            // Hides the control's parent if it has one, so a label grouped with the control hides
            // along with it; otherwise it hides the control itself.
            if (input != null)
                (input.transform.parent?.gameObject ?? input.gameObject).SetActive(state);
            if (slider != null)
                (slider.transform.parent?.gameObject ?? slider.gameObject).SetActive(state);
        }

        private static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        /// <summary>
        /// Links a field and slider so either edits the value, and uses the non-notifying setters
        /// so neither one feeds back into the other.
        /// </summary>
        private static void SetupBidirectional(TMP_InputField input, Slider slider, System.Action<float> onValueChange)
        {
            if (!slider || !input) return;

            slider.onValueChanged.AddListener((val) =>
            {
                onValueChange(val);
                // Leaves the text alone while the user is typing, so a slider change does not
                // replace what is being typed.
                if (!input.isFocused)
                    input.SetTextWithoutNotify(val.ToString("F2"));
            });

            input.onValueChanged.AddListener((text) =>
            {
                // Text that does not parse, such as an empty field or a lone minus sign, is
                // ignored and the last value stays.
                if (!float.TryParse(text, out float val)) return;

                // Widens the slider to include a typed value; typing 150 for mass raises the
                // maximum from 100 to 150.
                if (val > slider.maxValue) slider.maxValue = val;
                if (val < slider.minValue) slider.minValue = val;

                slider.SetValueWithoutNotify(val);
                onValueChange(val);
            });

            // Once editing ends, the text is rewritten in two-decimal form, so 7 becomes 7.00.
            input.onEndEdit.AddListener((text) =>
            {
                if (float.TryParse(text, out float val))
                    input.SetTextWithoutNotify(val.ToString("F2"));
            });
        }

        /// <summary>
        /// Writes the fields and controls without notifications, so no callbacks or refreshes fire
        /// per value; OnModeChanged rebuilds the panels once afterwards through ResetSimulation.
        /// </summary>
        private void SetModeDefaults(float m, float u, float v, float s, float t, float vc)
        {
            _m = m; _u = u; _v = v; _s = s; _t = t; _vConst = vc;

            SetSafeUI(inputM, sliderM, m);
            SetSafeUI(inputU, sliderU, u);
            SetSafeUI(inputV, sliderV, v);
            SetSafeUI(inputS, sliderS, s);
            SetSafeUI(inputT, sliderT, t);
            SetSafeUI(inputVconst, sliderVconst, vc);
        }

        private static void SetSafeUI(TMP_InputField input, Slider slider, float value)
        {
            // Sets the slider before its range can be widened, so a default outside the current
            // range is clamped there while the text still shows the full value.
            slider?.SetValueWithoutNotify(value);
            input?.SetTextWithoutNotify(value.ToString("F2"));
        }
    }
}
