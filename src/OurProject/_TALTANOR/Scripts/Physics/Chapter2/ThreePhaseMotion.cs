/*
 * Animates one vehicle through three timed phases (uniform acceleration from rest, constant speed,
 * then uniform deceleration to rest) and shows the distance worked out per phase and in total.
 * Field/slider pairs feed _a, _t1, _t2 and _t3. CalculatePhases derives the peak speed, the phase
 * distances and the total time from them, and it reruns on every edit, reset and result refresh.
 * RunSimulation re-reads the fields and starts the clock. Update then chooses the phase from the
 * elapsed time, moves the vehicle along a track scaled to the total distance, and stops at the
 * total time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    /// <summary>
    /// Textbook Example — Three-Phase Motion (Chapter 2)
    ///
    /// Phase 1 A→B : Starts from rest, accelerates at 'a' for t₁ seconds.
    ///             S₁ = ½ a t₁²,   V = a t₁
    ///
    /// Phase 2 B→C : Constant velocity V for t₂ seconds.
    ///             S₂ = V · t₂
    ///
    /// Phase 3 C→D : Decelerates uniformly from V to 0 in t₃ seconds.
    ///             S₃ = V/2 · t₃
    ///
    /// Total S = S₁ + S₂ + S₃
    /// </summary>
    public class ThreePhaseMotion : MonoBehaviour
{
    [Header("--- Object Transform ---")]
    public Transform vehicleTransform;

    [Header("--- Visual Scale ---")]
    public float visualStartX = -8f;
    public float visualEndX = 8f;
    public float vehicleVisualY = 0f;

    // ── PHASE 1 ────────────────────────────────────────
    [Header("=== PHASE 1: Acceleration (A→B) ===")]
    public TMP_InputField p1InputA;
    public Slider p1SliderA;
    public TMP_InputField p1InputT;
    public Slider p1SliderT;

    // ── PHASE 2 ────────────────────────────────────────
    [Header("=== PHASE 2: Constant Velocity (B→C) ===")]
    public TMP_InputField p2InputT;
    public Slider p2SliderT;

    // ── PHASE 3 ────────────────────────────────────────
    [Header("=== PHASE 3: Deceleration (C→D) ===")]
    public TMP_InputField p3InputT;
    public Slider p3SliderT;

    // ── RESULT PANEL ───────────────────────────────────
    [Header("=== RESULT PANEL ===")]
    [Tooltip("Phase 1: S1 = ½at1²  and  V = u + at1")]
    [SerializeField] TexDrawLib.TEXDraw eq1ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq1ResultTxt;
    [Tooltip("Phase 2: S2 = V·t2")]
    [SerializeField] TexDrawLib.TEXDraw eq2ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq2ResultTxt;
    [Tooltip("Phase 3: S3 = ((V+V')/2)·t3")]
    [SerializeField] TexDrawLib.TEXDraw eq3ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq3ResultTxt;
    [Tooltip("Total: S = S1+S2+S3")]
    [SerializeField] TexDrawLib.TEXDraw eqTotalTxt;
    [SerializeField] TexDrawLib.TEXDraw eqTotalResultTxt;

    [Header("--- Live Labels ---")]
    [SerializeField] TextMeshProUGUI velocityLabel;
    [SerializeField] TextMeshProUGUI timeLabel;
    [SerializeField] TextMeshProUGUI phaseLabel;

    [Header("--- Simulation Controls ---")]
    public Button simulateButton;
    public Button restartButton;

    // ── internal state ─────────────────────────────────
    float _a;
    float _t1, _t2, _t3;
    /// <summary>
    /// Derived by CalculatePhases from _a and the three durations; nothing else writes these or
    /// _totalTime.
    /// </summary>
    float _V, _s1, _s2, _s3, _sTotal;
    float _totalTime;
    float _currentTime;
    bool _isSimulating;
    /// <summary>
    /// z of the vehicle when Awake ran. Every placement reuses it, so only x and y change.
    /// </summary>
    float _startZ;

    // ──────────────────────────────────────────────────
    void OnEnable() => ResetSimulation();

    /// <summary>
    /// Awake runs before OnEnable, so _startZ is captured before ResetSimulation's first
    /// PlaceAtStart.
    /// </summary>
    void Awake()
    {
        if (vehicleTransform != null)
            _startZ = vehicleTransform.position.z;
    }

    void Start()
    {
        simulateButton.onClick.AddListener(RunSimulation);
        restartButton.onClick.AddListener(ResetSimulation);

        SetupSliderRange(p1SliderA, 0, 20);
        SetupSliderRange(p1SliderT, 0, 60);
        SetupSliderRange(p2SliderT, 0, 60);
        SetupSliderRange(p3SliderT, 0, 60);

        // Every edit recomputes the phase values, but the equation panel is rewritten only while
        // no run is playing.
        SetupBidirectional(p1InputA, p1SliderA, (val) => { _a = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
        SetupBidirectional(p1InputT, p1SliderT, (val) => { _t1 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
        SetupBidirectional(p2InputT, p2SliderT, (val) => { _t2 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });
        SetupBidirectional(p3InputT, p3SliderT, (val) => { _t3 = val; UpdatePanelTexts(); if (!_isSimulating) UpdateResultText(); });

        // The listeners are attached first, so the change events raised by these writes can carry
        // the defaults into the fields.
        SetInputAndSlider(p1InputA, p1SliderA, 4);
        SetInputAndSlider(p1InputT, p1SliderT, 10);
        SetInputAndSlider(p2InputT, p2SliderT, 5);
        SetInputAndSlider(p3InputT, p3SliderT, 10);

        UpdatePanelTexts();
        UpdateResultText();
        ResetSimulation();
    }

    // ──────────────────────────────────────────────────
    void RunSimulation()
    {
        // Field text that parses overrides the stored value; otherwise the stored value is kept.
        if (float.TryParse(p1InputA.text, out float a1)) _a = a1;
        if (float.TryParse(p1InputT.text, out float t1)) _t1 = t1;
        if (float.TryParse(p2InputT.text, out float t2)) _t2 = t2;
        if (float.TryParse(p3InputT.text, out float t3)) _t3 = t3;

        // Has to run before the panel and Update, which read _V, the distances and _totalTime.
        CalculatePhases();

        SetInputAndSlider(p1InputA, p1SliderA, _a);
        SetInputAndSlider(p1InputT, p1SliderT, _t1);
        SetInputAndSlider(p2InputT, p2SliderT, _t2);
        SetInputAndSlider(p3InputT, p3SliderT, _t3);

        UpdatePanelTexts();
        UpdateResultText();
        PlaceAtStart();

        _currentTime = 0f;
        _isSimulating = true;
        if (phaseLabel) phaseLabel.text = "";
    }

    /// <summary>Pre-compute all phase velocities and displacements.</summary>
    void CalculatePhases()
    {
        _V = _a * _t1;                          // velocity at end of phase 1 / start of phase 2

        _s1 = 0.5f * _a * _t1 * _t1;           // ½ a t₁²
        _s2 = _V * _t2;                         // V · t₂
        _s3 = (_V + 0f) / 2f * _t3;           // V/2 · t₃  (decelerates to 0)
        // With the defaults, V = 4·10 = 40 m/s, S₁ = ½·4·100 = 200 m, S₂ = 40·5 = 200 m and S₃ =
        // 20·10 = 200 m, so S = 600 m over 25 s.
        _sTotal = _s1 + _s2 + _s3;

        _totalTime = _t1 + _t2 + _t3;
    }

    // ──────────────────────────────────────────────────
    void Update()
    {
        if (!_isSimulating) return;

        _currentTime += Time.deltaTime;
        float t = _currentTime;

        // ---------- physics per phase ----------
        float currentS;
        float currentV;
        string currentPhase;

        // Each test uses <=, so a boundary instant belongs to the earlier phase.
        if (t <= _t1)
        {
            // Phase 1
            currentS = 0.5f * _a * t * t;
            currentV = _a * t;
            currentPhase = "Phase 1: Accelerating";
        }
        else if (t <= _t1 + _t2)
        {
            // Phase 2
            float dt = t - _t1;
            // Phase 2 continues from S₁ at the peak speed.
            currentS = _s1 + _V * dt;
            currentV = _V;
            currentPhase = "Phase 2: Constant Velocity";
        }
        else if (t <= _totalTime)
        {
            // Phase 3
            float dt = t - _t1 - _t2;
            // A constant deceleration takes the speed from _V to 0 in exactly _t3. If _t3 is 0,
            // this branch is never reached: t would have to exceed _t1 + _t2, which then equals
            // _totalTime. With the defaults at t = 20: dt = 5 and the deceleration is 4, so S =
            // 400 + 200 − ½·4·25 = 550 m and v = 20 m/s.
            float deceleration = _V / _t3;
            currentS = _s1 + _s2 + _V * dt - 0.5f * deceleration * dt * dt;
            currentV = _V - deceleration * dt;
            // Keeps the reported speed from dropping below zero.
            currentV = Mathf.Max(0f, currentV);
            currentPhase = "Phase 3: Decelerating";
        }
        else
        {
            // — SIMULATION DONE —
            _isSimulating = false;
            // Once past the total time, the vehicle snaps to the end and the summary is shown. The
            // return below skips the per-frame placement.
            currentS = _sTotal;
            currentV = 0f;
            currentPhase = "Complete!";

            if (vehicleTransform)
                vehicleTransform.position = new Vector3(visualEndX, vehicleVisualY, _startZ);

            if (phaseLabel)
                phaseLabel.text = "Journey Complete!\n" +
                    $"S₁={_s1:F0}m  +  S₂={_s2:F0}m  +  S₃={_s3:F0}m\n" +
                    $"Total S = {_sTotal:F0} m";

            if (velocityLabel) velocityLabel.text = $"v = 0.0 m/s";
            if (timeLabel) timeLabel.text = $"t = {_totalTime:F1} s";
            return;
        }

        // ---------- visual position ----------
        float ratio = (_sTotal > 0f) ? Mathf.Clamp01(currentS / _sTotal) : 0f;
        float visX = Mathf.Lerp(visualStartX, visualEndX, ratio);

        if (vehicleTransform)
            vehicleTransform.position = new Vector3(visX, vehicleVisualY, _startZ);

        if (velocityLabel) velocityLabel.text = $"v = {currentV:F1} m/s";
        if (timeLabel) timeLabel.text = $"t = {t:F1} s";
        if (phaseLabel) phaseLabel.text = currentPhase;
    }

    // ──────────────────────────────────────────────────
    void ResetSimulation()
    {
        _isSimulating = false;
        _currentTime = 0f;

        // Recomputes from the current inputs so the panel and a later run start from the same
        // derived values.
        CalculatePhases();
        PlaceAtStart();

        if (velocityLabel) velocityLabel.text = "";
        if (timeLabel) timeLabel.text = "";
        if (phaseLabel) phaseLabel.text = "";

        UpdatePanelTexts();
        UpdateResultText();
    }

    /// <summary>
    /// Only recomputes the phase values; it writes no text.
    /// </summary>
    void UpdatePanelTexts()
    {
        CalculatePhases();
    }

    void UpdateResultText()
    {
        // When the first equation box is unassigned, the method returns before writing any box.
        if (!eq1ExplanationTxt) return;

        // Recomputed here so the panel always matches the inputs at the moment it is written.
        CalculatePhases();

        // Phase 1 result
        eq1ExplanationTxt.text =
            @"\quad \mathbf{S_1 = \frac{1}{2}at_1^2} \\" +
            @"\quad S_1 = \frac{1}{2} \times " + _a.ToString("F1") + @" \times " + _t1.ToString("F1") + @"^2 \\" +
            @"\quad \mathbf{V = u + at_1} \\" +
            @"\quad V = 0 + " + _a.ToString("F1") + @" \times " + _t1.ToString("F1");
        eq1ResultTxt.text =
            @"\quad \Rightarrow \; \boxed{S_1 = " + _s1.ToString("F1") + @"\ \text{m},\quad V = " + _V.ToString("F1") + @"\ \text{m/s}}";

        // Phase 2 result
        eq2ExplanationTxt.text =
            @"\quad \mathbf{S_2 = V \cdot t_2} \\" +
            @"\quad S_2 = " + _V.ToString("F1") + @" \times " + _t2.ToString("F1");
        eq2ResultTxt.text =
            @"\quad \Rightarrow \; \boxed{S_2 = " + _s2.ToString("F1") + @"\ \text{m}}";

        // Phase 3 result
        eq3ExplanationTxt.text =
            @"\quad \mathbf{S_3 = \frac{V + V'}{2} \cdot t_3} \\" +
            @"\quad S_3 = \frac{" + _V.ToString("F1") + @" + 0}{2} \times " + _t3.ToString("F1");
        eq3ResultTxt.text =
            @"\quad \Rightarrow \; \boxed{S_3 = " + _s3.ToString("F1") + @"\ \text{m}}";

        // Total
        eqTotalTxt.text =
            @"\quad \mathbf{S = S_1 + S_2 + S_3} \\" +
            @"\quad S = " + _s1.ToString("F1") + @" + " + _s2.ToString("F1") + @" + " + _s3.ToString("F1");
        eqTotalResultTxt.text =
            @"\quad \Rightarrow \; \boxed{S = " + _sTotal.ToString("F1") + @"\ \text{m}}";
    }

    void PlaceAtStart()
    {
        if (vehicleTransform)
            vehicleTransform.position = new Vector3(visualStartX, vehicleVisualY, _startZ);
    }

    /// <summary>
    /// Writes a value to the field as two decimals and to the slider, widening the slider's range
    /// first so the value is not clamped.
    /// </summary>
    static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
    {
        if (input) input.text = value.ToString("F2");
        if (slider)
        {
            if (value > slider.maxValue) slider.maxValue = value;
            if (value < slider.minValue) slider.minValue = value;
            slider.value = value;
        }
    }

    /// <summary>
    /// Sets a slider's initial bounds and skips a slider that is not assigned.
    /// </summary>
    static void SetupSliderRange(Slider s, float min, float max)
    {
        if (!s) return;
        s.minValue = min; s.maxValue = max;
    }

    /// <summary>
    /// Links a field and a slider both ways and passes every parsed value to onValueChange. Nothing
    /// is wired unless both exist.
    /// </summary>
    static void SetupBidirectional(TMP_InputField input, Slider slider,
                                   System.Action<float> onValueChange)
    {
        if (!slider || !input) return;

        slider.onValueChanged.AddListener((val) =>
        {
            onValueChange(val);
            // Leaves the text alone while the user is typing in the field.
            if (!input.isFocused) input.text = val.ToString("F2");
        });
        input.onValueChanged.AddListener((text) =>
        {
            // Text that does not yet parse as a number is ignored.
            if (!float.TryParse(text, out float val)) return;
            onValueChange(val);
            // While the field has focus only the slider is set, so the text is not rewritten
            // mid-edit.
            SetInputAndSlider(input.isFocused ? null : input, slider, val);
        });
        // When editing ends, text that parses is reformatted to two decimals; other text stays as
        // typed.
        input.onEndEdit.AddListener((text) =>
        {
            if (float.TryParse(text, out float val))
                input.text = val.ToString("F2");
        });
    }
}
}
