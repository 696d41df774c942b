/*
 * Drives a Unity scene in which a ball is thrown straight up, and shows its potential energy E_p =
 * mgh for one of five cases picked from a dropdown: after time t, at maximum height, at half of
 * maximum height, at a given height, or at a given speed v. Paired input fields and sliders write
 * into the cached fields _m, _u, _v, _t and _h, and RefreshUI redraws the worked equations from
 * them while the ball is at rest. RunSimulation solves for the target height and the time to reach
 * it, then Update moves the ball over a fixed real-time duration. During the run, height and time
 * readouts update, and the final energy appears once the ball arrives. Changing the mode loads
 * that case's default numbers and calls ResetSimulation, which puts the ball back on the ground
 * and refreshes the equations.
 */
using System;
using TexDrawLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter4
{
    /// <summary>
    /// The scene holds one ball, and physics heights run from 0 to H_max = u²/2g. That range is
    /// scaled linearly onto world Y between groundY and peakY, so the visible climb always fills
    /// the same span whatever the launch speed.
    /// </summary>
    public class PotentialEnergyUpwards : MonoBehaviour
    {
        // ──────────────────────────────────────────────────────────────────────
        // CONSTANTS & COLORS
        // ──────────────────────────────────────────────────────────────────────
        private const float G = 9.8f;
        /// <summary>
        /// These hex colour strings go into TEXDraw \color commands through Sym and Var, so each
        /// quantity's symbol and its number share one colour in every equation panel.
        /// </summary>
        private const string ColM = "FF6B6B";
        private const string ColU = "4ECDC4";
        private const string ColV = "B084CC";
        private const string ColT = "FFD93D";
        private const string ColH = "95E1D3";
        private const string ColG = "C8A2C8";
        private const string ColEp = "F38181";
        private const string ColResult = "FFA500";

        // ──────────────────────────────────────────────────────────────────────
        // INSPECTOR — Resources
        // ──────────────────────────────────────────────────────────────────────
        [Header("Ball Object")]
        public GameObject ballObject;
        /// <summary>
        /// ballX and ballZ only place the optional ruler and marker lines; the ball itself keeps
        /// its own x and z when moved.
        /// </summary>
        public float ballX = 0f;
        public float ballZ = 0f;
        [Header("World-Space Positions")]
        [Tooltip("Y-coordinate of the ground line in world space.")]
        public float groundY = -3f;
        /// <summary>
        /// The maximum height H_max maps to this Y, and the ground maps to groundY.
        /// </summary>
        [Tooltip("Y-coordinate of the top of the height ruler in world space.")]
        public float peakY = 3f;
        [Header("Optional Visual Aids (disabled by default)")]
        [Tooltip("Vertical line showing ball's current height. Disabled by default.")]
        public LineRenderer heightRuler;
        [Tooltip("Horizontal marker at the measurement height. Disabled by default.")]
        public LineRenderer measurementMarker;
        [Tooltip("Toggle to show the optional visuals if needed for debugging.")]
        public bool showVisualAids = false;

        // ──────────────────────────────────────────────────────────────────────
        // INSPECTOR — UI
        // ──────────────────────────────────────────────────────────────────────
        [Header("UI — Mode")]
        public TMP_Dropdown modeDropdown;

        [Header("UI — Inputs")]
        public TMP_InputField inputM; public Slider sliderM;
        public TMP_InputField inputU; public Slider sliderU;
        public TMP_InputField inputV; public Slider sliderV;
        public TMP_InputField inputT; public Slider sliderT;
        public TMP_InputField inputH; public Slider sliderH;

        [Header("UI — Text Panels")]
        [SerializeField] private TextMeshProUGUI exampleLabel;
        /// <summary>
        /// These TEXDraw panels receive the equation strings built in RefreshUI; panelInfoTxt lists
        /// the givens, and eq1/eq2 hold the two solution steps.
        /// </summary>
        [SerializeField] private TEXDraw panelInfoTxt;
        [SerializeField] private TEXDraw eq1ExplanationTxt;
        [SerializeField] private TEXDraw eq1ResultTxt;
        [SerializeField] private TEXDraw eq2ExplanationTxt;
        [SerializeField] private TEXDraw eq2ResultTxt;

        [Header("UI — Live Readouts")]
        [SerializeField] private TextMeshProUGUI heightLabel;
        /// <summary>
        /// epLabel stays blank during a run and is filled only when the ball reaches its target
        /// height.
        /// </summary>
        [SerializeField] private TextMeshProUGUI epLabel;
        [SerializeField] private TextMeshProUGUI timeLabel;

        [Header("UI — Buttons")]
        public Button simulateButton;
        public Button restartButton;

        [Header("Animation")]
        [Tooltip("Seconds the ball takes to rise from ground to its measurement height.")]
        public float animationDuration = 2.5f;

        // ──────────────────────────────────────────────────────────────────────
        // INTERNALS
        // ──────────────────────────────────────────────────────────────────────
        private float _m, _u, _v, _t, _h, _ep;

        // Physics-computed values (cache for animation)
        private float _physicsMaxH;   // H_max = u²/2g
        /// <summary>
        /// ResetSimulation also sets this field through ComputeMeasureHeightPreview, so the marker
        /// line is correct before any run.
        /// </summary>
        private float _physicsMeasureH; // where the user asked to measure P.E.
        private float _physicsTimeToMeasure; // time to reach _physicsMeasureH going up
        private float _physicsU; // launch speed the running animation was computed for

        // Animation
        private float _simDuration;
        /// <summary>
        /// Seconds elapsed in the current run; Update divides it by _simDuration to get the 0–1
        /// progress ratio.
        /// </summary>
        private float _currentTime;
        private bool _isSimulating;
        /// <summary>
        /// _epShown guards the final energy text so it is written once per run; RunSimulation and
        /// ResetSimulation clear it.
        /// </summary>
        private bool _epShown;

        private string _symM, _symG, _symH, _symU, _symV, _symT, _symEp;
        /// <summary>
        /// Last values shown in the readouts; the MinValue start makes the first comparison in
        /// UpdateLiveReadouts always pass, so the labels fill on the first frame.
        /// </summary>
        private float _lastDispH = float.MinValue;
        private float _lastDispT = float.MinValue;
        /// <summary>
        /// Starting at -1 ensures the first OnModeChanged call from Start is never skipped by its
        /// same-mode check, even when the dropdown value is 0.
        /// </summary>
        private int _activeMode = -1;
        private Transform _ballTr;

        // ──────────────────────────────────────────────────────────────────────
        // UNITY LIFECYCLE
        // ──────────────────────────────────────────────────────────────────────
        void Awake()
        {
            // The coloured symbol strings are built once here and reused in every RefreshUI call.
            _symM = Sym(ColM, "m"); _symG = Sym(ColG, "g"); _symH = Sym(ColH, "h");
            _symU = Sym(ColU, "u"); _symV = Sym(ColV, "v"); _symT = Sym(ColT, "t");
            _symEp = Sym(ColEp, "E_p");

            if (ballObject != null) _ballTr = ballObject.transform;

            // The optional lines start hidden unless showVisualAids is set; UpdateHeightRuler and
            // UpdateMeasurementMarker apply the same flag again on every update.
            if (heightRuler != null) heightRuler.enabled = showVisualAids;
            if (measurementMarker != null) measurementMarker.enabled = showVisualAids;
        }

        /// <summary>
        /// On the first enable this runs before Start, while _activeMode is still -1, so the
        /// preview height is 0 and the ball sits on the ground.
        /// </summary>
        void OnEnable() => ResetSimulation();

        void Start()
        {
            // Null-conditional calls let the scene omit any of these controls without throwing.
            simulateButton?.onClick.AddListener(RunSimulation);
            restartButton?.onClick.AddListener(ResetSimulation);
            modeDropdown?.onValueChanged.AddListener(OnModeChanged);

            // These are starting ranges only; typing a value outside a range in the paired input
            // field widens that slider (see SetupBidirectional).
            SetupSliderRange(sliderM, 0f, 100f);
            SetupSliderRange(sliderU, 0f, 200f);
            SetupSliderRange(sliderV, 0f, 200f);
            SetupSliderRange(sliderT, 0f, 60f);
            SetupSliderRange(sliderH, 0f, 500f);

            // Each callback stores the new value and redraws the equations; RefreshUI does nothing
            // while a run is in progress.
            SetupBidirectional(inputM, sliderM, val => { _m = val; RefreshUI(); });
            SetupBidirectional(inputU, sliderU, val => { _u = val; RefreshUI(); });
            SetupBidirectional(inputV, sliderV, val => { _v = val; RefreshUI(); });
            SetupBidirectional(inputT, sliderT, val => { _t = val; RefreshUI(); });
            SetupBidirectional(inputH, sliderH, val => { _h = val; RefreshUI(); });

            // This call applies the first mode's defaults and resets the scene; without a
            // dropdown, mode 0 is used.
            OnModeChanged(modeDropdown != null ? modeDropdown.value : 0);
        }

        void Update()
        {
            // Nothing animates until RunSimulation sets _isSimulating.
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;
            float ratio = Mathf.Clamp01(_currentTime / _simDuration);   // 0→1 as ball rises

            // The ball is moved before the readouts are updated, and both use the same ratio, so
            // the labels match the ball's position in that frame.
            AnimateBall(ratio);
            UpdateLiveReadouts(ratio);

            if (ratio >= 1f)
            {
                // When the clock passes the duration, the run stops and the ball snaps to the
                // exact target height, so the last frame leaves no gap from a capped ratio.
                _isSimulating = false;
                // Snap to final position
                SetBallToHeight(_physicsMeasureH);
                // The energy was computed in RunSimulation; here it is only revealed once the ball
                // arrives.
                if (!_epShown && epLabel)
                {
                    epLabel.text = $"E_p = {Num(_ep)} J";
                    _epShown = true;
                }
            }
        }

        // ──────────────────────────────────────────────────────────────────────
        // MODE MANAGEMENT
        // ──────────────────────────────────────────────────────────────────────
        void OnModeChanged(int mode)
        {
            // Reselecting the current mode keeps the user's values instead of reloading the
            // defaults.
            if (_activeMode == mode) return;
            _activeMode = mode;

            // Every input row is shown first, then each case hides the rows its formula does not
            // use, so rows hidden by the previous mode do not stay hidden.
            SetGroupActive(inputM, sliderM, true);
            SetGroupActive(inputU, sliderU, true);
            SetGroupActive(inputV, sliderV, true);
            SetGroupActive(inputT, sliderT, true);
            SetGroupActive(inputH, sliderH, true);

            switch (mode)
            {
                case 0: // Scenario 1: At time t
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputH, sliderH, false);
                    // The arguments are in the order m, u, v, t, h; for example, mode 0 loads m =
                    // 2 kg, u = 40 m/s and t = 2 s.
                    SetModeDefaults(2f, 40f, 0f, 2f, 0f);
                    if (exampleLabel) exampleLabel.text = "2 †KwR f‡ii GKwU e¯‘‡K 40 wgUvi/‡m‡KÛ †e‡M Lvov Dc‡ii w`‡K wb‡¶c Ki‡j 2 †m‡KÛ ci wefe kw³ KZ?";
                    break;

                case 1: // Scenario 2: Max Height
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputT, sliderT, false);
                    SetGroupActive(inputH, sliderH, false);
                    SetModeDefaults(2f, 49f, 0f, 0f, 0f);
                    if (exampleLabel) exampleLabel.text = "2 †KwR f‡ii GKwU e¯‘‡K 49 wgUvi/‡m‡KÛ †e‡M Lvov Dc‡ii w`‡K wb‡¶c Ki‡j m‡e©v”P D”PZvq wefe kw³ KZ?";
                    break;

                case 2: // Scenario 3: Half of Max Height
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputT, sliderT, false);
                    SetGroupActive(inputH, sliderH, false);
                    SetModeDefaults(2f, 49f, 0f, 0f, 0f);
                    if (exampleLabel) exampleLabel.text = "2 †KwR f‡ii GKwU e¯‘‡K 49 wgUvi/‡m‡KÛ †e‡M Lvov Dc‡ii w`‡K wb‡¶c Ki‡j m‡e©v”P D”PZvi A‡a©K D”PZvq wefe kw³ KZ?";
                    break;

                case 3: // Scenario 4: Height H
                    SetGroupActive(inputV, sliderV, false);
                    SetGroupActive(inputT, sliderT, false);
                    SetModeDefaults(3f, 49f, 0f, 0f, 80f);
                    if (exampleLabel) exampleLabel.text = "3 †KwR f‡ii GKwU e¯‘‡K 49 wgUvi/‡m‡KÛ †e‡M Lvov Dc‡ii w`‡K wb‡¶c Ki‡j 80 wgUvi D”PZvq e¯‘i wefe kw³ KZ?";
                    break;

                case 4: // Scenario 5: Velocity v
                    SetGroupActive(inputT, sliderT, false);
                    SetGroupActive(inputH, sliderH, false);
                    SetModeDefaults(3f, 49f, 19.6f, 0f, 0f);
                    if (exampleLabel) exampleLabel.text = "3 †KwR f‡ii GKwU e¯‘‡K 49 wgUvi/‡m‡KÛ †e‡M Lvov Dc‡ii w`‡K wb‡¶c Kiv n‡j e¯‘wUi †e‡Mi gvb hLb 19.6 wgUvi/‡m‡KÛ ZLb wefe kw³ KZ?";
                    break;
            }
            // The reset repositions the ball for the new values and redraws the equations, because
            // SetModeDefaults writes the controls without firing their callbacks.
            ResetSimulation();
        }

        // ──────────────────────────────────────────────────────────────────────
        // SIMULATION
        // ──────────────────────────────────────────────────────────────────────
        void RunSimulation()
        {
            // Compute physics truth
            _physicsMaxH = (_u * _u) / (2f * G);
            _physicsU = _u;

            switch (_activeMode)
            {
                case 0: // t-time scenario
                    // Capping t at u/g keeps the measurement on the way up. Example: u = 40, t = 2
                    // gives tTop ≈ 4.08 s, so t stays 2 and h = 40·2 − 4.9·4 = 60.4 m, which makes
                    // E_p = 2·9.8·60.4 ≈ 1183.84 J.
                    float tTop = _u / G; // time to max height
                    float clampedT = Mathf.Min(_t, tTop);
                    _physicsMeasureH = Mathf.Max(_u * clampedT - 4.9f * clampedT * clampedT, 0f);
                    _physicsTimeToMeasure = clampedT;
                    break;

                case 1: // Max height
                    _physicsMeasureH = _physicsMaxH;
                    // Example: u = 49 gives H_max = 2401 / 19.6 = 122.5 m, reached after 49 / 9.8
                    // = 5 s, so with m = 2 the energy is E_p = 2401 J.
                    _physicsTimeToMeasure = _u / G;
                    break;

                case 2: // Half of max height (H/2)
                    _physicsMeasureH = _physicsMaxH / 2f;
                    // Example: u = 49 gives h = 61.25 m; TimeToHeight returns about 1.46 s, and
                    // E_p for m = 2 is 1200.5 J.
                    _physicsTimeToMeasure = TimeToHeight(_physicsMeasureH);
                    break;

                case 3: // Height H (given)
                    // A height above the peak is lowered to H_max, so the ball is never asked to
                    // reach a height it cannot.
                    _physicsMeasureH = Mathf.Min(_h, _physicsMaxH); // cap at max
                    _physicsTimeToMeasure = TimeToHeight(_physicsMeasureH);
                    break;

                case 4: // Velocity v at some height
                    // h = (u² - v²) / 2g
                    float hForV = Mathf.Max((_u * _u - _v * _v) / (2f * G), 0f);
                    // Example: u = 49, v = 19.6 gives h = (2401 − 384.16) / 19.6 ≈ 102.9 m, the
                    // time is (49 − 19.6) / 9.8 = 3 s, and for m = 3 the energy is E_p ≈ 3025.26
                    // J.
                    _physicsMeasureH = Mathf.Min(hForV, _physicsMaxH);
                    // This assumes the ball is still rising, so v ≤ u. If v > u the time is
                    // floored at zero, as the height is.
                    _physicsTimeToMeasure = Mathf.Max((_u - _v) / G, 0f);
                    break;
            }

            // Ep = m*g*h
            _ep = _m * G * _physicsMeasureH;

            // A floor of half a second keeps the ratio in Update from dividing by zero or racing
            // when animationDuration is set to 0 or less.
            _simDuration = Mathf.Max(animationDuration, 0.5f);
            // The ball and marker are placed before the run starts, so the first animated frame
            // moves from the ground.
            PlaceAtStart();
            UpdateMeasurementMarker();
            _currentTime = 0f;
            // Resetting the cached readouts forces both labels to redraw on the first frame of the
            // new run.
            _lastDispH = float.MinValue; _lastDispT = float.MinValue;
            _epShown = false;
            _isSimulating = true;

            if (epLabel) epLabel.text = string.Empty;
            if (heightLabel) heightLabel.text = string.Empty;
            if (timeLabel) timeLabel.text = string.Empty;
        }

        /// <summary>
        /// Given target height h on the way up, solve for time: h = u*t - 4.9*t²
        /// We return the ASCENDING root (smaller positive root).
        /// </summary>
        float TimeToHeight(float targetH)
        {
            // Quadratic: 4.9t² - u*t + h = 0
            float disc = _u * _u - 4f * 4.9f * 1f * targetH; // u² - 4(4.9)(h)
            // A negative discriminant means the height is never reached on this throw, so the time
            // to the top (u/g) is returned instead.
            if (disc < 0f) return _u / G; // target above max height: use time to top
            // Example: u = 49, h = 80 gives disc = 2401 − 19.6·80 = 833, √833 ≈ 28.86, and t = (49
            // − 28.86) / 9.8 ≈ 2.06 s.
            return (_u - Mathf.Sqrt(disc)) / (2f * 4.9f); // ascending root
        }

        void ResetSimulation()
        {
            // Stopping the run first matters, because RefreshUI below does nothing while
            // _isSimulating is true.
            _isSimulating = false;
            _currentTime = 0f;
            _epShown = false;
            // H_max must be refreshed before the ball and marker are placed, because
            // MapHeightToWorldY scales every height by it.
            _physicsMaxH = (_u * _u) / (2f * G);
            _physicsMeasureH = ComputeMeasureHeightPreview();
            PlaceAtStart();
            UpdateMeasurementMarker();

            if (heightLabel) heightLabel.text = string.Empty;
            if (epLabel) epLabel.text = string.Empty;
            if (timeLabel) timeLabel.text = string.Empty;
            RefreshUI();
        }

        /// <summary>
        /// Gives the same target height as RunSimulation for each mode, without computing a time or
        /// energy, so the measurement marker can be shown at rest. Any mode outside 0–4 (including
        /// -1 before Start) gives 0.
        /// </summary>
        float ComputeMeasureHeightPreview()
        {
            float physH = (_u * _u) / (2f * G);
            switch (_activeMode)
            {
                case 0:
                    float tTop = _u / G;
                    float ct = Mathf.Min(_t, tTop);
                    return Mathf.Max(_u * ct - 4.9f * ct * ct, 0f);
                case 1:
                    return physH;
                case 2:
                    return physH / 2f;
                case 3:
                    return Mathf.Min(_h, physH);
                case 4:
                    // Speeds with v ≥ u give a height of 0, and the result is also capped at
                    // H_max.
                    return Mathf.Min(Mathf.Max((_u * _u - _v * _v) / (2f * G), 0f), physH);
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Given ratio in [0,1], return physics height.
        /// Time runs linearly from 0 to _physicsTimeToMeasure and the height follows h = ut - 4.9t²,
        /// capped at _physicsMeasureH.
        /// </summary>
        float GetPhysicsHeightAt(float ratio)
        {
            // At near-zero launch speed the ball stays on the ground, which also avoids tiny time
            // values. The speed is the one the run was computed for, so a slider moved mid-run
            // does not bend the path.
            if (_physicsU <= 0.01f) return 0f;
            // Time grows linearly with the ratio, but height follows the parabola, so the ball
            // slows as it nears the target, as a real ball does.
            float t = ratio * _physicsTimeToMeasure;
            return Mathf.Min(Mathf.Max(_physicsU * t - 4.9f * t * t, 0f), _physicsMeasureH);
        }

        // ──────────────────────────────────────────────────────────────────────
        // BALL & RULER
        // ──────────────────────────────────────────────────────────────────────
        void AnimateBall(float ratio)
        {
            if (!_ballTr) return;
            SetBallToHeight(GetPhysicsHeightAt(ratio));
        }

        void SetBallToHeight(float physH)
        {
            if (!_ballTr) return;
            float worldY = MapHeightToWorldY(physH);
            // The ball keeps its current x and z, and only Y is driven by the physics height.
            _ballTr.position = new Vector3(ballObject.transform.position.x, worldY, ballObject.transform.position.z);
            UpdateHeightRuler(worldY);
        }

        float MapHeightToWorldY(float physH)
        {
            // Example: groundY = -3, peakY = 3, H_max = 122.5 and h = 61.25 give t = 0.5, which
            // puts the ball at world Y = 0. The 0.01 floor avoids dividing by zero when u = 0.
            float maxH = Mathf.Max(_physicsMaxH, 0.01f);
            float t = Mathf.Clamp01(physH / maxH);
            return Mathf.Lerp(groundY, peakY, t);
        }

        void PlaceAtStart()
        {
            if (!_ballTr) return;
            _ballTr.position = new Vector3(ballObject.transform.position.x, groundY, ballObject.transform.position.z);
            UpdateHeightRuler(groundY);
        }

        void UpdateHeightRuler(float currentY)
        {
            if (!heightRuler) return;
            heightRuler.enabled = showVisualAids;
            if (!showVisualAids) return;
            // The ruler sits 0.7 units to the right of ballX and runs from the ground to the
            // ball's current Y.
            heightRuler.SetPosition(0, new Vector3(ballX + 0.7f, groundY, ballZ));
            heightRuler.SetPosition(1, new Vector3(ballX + 0.7f, currentY, ballZ));
        }

        void UpdateMeasurementMarker()
        {
            if (!measurementMarker) return;
            // The marker is also hidden for a target height of 0.01 m or less, where it would lie
            // on the ground line.
            measurementMarker.enabled = showVisualAids && _physicsMeasureH > 0.01f;
            if (!measurementMarker.enabled) return;
            float worldY = MapHeightToWorldY(_physicsMeasureH);
            measurementMarker.SetPosition(0, new Vector3(ballX - 1f, worldY, ballZ));
            measurementMarker.SetPosition(1, new Vector3(ballX + 1f, worldY, ballZ));
        }

        // ──────────────────────────────────────────────────────────────────────
        // LIVE READOUTS
        // ──────────────────────────────────────────────────────────────────────
        void UpdateLiveReadouts(float ratio)
        {
            float physH = GetPhysicsHeightAt(ratio);
            // The shown time is the physics time (ratio × time to target), not the real seconds
            // the animation has run.
            float physTD = ratio * _physicsTimeToMeasure;
            float dispH = Mathf.Round(physH * 10f) / 10f;
            float dispTD = Mathf.Round(physTD * 10f) / 10f;

            // Both values are rounded to tenths, so a gap above 0.05 means the shown tenth has
            // changed; the label text is only rebuilt then, not every frame.
            if (Mathf.Abs(dispH - _lastDispH) > 0.05f)
            {
                _lastDispH = dispH;
                if (heightLabel) heightLabel.text = $"h = {Num(dispH)} m";
            }
            if (Mathf.Abs(dispTD - _lastDispT) > 0.01f)
            {
                _lastDispT = dispTD;
                if (timeLabel) timeLabel.text = $"t = {Num(dispTD)} s";
            }
        }

        // ──────────────────────────────────────────────────────────────────────
        // UI REFRESH (equations at rest)
        // ──────────────────────────────────────────────────────────────────────
        void RefreshUI()
        {
            // The equations are frozen during a run; they are redrawn by the next ResetSimulation,
            // mode change or control change after the run ends.
            if (_isSimulating || panelInfoTxt == null || eq1ExplanationTxt == null) return;

            string mVal = Var(ColM, _m), uVal = Var(ColU, _u);
            string vVal = Var(ColV, _v), tVal = Var(ColT, _t), hVal = Var(ColH, _h);

            // In these TEXDraw strings "\\\\" produces a TeX line break, and each given value is
            // shown in its quantity's colour.
            panelInfoTxt.text = _activeMode switch
            {
                0 => $"{_symEp} = mgh \\\\" + $"\\mathbf{{h = ut - \\tfrac{{1}}{{2}}gt^2}} \\\\" + $"{_symM} = {mVal}\\ \\text{{kg}} \\\\" + $"{_symU} = {uVal}\\ \\text{{m/s}} \\\\" + $"{_symT} = {tVal}\\ \\text{{s}} \\\\" + $"{_symG} = 9.8\\ \\text{{m/s}}^2",
                1 => $"{_symEp} = mgh \\\\\\Rightarrow \\mathbf{{h = \\dfrac{{u^2}}{{2g}}}} \\quad [\\because v=0\\ \\text{{at top}}] \\\\" + $"{_symM} = {mVal}\\ \\text{{kg}} \\\\" + $"{_symU} = {uVal}\\ \\text{{m/s}} \\\\" + $"{_symG} = 9.8\\ \\text{{m/s}}^2",
                2 => $"{_symEp} = mgh \\\\" + $"\\mathbf{{h = \\frac{{H}}{{2}} = \\frac{{u^2}}{{4g}}}} \\\\" + $"{_symM} = {mVal}\\ \\text{{kg}} \\\\" + $"{_symU} = {uVal}\\ \\text{{m/s}} \\\\" + $"{_symG} = 9.8\\ \\text{{m/s}}^2",
                3 => $"{_symEp} = mgh \\\\" + $"{_symM} = {mVal}\\ \\text{{kg}} \\\\" + $"{_symH} = {hVal}\\ \\text{{m}} \\\\" + $"{_symG} = 9.8\\ \\text{{m/s}}^2",
                _ => $"{_symEp} = mgh \\\\" + $"\\mathbf{{h = \\frac{{u^2 - v^2}}{{2g}}}} \\\\" + $"{_symM} = {mVal}\\ \\text{{kg}} \\\\" + $"{_symU} = {uVal}\\ \\text{{m/s}} \\\\" + $"{_symV} = {vVal}\\ \\text{{m/s}} \\\\" + $"{_symG} = 9.8\\ \\text{{m/s}}^2",
            };

            switch (_activeMode)
            {
                case 0:
                    // This at-rest equation caps _t at u/g as the simulation does, so a t past the
                    // peak gives the animated end state.
                    float ct_0 = Mathf.Min(_t, _u / G);
                    // Example: m = 2, u = 40, t = 2 gives h = 60.4 m and E_p ≈ 1183.84 J, matching
                    // the final value from RunSimulation.
                    float physH_0 = Mathf.Max(_u * ct_0 - 4.9f * ct_0 * ct_0, 0f);
                    float ep_0 = _m * G * physH_0;
                    string ctVal = Var(ColT, ct_0);
                    eq1ExplanationTxt.text = $"\\quad \\mathbf{{h = ut - \\frac{{1}}{{2}}gt^2}} \\\\" + $"\\quad h = {uVal} \\times {ctVal} - \\tfrac{{1}}{{2}} \\times 9.8 \\times {ctVal}^2";
                    eq1ResultTxt.text = $"\\quad h = {Num(physH_0)}\\ \\text{{m}}";
                    eq2ExplanationTxt.text = $"\\quad \\mathbf{{E_p = mgh}} \\\\" + $"\\quad E_p = {mVal} \\times 9.8 \\times {Var(ColResult, physH_0)}";
                    eq2ResultTxt.text = $"\\quad \\boxed{{E_p = {Num(ep_0)}\\ \\text{{J}}}}";
                    break;

                case 1:
                    // Example: u = 49 gives h = 122.5 m, and with m = 2 the energy is E_p = 2401
                    // J.
                    float mh_1 = _u * _u / (2 * G);
                    float ep_1 = _m * G * mh_1;
                    eq1ExplanationTxt.text = $"\\quad \\mathbf{{v^2 = u^2 - 2gh}} \\\\" + $"\\quad 0 = u^2 - 2gh \\quad [\\because v = 0\\ \\text{{at top}}] \\\\" + $"\\quad \\Rightarrow h = \\frac{{u^2}}{{2g}} = \\frac{{{uVal}^2}}{{2 \\times 9.8}}";
                    eq1ResultTxt.text = $"\\quad h = {Num(mh_1)}\\ \\text{{m}}";
                    eq2ExplanationTxt.text = $"\\quad \\mathbf{{E_p = mgh}} \\\\" + $"\\quad E_p = {mVal} \\times 9.8 \\times {Var(ColResult, mh_1)}";
                    eq2ResultTxt.text = $"\\quad \\boxed{{E_p = {Num(ep_1)}\\ \\text{{J}}}}";
                    break;

                case 2:
                    // Example: u = 49 gives h = 2401 / 39.2 = 61.25 m, and with m = 2 the energy
                    // is E_p = 1200.5 J.
                    float mh_2 = (_u * _u / (2 * G)) / 2f;
                    float ep_2 = _m * G * mh_2;
                    eq1ExplanationTxt.text = $"\\quad  H = \\frac{{u^2}}{{2g}} \\\\" + $"\\quad \\Rightarrow h = \\frac{{H}}{{2}} = \\frac{{u^2}}{{4g}} = \\frac{{{uVal}^2}}{{4 \\times 9.8}}";
                    eq1ResultTxt.text = $"\\quad h = {Num(mh_2)}\\ \\text{{m}}";
                    eq2ExplanationTxt.text = $"\\quad \\mathbf{{E_p = mgh}} \\\\" + $"\\quad E_p = {mVal} \\times 9.8 \\times {Var(ColResult, mh_2)}";
                    eq2ResultTxt.text = $"\\quad \\boxed{{E_p = {Num(ep_2)}\\ \\text{{J}}}}";
                    break;

                case 3:
                    // E_p here caps _h at H_max as the simulation does, so the panel and the final
                    // epLabel agree when h exceeds u²/2g. Example: m = 3, u = 49, h = 80 is under
                    // H_max = 122.5 m, so both give 2352 J.
                    float h_3 = Mathf.Min(_h, _u * _u / (2 * G));
                    float ep_3 = _m * G * h_3;
                    eq1ExplanationTxt.text = $"\\quad \\mathbf{{E_p = mgh}} \\\\" + $"\\quad E_p = {mVal} \\times 9.8 \\times {Var(ColH, h_3)}";
                    eq1ResultTxt.text = $"\\quad \\boxed{{E_p = {Num(ep_3)}\\ \\text{{J}}}}";
                    // This case needs only one step, so the second equation panel is cleared so
                    // that it does not show text left by the previous mode.
                    eq2ExplanationTxt.text = string.Empty; eq2ResultTxt.text = string.Empty;
                    break;

                case 4:
                    // Example: u = 49, v = 19.6 gives h ≈ 102.9 m, and with m = 3 the energy is
                    // E_p ≈ 3025.26 J.
                    float mh_4 = Mathf.Max((_u * _u - _v * _v) / (2 * G), 0f);
                    float ep_4 = _m * G * mh_4;
                    eq1ExplanationTxt.text = $"\\quad \\mathbf{{v^2 = u^2 - 2gh}} \\\\" + $"\\quad \\Rightarrow h = \\frac{{u^2 - v^2}}{{2g}} = \\frac{{{uVal}^2 - {vVal}^2}}{{2 \\times 9.8}}";
                    eq1ResultTxt.text = $"\\quad h = {Num(mh_4)}\\ \\text{{m}}";
                    eq2ExplanationTxt.text = $"\\quad \\mathbf{{E_p = mgh}} \\\\" + $"\\quad E_p = {mVal} \\times 9.8 \\times {Var(ColResult, mh_4)}";
                    eq2ResultTxt.text = $"\\quad \\boxed{{E_p = {Num(ep_4)}\\ \\text{{J}}}}";
                    break;
            }
        }

        // ──────────────────────────────────────────────────────────────────────
        // HELPERS
        // ──────────────────────────────────────────────────────────────────────
        static string Num(float val) => val.ToString("0.##");
        /// <summary>
        /// The "0.##" format shows up to two decimals and drops trailing zeros, so 122.5 shows as
        /// "122.5" and 2401 as "2401".
        /// </summary>
        static string Var(string hex, float val) => $"\\color{{{hex}}}{{{val:0.##}}}";
        static string Sym(string hex, string sym) => $"\\color{{{hex}}}{{{sym}}}";

        static void SetGroupActive(TMP_InputField input, Slider slider, bool state)
        {
            // The parent is toggled when there is one, so a whole input row (for example a label,
            // field and slider under one container) appears or disappears together.
            if (input != null) (input.transform.parent != null ? input.transform.parent.gameObject : input.gameObject).SetActive(state);
            if (slider != null) (slider.transform.parent != null ? slider.transform.parent.gameObject : slider.gameObject).SetActive(state);
        }

        static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        static void SetupBidirectional(TMP_InputField input, Slider slider, Action<float> onValueChange)
        {
            if (!slider || !input) return;
            // Text is not written back while the user is typing in the field, so dragging the
            // slider does not overwrite an edit in progress.
            slider.onValueChanged.AddListener(val => { onValueChange(val); if (!input.isFocused) input.SetTextWithoutNotify(val.ToString("0.##")); });
            input.onValueChanged.AddListener(text =>
            {
                if (!float.TryParse(text, out float val)) return;
                // A typed value outside the slider's range widens the range first, so the slider
                // can show it instead of clamping it.
                if (val > slider.maxValue) slider.maxValue = val;
                if (val < slider.minValue) slider.minValue = val;
                // The slider is set without notifying its listener, so the callback runs once
                // here, and the field text the user is typing is not rewritten.
                slider.SetValueWithoutNotify(val);
                onValueChange(val);
            });
            input.onEndEdit.AddListener(text =>
            {
                // When editing ends, text that parses is reformatted to the same "0.##" form the
                // slider writes.
                if (float.TryParse(text, out float val)) input.SetTextWithoutNotify(val.ToString("0.##"));
            });
        }

        void SetModeDefaults(float m, float u, float v, float t, float h)
        {
            // The backing fields are written directly, and the controls are updated without firing
            // their callbacks, so nothing redraws until the caller resets the simulation.
            _m = m; _u = u; _v = v; _t = t; _h = h;
            SetSafeUI(inputM, sliderM, m); SetSafeUI(inputU, sliderU, u);
            SetSafeUI(inputV, sliderV, v); SetSafeUI(inputT, sliderT, t);
            SetSafeUI(inputH, sliderH, h);
        }

        static void SetSafeUI(TMP_InputField input, Slider slider, float value)
        {
            // The null-conditional calls let a mode default be applied even when a control is not
            // assigned in the scene.
            slider?.SetValueWithoutNotify(value);
            input?.SetTextWithoutNotify(value.ToString("0.##"));
        }
    }
}
