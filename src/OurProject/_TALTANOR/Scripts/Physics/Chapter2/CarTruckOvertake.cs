/*
 * Animates a car at constant speed chasing a truck that starts ahead from rest and accelerates,
 * and shows the worked quadratic solution for when they meet. Three linked field/slider pairs feed
 * _v, _a and _d, and while idle each edit rewrites the equation panel and resets both vehicles.
 * RunSimulation re-reads the fields, solves for both meeting times, copies the inputs into _runV,
 * _runA and _runD, and sets _isSimulating. Update then advances time each frame and moves both
 * objects on a scale whose right edge is the second meeting point, stopping at t₂. ResetSimulation
 * clears the run and the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    /// <summary>
    /// Textbook Example — Car & Truck Overtake (Chapter 2)
    ///
    /// Car:   constant velocity V = 21 m/s
    /// Truck: starts from rest, head start d = 80 m, acceleration a = 2 m/s²
    ///
    /// Physics:
    ///   Quadratic:  at² − 2Vt + 2d = 0
    ///   t₁ = (V − √(V²−2ad)) / a   →  first overtake
    ///   t₂ = (V + √(V²−2ad)) / a   →  second overtake (Truck passes Car back)
    /// </summary>
    public class CarTruckOvertake : MonoBehaviour
{
    [Header("--- Object Transforms ---")]
    public Transform carTransform;
    public Transform truckTransform;

    [Header("--- Visual Scale ---")]
    public float visualStartX = -8f;
    public float visualEndX = 8f;
    public float carVisualY = -1f;
    public float truckVisualY = 1f;

    // ── CAR PANEL ──────────────────────────────────────
    [Header("=== CAR PANEL (Constant Velocity) ===")]
    public TMP_InputField carInputV;
    public Slider carSliderV;

    // ── TRUCK PANEL (from rest) ────────────────────────
    [Header("=== TRUCK PANEL (Starts from Rest, Head Start) ===")]
    public TMP_InputField truckInputA;
    public Slider truckSliderA;
    public TMP_InputField truckInputD;
    public Slider truckSliderD;

    // ── RESULT PANEL ───────────────────────────────────
    [Header("=== RESULT PANEL ===")]
    [Tooltip("Quadratic equation setup")]
    [SerializeField] TexDrawLib.TEXDraw eq1ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq1ResultTxt;
    [Tooltip("t1 — Car first overtakes Truck")]
    [SerializeField] TexDrawLib.TEXDraw eq2ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq2ResultTxt;
    [Tooltip("t2 — Truck overtakes Car back")]
    [SerializeField] TexDrawLib.TEXDraw eq3ExplanationTxt;
    [SerializeField] TexDrawLib.TEXDraw eq3ResultTxt;

    [Header("--- Live Labels ---")]
    [SerializeField] TextMeshProUGUI carVelocityLabel;
    [SerializeField] TextMeshProUGUI truckVelocityLabel;
    [SerializeField] TextMeshProUGUI timeLabel;
    [SerializeField] TextMeshProUGUI eventLabel;   // overtake event announcement

    [Header("--- Simulation Controls ---")]
    public Button simulateButton;
    public Button restartButton;

    // ── internal state ─────────────────────────────────
    float _v, _a, _d;
    float _runV, _runA, _runD; // the values the playing run was solved with
    /// <summary>
    /// Meeting times and distances are set only by an accepted RunSimulation. UpdateResultText
    /// solves into locals, so these keep the last run's roots.
    /// </summary>
    float _t1, _t2;
    float _s1, _s2;          // displacement at first / second overtake

    float _currentTime;
    bool _isSimulating;
    /// <summary>
    /// Makes the first-overtake announcement fire once per run.
    /// </summary>
    bool _firstEventDone;
    /// <summary>
    /// Physical distance that maps to visualEndX. A value of 0 means there is no scale, and
    /// SimPhysToVisX then returns the start position.
    /// </summary>
    float _simPhysicalMax;

    // ──────────────────────────────────────────────────
    void OnEnable() => ResetSimulation();

    /// <summary>
    /// OnEnable has already run ResetSimulation before this, while all inputs were still zero;
    /// listeners and defaults are wired here.
    /// </summary>
    void Start()
    {
        simulateButton.onClick.AddListener(RunSimulation);
        restartButton.onClick.AddListener(ResetSimulation);

        // These ranges are only the initial bounds; SetInputAndSlider widens them when a value
        // falls outside.
        SetupSliderRange(carSliderV, 0, 100);
        SetupSliderRange(truckSliderA, 0, 20);
        SetupSliderRange(truckSliderD, 0, 200);

        // Live edits only refresh the panel and starting positions while idle. During a run, the
        // motion keeps the values it was solved with until the next RunSimulation.
        SetupBidirectional(carInputV, carSliderV,
            (val) => { _v = val; if (!_isSimulating) { UpdateResultText(); PlaceBothAtStart(); } });
        SetupBidirectional(truckInputA, truckSliderA,
            (val) => { _a = val; if (!_isSimulating) { UpdateResultText(); PlaceBothAtStart(); } });
        SetupBidirectional(truckInputD, truckSliderD,
            (val) => { _d = val; if (!_isSimulating) { UpdateResultText(); PlaceBothAtStart(); } });

        // The listeners are attached first, so the change events raised by these writes can carry
        // the defaults into _v, _a and _d.
        SetInputAndSlider(carInputV, carSliderV, 21f);
        SetInputAndSlider(truckInputA, truckSliderA, 2f);
        SetInputAndSlider(truckInputD, truckSliderD, 80f);

        UpdateResultText();
        ResetSimulation();
    }

    // ──────────────────────────────────────────────────
    void RunSimulation()
    {
        // Field text takes precedence over the stored values; a field that does not parse leaves
        // the previous value in place.
        if (float.TryParse(carInputV.text, out float pV)) _v = pV;
        if (float.TryParse(truckInputA.text, out float pA)) _a = pA;
        if (float.TryParse(truckInputD.text, out float pD)) _d = pD;

        // A zero or negative acceleration is refused before the solve, which divides by _a.
        if (_a <= 0f)
        {
            if (eventLabel) eventLabel.text = "Truck acceleration must be > 0!";
            return;
        }

        // Solve quadratic: at² - 2Vt + 2d = 0
        float disc = _v * _v - 2f * _a * _d;
        // A negative discriminant means the truck pulls away before the car reaches it. The run is
        // then refused; a run already playing goes on with its own values and roots.
        if (disc < 0f)
        {
            if (eventLabel) eventLabel.text = "Car never catches Truck! (disc < 0)";
            return;
        }
        // With the defaults V = 21, a = 2, d = 80: disc = 441 − 320 = 121 and √disc = 11, so t₁ =
        // (21 − 11)/2 = 5 s and t₂ = (21 + 11)/2 = 16 s.
        float sqrtDisc = Mathf.Sqrt(disc);
        _t1 = (_v - sqrtDisc) / _a;
        _t2 = (_v + sqrtDisc) / _a;
        // Distances are measured from the car's start, so S = V·t. With the defaults, S₁ = 105 m
        // and S₂ = 336 m, which match the truck's 80 + ½·2·t² at those times.
        _s1 = _v * _t1;
        _s2 = _v * _t2;

        // S₂ becomes the distance shown at visualEndX. When S₂ is not positive, for example V = 0
        // with d = 0 where both roots are 0, a scale of 1 is used, and the run ends on its first
        // frame.
        _simPhysicalMax = (_s2 > 0f) ? _s2 : 1f;

        // Writing the solved values back reformats the fields to two decimals and keeps the
        // sliders in step.
        SetInputAndSlider(carInputV, carSliderV, _v);
        SetInputAndSlider(truckInputA, truckSliderA, _a);
        SetInputAndSlider(truckInputD, truckSliderD, _d);
        UpdateResultText();
        // On a fresh run _isSimulating is still false here, so the truck goes to the quarter mark
        // and Update moves it onto the scaled track on the next frame. If a run is already
        // playing, the truck goes to its scaled head start at once.
        PlaceBothAtStart();

        // Update reads only these copies, so slider edits during the run leave the motion
        // unchanged.
        _runV = _v; _runA = _a; _runD = _d;
        _currentTime = 0f;
        _firstEventDone = false;
        _isSimulating = true;
        if (eventLabel) eventLabel.text = "";
    }

    // ──────────────────────────────────────────────────
    void Update()
    {
        if (!_isSimulating) return;

        _currentTime += Time.deltaTime;
        float t = _currentTime;

        // Both positions share the car-start origin: the truck begins at _runD and then gains
        // ½at².
        float carS   = _runV * t;
        float truckS = _runD + 0.5f * _runA * t * t;

        // --- Visual ---
        if (carTransform)
            carTransform.position = new Vector3(SimPhysToVisX(carS), carVisualY, carTransform.position.z);
        if (truckTransform)
            truckTransform.position = new Vector3(SimPhysToVisX(truckS), truckVisualY, truckTransform.position.z);

        // --- Labels ---
        float carVel   = _runV;
        // The truck starts from rest, so its speed is a·t. With the defaults it equals the car's
        // 21 m/s at t = 10.5 s, midway between the two meetings.
        float truckVel = _runA * t;

        if (carVelocityLabel)
            carVelocityLabel.text = $"Car    v = {carVel:F1} m/s  (constant)";
        if (truckVelocityLabel)
            truckVelocityLabel.text = $"Truck  v = {truckVel:F1} m/s";
        if (timeLabel)
            timeLabel.text = $"t = {t:F1} s";

        // Detect first overtake
        if (!_firstEventDone && t >= _t1)
        {
            // After a long frame step, this block and the end block can both fire in the same
            // frame, and the end message then replaces this one.
            _firstEventDone = true;
            if (eventLabel)
                eventLabel.text = $"Car overtook Truck!\nt₁ = {_t1:F2} s   |   S = {_s1:F1} m";
        }

        // End
        if (t >= _t2)
        {
            // At t₂ both vehicles are at S₂, the scale's maximum, so both snap to visualEndX. The
            // time label shows the exact root rather than the overshot frame time.
            _isSimulating = false;
            if (carTransform)
                carTransform.position = new Vector3(visualEndX, carVisualY, carTransform.position.z);
            if (truckTransform)
                truckTransform.position = new Vector3(visualEndX, truckVisualY, truckTransform.position.z);
            if (timeLabel) timeLabel.text = $"t = {_t2:F2} s";
            if (eventLabel)
                eventLabel.text = $" Car overtook Truck at  t₁ = {_t1:F2} s,  S = {_s1:F1} m\n" +
                                  $"Truck overtook Car at  t₂ = {_t2:F2} s,  S = {_s2:F1} m";
        }
    }

    // ──────────────────────────────────────────────────
    void ResetSimulation()
    {
        _isSimulating = false;
        _firstEventDone = false;
        _currentTime = 0f;
        // With the scale at zero, SimPhysToVisX returns visualStartX until the next run sets it.
        _simPhysicalMax = 0f;

        PlaceBothAtStart();

        if (carVelocityLabel) carVelocityLabel.text = "";
        if (truckVelocityLabel) truckVelocityLabel.text = "";
        if (timeLabel) timeLabel.text = "";
        if (eventLabel) eventLabel.text = "";

        UpdateResultText();
    }

    void PlaceBothAtStart()
    {
        if (carTransform)
            carTransform.position = new Vector3(visualStartX, carVisualY, carTransform.position.z);

        if (truckTransform)
        {
            // During a run with a scale, the truck sits at its true scaled head start. Otherwise
            // there is no scale yet, so it goes to a quarter of the track when d > 0, or to the
            // start when d is 0.
            float truckX = (_isSimulating && _simPhysicalMax > 0f)
                ? SimPhysToVisX(_d)
                : (_d > 0f ? Mathf.Lerp(visualStartX, visualEndX, 0.25f) : visualStartX);
            truckTransform.position = new Vector3(truckX, truckVisualY, truckTransform.position.z);
        }
    }

    // ──────────────────────────────────────────────────
    void UpdateResultText()
    {
        // When the first equation box is unassigned, the method returns before writing any box.
        if (!eq1ExplanationTxt) return;

        // Step 1: setup the quadratic
        float disc = _v * _v - 2f * _a * _d;
        // When the roots are invalid, sqrtDisc and both times are shown as 0, and only
        // eq1ResultTxt states that there is no real solution.
        bool valid = disc >= 0f && _a > 0f;
        float sqrtDisc = valid ? Mathf.Sqrt(disc) : 0f;
        float tA = valid ? (_v - sqrtDisc) / _a : 0f;
        float tB = valid ? (_v + sqrtDisc) / _a : 0f;
        float sA = _v * tA;
        float sB = _v * tB;

        // The general form is followed by the same equation with the current a, V and d
        // substituted, each to one decimal.
        eq1ExplanationTxt.text =
            @"\quad \mathbf{at^2 - 2Vt + 2d = 0} \\" +
            @"\quad " + _a.ToString("F1") + @"t^2 - 2 \times " + _v.ToString("F1") + @"t + 2 \times " + _d.ToString("F1") + @" = 0 \\" +
            @"\quad t = \frac{V \pm \sqrt{V^2 - 2ad}}{a} \\" +
            @"\quad t = \frac{" + _v.ToString("F1") + @" \pm \sqrt{" + _v.ToString("F1") + @"^2 - 2 \times " + _a.ToString("F1") + @" \times " + _d.ToString("F1") + @"}}{" + _a.ToString("F1") + @"}";

        eq1ResultTxt.text = valid
            ? @"\quad \Rightarrow \; t = \frac{" + _v.ToString("F1") + @" \pm " + sqrtDisc.ToString("F2") + @"}{" + _a.ToString("F1") + @"}"
            : @"\quad \Rightarrow \; \text{No real solution}";

        // Step 2: t1
        eq2ExplanationTxt.text =
            @"\quad \Rightarrow \; \mathbf{t_1 = \frac{V - \sqrt{V^2-2ad}}{a}} \\" +
            @"\quad \Rightarrow \; t_1 = \frac{" + _v.ToString("F1") + @" - " + sqrtDisc.ToString("F2") + @"}{" + _a.ToString("F1") + @"}";
        eq2ResultTxt.text = @"\quad \Rightarrow \; \boxed{t_1 = " + tA.ToString("F2") + @"\ \text{s},\quad S_1 = " + sA.ToString("F1") + @"\ \text{m}}";

        // Step 3: t2
        eq3ExplanationTxt.text =
            @"\quad \Rightarrow \; \mathbf{t_2 = \frac{V + \sqrt{V^2-2ad}}{a}} \\" +
            @"\quad \Rightarrow \; t_2 = \frac{" + _v.ToString("F1") + @" + " + sqrtDisc.ToString("F2") + @"}{" + _a.ToString("F1") + @"}";
        eq3ResultTxt.text = @"\quad \Rightarrow \; \boxed{t_2 = " + tB.ToString("F2") + @"\ \text{s},\quad S_2 = " + sB.ToString("F1") + @"\ \text{m}}";
    }

    /// <summary>
    /// Maps a physical distance to x by its fraction of _simPhysicalMax, clamped to the track. With
    /// the defaults, S₁ = 105 of 336 gives 0.3125, so x = −8 + 16·0.3125 = −3.
    /// </summary>
    float SimPhysToVisX(float physS)
    {
        if (_simPhysicalMax <= 0f) return visualStartX;
        float ratio = Mathf.Clamp01(physS / _simPhysicalMax);
        return Mathf.Lerp(visualStartX, visualEndX, ratio);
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
