/*
 * Solves the pressure relation P = F/A for square, rectangle or circle contact shapes, and treats
 * one of pressure, force or area as the unknown according to the mode dropdown. Each slider is
 * paired with an input field, and an edit on either side calls a callback that updates the private
 * fields and then RecalculateUnknown. That method solves for the unknown and writes the result
 * back into its controls. It then rebuilds the plain formula line and a LaTeX-style derivation,
 * which is converted to TextMeshPro rich text. Every frame, Update recomputes the area, rescales
 * and recolours the 3D object and moves the gauge needle. The _isUpdatingUI flag is raised while
 * code writes to controls, so their listeners do not re-enter the solver.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text;

public class PressureSim1 : MonoBehaviour
{
    [Header("--- Visualization Objects ---")]
    public Transform physicsObject;
    public Renderer platformRenderer;
    public MeshFilter objMeshFilter;

    [Header("--- Meshes ---")]
    public Mesh meshCube;
    public Mesh meshCylinder;

    [Header("--- Pressure Gauge ---")]
    public RectTransform gaugeNeedle;
    public TextMeshPro gaugeText;
    /// <summary>
    /// Full-scale pressure: at or above it the platform turns fully red and the needle reaches
    /// -90°. Start copies it into the pressure slider's maximum once, so a later change does not
    /// resize that slider.
    /// </summary>
    public float maxPressureLimit = 500f;

    [Header("--- UI Logic ---")]
    public TMP_Dropdown shapeDropdown;
    public TMP_Dropdown calcModeDropdown;
    public TextMeshProUGUI formulaText;
    public TextMeshProUGUI feedbackText;

    [Header("--- Live Derivation Panel (LaTeX) ---")]
    [Tooltip("Preferred. Drag a TEXDraw component here. Requires TEXDraw asset + TEXDRAW define symbol.")]
    public MonoBehaviour derivationTex;
    [Tooltip("Fallback. Used if derivationTex is null. Renders LaTeX-style text via TMP rich text.")]
    public TextMeshProUGUI derivationFallback;

    [Header("--- Sliders: Mass/Force ---")]
    public GameObject groupMassForce;
    public TMP_InputField inputMass; public Slider sliderMass;
    public TMP_InputField inputForce; public Slider sliderForce;

    [Header("--- Sliders: Dimensions (Area) ---")]
    public GameObject groupDim1;
    public TextMeshProUGUI labelDim1; public TMP_InputField inputDim1; public Slider sliderDim1;
    public GameObject groupDim2;
    public TextMeshProUGUI labelDim2; public TMP_InputField inputDim2; public Slider sliderDim2;
    public TextMeshProUGUI areaTextDisplay;

    [Header("--- Slider: Pressure ---")]
    public GameObject groupPressure;
    public TMP_InputField inputPressure; public Slider sliderPressure;

    /// <summary>
    /// _F starts at _m·_g (10 × 9.81 = 98.1), so force and mass agree before any input.
    /// </summary>
    private float _m = 10f;
    private float _F = 98.1f;
    private float _P = 0f;
    /// <summary>
    /// Recomputed from the dimensions each frame and on every solve; in mode 2 it briefly holds F/P
    /// before the dimensions are derived from it.
    /// </summary>
    private float _A = 1f;
    private const float _g = 9.81f;
    /// <summary>
    /// _d1 is the side, the length or the radius depending on the shape; only the rectangle reads
    /// _d2 as its width.
    /// </summary>
    private float _d1 = 1f, _d2 = 1f;

    /// <summary>
    /// While true, slider and input listeners return at once and RecalculateUnknown does nothing.
    /// </summary>
    private bool _isUpdatingUI = false;

    // Reusable StringBuilder for TeX formatting
    private readonly StringBuilder _texSb = new StringBuilder(2048);

    // ==================================================================
    void Start()
    {
        // Starting ranges only; UpdateInputSafe can later raise a slider's maximum to fit a
        // computed value.
        SetupSliderRange(sliderMass, 1f, 200f);
        SetupSliderRange(sliderForce, 10f, 2000f);
        SetupSliderRange(sliderDim1, 0.1f, 5f);
        SetupSliderRange(sliderDim2, 0.1f, 5f);
        SetupSliderRange(sliderPressure, 0f, maxPressureLimit);

        shapeDropdown.onValueChanged.AddListener(OnShapeChanged);
        calcModeDropdown.onValueChanged.AddListener(OnModeChanged);

        // Mass edits keep F = m·g, for example 10 kg gives 98.1 N; the force controls are updated
        // under the guard so their listeners do not fire back.
        SetupBidirectional(inputMass, sliderMass, (val) => { _m = val; _F = _m * _g; UpdateInputSafe(inputForce, sliderForce, _F); RecalculateUnknown(); });
        // The inverse of the mass callback: 98.1 N gives 10 kg.
        SetupBidirectional(inputForce, sliderForce, (val) => { _F = val; _m = _F / _g; UpdateInputSafe(inputMass, sliderMass, _m); RecalculateUnknown(); });
        SetupBidirectional(inputDim1, sliderDim1, (val) => { _d1 = val; RecalculateUnknown(); });
        SetupBidirectional(inputDim2, sliderDim2, (val) => { _d2 = val; RecalculateUnknown(); });
        SetupBidirectional(inputPressure, sliderPressure, (val) => { _P = val; RecalculateUnknown(); });

        // No listener has fired yet, so these calls apply the labels and locks for index 0 and run
        // the first solve.
        OnShapeChanged(0);
        OnModeChanged(0);
    }

    // ==================================================================
    void Update()
    {
        // The area is refreshed every frame, so the mesh and the area label follow the dimensions
        // even when no solve ran.
        CalculateAreaInternal();
        Update3DVisuals();
        UpdateMeter();
    }

    // ==================================================================
    void CalculateAreaInternal()
    {
        // Index 0 is a square of side _d1, index 1 is _d1 × _d2, and index 2 is a circle of radius
        // _d1 (a radius of 1 gives 3.14); any other index leaves _A unchanged.
        switch (shapeDropdown.value)
        {
            case 0: _A = _d1 * _d1; break;
            case 1: _A = _d1 * _d2; break;
            case 2: _A = Mathf.PI * (_d1 * _d1); break;
        }
        areaTextDisplay.text = $"Area: {_A:F2} m²";
    }

    // ==================================================================
    void RecalculateUnknown()
    {
        if (_isUpdatingUI) return;
        // The area is brought up to date first so that each mode solves with the current
        // dimensions.
        CalculateAreaInternal();
        int mode = calcModeDropdown.value;

        switch (mode)
        {
            case 0:
                // Areas of 0.0001 or less leave _P at its last value and show a message instead;
                // 98.1 N on 1 m² gives 98.1 Pa.
                if (_A > 0.0001f)
                {
                    _P = _F / _A;
                    UpdateInputSafe(inputPressure, sliderPressure, _P);
                    feedbackText.text = $"Pressure (P) = {SciOrFix(_P, "Pa")}";
                }
                else feedbackText.text = "Area is too small to calculate pressure.";
                break;

            case 1:
                // No guard is needed for a product: 200 Pa on 0.5 m² gives 100 N, and mass follows
                // as 100 / 9.81 ≈ 10.19 kg.
                _F = _P * _A;
                _m = _F / _g;
                UpdateInputSafe(inputForce, sliderForce, _F);
                UpdateInputSafe(inputMass, sliderMass, _m);
                feedbackText.text = $"Force (F) = {SciOrFix(_F, "N")}";
                break;

            case 2:
                // A pressure of 0.001 or less leaves the dimensions untouched. Otherwise 98.1 N at
                // 50 Pa needs 1.962 m², which is a square side of about 1.401 m or a radius of
                // sqrt(1.962/π) ≈ 0.790 m.
                if (_P > 0.001f)
                {
                    float reqA = _F / _P;
                    _A = reqA;
                    switch (shapeDropdown.value)
                    {
                        case 0:
                            _d1 = Mathf.Sqrt(reqA);
                            UpdateInputSafe(inputDim1, sliderDim1, _d1);
                            break;
                        // A single area cannot fix both sides of a rectangle, so it is solved as a
                        // square with L = W.
                        case 1:
                            _d1 = Mathf.Sqrt(reqA);
                            _d2 = _d1;
                            UpdateInputSafe(inputDim1, sliderDim1, _d1);
                            UpdateInputSafe(inputDim2, sliderDim2, _d2);
                            break;
                        default:
                            _d1 = Mathf.Sqrt(reqA / Mathf.PI);
                            UpdateInputSafe(inputDim1, sliderDim1, _d1);
                            break;
                    }
                    // The area is recomputed from the new dimensions with the same formula used
                    // elsewhere, so _A and the area label stay consistent.
                    CalculateAreaInternal();
                    feedbackText.text = $"Area (A) = {SciOrFix(_A, "m²")}";
                }
                else feedbackText.text = "Pressure is too small to calculate area.";
                break;
        }

        // The text outputs are refreshed after every solve, including when a guard skipped the
        // calculation.
        UpdateLegacyFormulaLine(mode);
        RenderDerivation(mode);
    }

    // ==================================================================
    /// <summary>Plain formula text line.</summary>
    void UpdateLegacyFormulaLine(int mode)
    {
        if (formulaText == null) return;

        string areaLine = GetAreaFormulaLine();
        switch (mode)
        {
            case 0:
                // Modes 0 and 1 show the area first because it is an input; mode 2 puts it last
                // because it is the result.
                formulaText.text = $"{areaLine}\nP = F / A = {_F:F2} / {_A:F2} = {_P:F2} Pa";
                break;
            case 1:
                formulaText.text = $"{areaLine}\nF = P × A = {_P:F2} × {_A:F2} = {_F:F2} N\nm = F / g = {_F:F2} / {_g:F2} = {_m:F2} kg";
                break;
            case 2:
                formulaText.text = $"A = F / P = {_F:F2} / {_P:F2} = {_A:F2} m²\n{areaLine}";
                break;
        }
    }

    // ==================================================================
    /// <summary>Generates detailed LaTeX derivation for whichever unknown is active.</summary>
    void RenderDerivation(int mode)
    {
        string tex;
        switch (mode)
        {
            case 0: tex = BuildPressureDerivation(); break;
            case 1: tex = BuildForceDerivation(); break;
            case 2: tex = BuildAreaDerivation(); break;
            // An empty string makes SetDerivationText return early, so the panel keeps its
            // previous text.
            default: tex = ""; break;
        }
        SetDerivationText(tex);
    }

    // ----- Pressure (P = F / A) -----
    string BuildPressureDerivation()
    {
        // The shared builder is cleared before reuse, and ToString returns a new string, so
        // earlier results are unaffected.
        _texSb.Length = 0;
        StringBuilder sb = _texSb;

        Header(sb, "Find the Pressure");

        Step(sb, 1, "List the given quantities");
        sb.AppendLine($"$F = {Fix(_F)}\\ \\mathrm{{N}}$");
        sb.AppendLine($"$m = {Fix(_m)}\\ \\mathrm{{kg}}$");
        AppendDimensionGivens(sb);
        sb.AppendLine($"$g = {Fix(_g)}\\ \\mathrm{{m/s^{{2}}}}$");
        sb.AppendLine();

        Step(sb, 2, "Compute the contact area");
        AppendAreaDerivation(sb);

        Step(sb, 3, "Verify the force using $F = m\\,g$");
        // Recomputed from the mass; this matches _F up to rounding because the mass and force
        // callbacks keep F = m·g.
        sb.AppendLine($"$F = m\\,g = {Fix(_m)} \\times {Fix(_g)} = {Fix(_m * _g)}\\ \\mathrm{{N}}$");
        sb.AppendLine();

        Step(sb, 4, "Write the definition of pressure");
        sb.AppendLine("$P \\;=\\; \\dfrac{F}{A}$");
        sb.AppendLine();

        Step(sb, 5, "Substitute the numerical values (with units)");
        sb.AppendLine($"$P \\;=\\; \\dfrac{{{Fix(_F)}\\ \\mathrm{{N}}}}{{{Fix(_A)}\\ \\mathrm{{m^{{2}}}}}}$");
        sb.AppendLine();

        // Applies the same area threshold as the solver, so a tiny area shows 0 Pa instead of
        // dividing.
        float P = _A > 0.0001f ? (_F / _A) : 0f;
        Step(sb, 6, "Simplify");
        sb.AppendLine($"$P \\;=\\; {Fix(P)}\\ \\dfrac{{\\mathrm{{N}}}}{{\\mathrm{{m^{{2}}}}}} \\;=\\; {Fix(P)}\\ \\mathrm{{Pa}}$");
        sb.AppendLine();

        AnswerBox(sb, $"P \\;=\\; {Fix(P)}\\ \\mathrm{{Pa}}");
        sb.AppendLine();
        Note(sb, "Recall: $1\\ \\mathrm{Pa} = 1\\ \\mathrm{N/m^{2}}$. Pressure increases when the force grows OR when the contact area shrinks.");

        return sb.ToString();
    }

    // ----- Force (F = P * A) -----
    string BuildForceDerivation()
    {
        _texSb.Length = 0;
        StringBuilder sb = _texSb;

        Header(sb, "Find the Force");

        Step(sb, 1, "List the given quantities");
        sb.AppendLine($"$P = {Fix(_P)}\\ \\mathrm{{Pa}}$");
        AppendDimensionGivens(sb);
        sb.AppendLine($"$g = {Fix(_g)}\\ \\mathrm{{m/s^{{2}}}}$");
        sb.AppendLine();

        Step(sb, 2, "Compute the contact area");
        AppendAreaDerivation(sb);

        Step(sb, 3, "Start from the definition of pressure");
        sb.AppendLine("$P \\;=\\; \\dfrac{F}{A}$");
        sb.AppendLine();

        Step(sb, 4, "Multiply both sides by $A$ to isolate $F$");
        sb.AppendLine("$P \\cdot A \\;=\\; \\dfrac{F}{A}\\cdot A \\;\\Longrightarrow\\; F \\;=\\; P \\cdot A$");
        sb.AppendLine();

        Step(sb, 5, "Substitute the values (with units)");
        sb.AppendLine($"$F \\;=\\; {Fix(_P)}\\ \\mathrm{{Pa}} \\;\\times\\; {Fix(_A)}\\ \\mathrm{{m^{{2}}}}$");
        sb.AppendLine();

        // Derived locally from _P and _A instead of read from _F; after a mode 1 solve the two
        // agree.
        float F = _P * _A;
        Step(sb, 6, "Simplify (note $\\mathrm{Pa\\cdot m^{2} = N}$)");
        sb.AppendLine($"$F \\;=\\; {Fix(F)}\\ \\mathrm{{N}}$");
        sb.AppendLine();

        float m = F / _g;
        Step(sb, 7, $"Equivalent mass (from $F = m\\,g \\Rightarrow m = F/g$)");
        sb.AppendLine($"$m \\;=\\; \\dfrac{{F}}{{g}} \\;=\\; \\dfrac{{{Fix(F)}}}{{{Fix(_g)}}} \\;=\\; {Fix(m)}\\ \\mathrm{{kg}}$");
        sb.AppendLine();

        AnswerBox(sb, $"F \\;=\\; {Fix(F)}\\ \\mathrm{{N}}\\qquad (\\,m \\approx {Fix(m)}\\ \\mathrm{{kg}}\\,)");
        sb.AppendLine();
        Note(sb, "If the same pressure acts on a larger area, a larger force results — pressure is force per unit area.");

        return sb.ToString();
    }

    // ----- Area (A = F / P) -----
    string BuildAreaDerivation()
    {
        _texSb.Length = 0;
        StringBuilder sb = _texSb;

        Header(sb, "Find the Contact Area");

        Step(sb, 1, "List the given quantities");
        sb.AppendLine($"$F = {Fix(_F)}\\ \\mathrm{{N}}$");
        sb.AppendLine($"$m = {Fix(_m)}\\ \\mathrm{{kg}}$");
        sb.AppendLine($"$P = {Fix(_P)}\\ \\mathrm{{Pa}}$");
        sb.AppendLine();

        Step(sb, 2, "Start from the definition of pressure");
        sb.AppendLine("$P \\;=\\; \\dfrac{F}{A}$");
        sb.AppendLine();

        Step(sb, 3, "Solve algebraically for $A$");
        sb.AppendLine("$P \\cdot A \\;=\\; F \\;\\Longrightarrow\\; A \\;=\\; \\dfrac{F}{P}$");
        sb.AppendLine();

        Step(sb, 4, "Substitute the values (with units)");
        sb.AppendLine($"$A \\;=\\; \\dfrac{{{Fix(_F)}\\ \\mathrm{{N}}}}{{{Fix(_P)}\\ \\mathrm{{Pa}}}}$");
        sb.AppendLine();

        // Applies the solver's pressure threshold; below it the derivation shows A = 0.
        float A = _P > 0.001f ? (_F / _P) : 0f;
        Step(sb, 5, "Simplify (note $\\mathrm{N/Pa = m^{2}}$)");
        sb.AppendLine($"$A \\;=\\; {Fix(A)}\\ \\mathrm{{m^{{2}}}}$");
        sb.AppendLine();

        int shape = shapeDropdown.value;
        Step(sb, 6, "Recover the dimension(s) for the chosen shape");
        switch (shape)
        {
            case 0:
                sb.AppendLine("$\\text{Square: } A = d^{2} \\;\\Longrightarrow\\; d = \\sqrt{A}$");
                // Max keeps the square root defined if A is negative, which typed values outside
                // the slider ranges can cause.
                sb.AppendLine($"$d \\;=\\; \\sqrt{{{Fix(A)}}} \\;=\\; {Fix(Mathf.Sqrt(Mathf.Max(0f, A)))}\\ \\mathrm{{m}}$");
                break;
            case 1:
                // Mirrors the L = W choice made by RecalculateUnknown for rectangles.
                sb.AppendLine("$\\text{Rectangle (assuming } L=W\\text{): } A = L\\!\\cdot\\! W \\;\\Longrightarrow\\; L = W = \\sqrt{A}$");
                sb.AppendLine($"$L = W \\;=\\; \\sqrt{{{Fix(A)}}} \\;=\\; {Fix(Mathf.Sqrt(Mathf.Max(0f, A)))}\\ \\mathrm{{m}}$");
                break;
            case 2:
                sb.AppendLine("$\\text{Circle: } A = \\pi r^{2} \\;\\Longrightarrow\\; r = \\sqrt{\\dfrac{A}{\\pi}}$");
                sb.AppendLine($"$r \\;=\\; \\sqrt{{\\dfrac{{{Fix(A)}}}{{\\pi}}}} \\;=\\; {Fix(Mathf.Sqrt(Mathf.Max(0f, A) / Mathf.PI))}\\ \\mathrm{{m}}$");
                break;
        }
        sb.AppendLine();

        AnswerBox(sb, $"A \\;=\\; {Fix(A)}\\ \\mathrm{{m^{{2}}}}");
        sb.AppendLine();
        Note(sb, "A larger contact area distributes the same force over more of the surface, reducing the pressure on each square metre.");

        return sb.ToString();
    }

    // ----- Shape-area sub-derivation -----
    void AppendAreaDerivation(StringBuilder sb)
    {
        // Prints the _A already computed by CalculateAreaInternal rather than recomputing it, so
        // the derivation matches the area label.
        switch (shapeDropdown.value)
        {
            case 0:
                sb.AppendLine("$A_{\\text{square}} \\;=\\; d^{2}$");
                sb.AppendLine($"$A \\;=\\; ({Fix(_d1)}\\ \\mathrm{{m}})^{{2}} \\;=\\; {Fix(_A)}\\ \\mathrm{{m^{{2}}}}$");
                break;
            case 1:
                sb.AppendLine("$A_{\\text{rect}} \\;=\\; L \\cdot W$");
                sb.AppendLine($"$A \\;=\\; {Fix(_d1)}\\ \\mathrm{{m}}\\;\\times\\;{Fix(_d2)}\\ \\mathrm{{m}}\\;=\\;{Fix(_A)}\\ \\mathrm{{m^{{2}}}}$");
                break;
            case 2:
                sb.AppendLine("$A_{\\text{circle}} \\;=\\; \\pi r^{2}$");
                sb.AppendLine($"$A \\;=\\; \\pi \\cdot ({Fix(_d1)}\\ \\mathrm{{m}})^{{2}} \\;=\\; {Fix(_A)}\\ \\mathrm{{m^{{2}}}}$");
                break;
        }
        sb.AppendLine();
    }

    /// <summary>
    /// Writes no blank line after the dimensions, because callers append g and then the separating
    /// blank line.
    /// </summary>
    void AppendDimensionGivens(StringBuilder sb)
    {
        switch (shapeDropdown.value)
        {
            case 0:
                sb.AppendLine($"$d = {Fix(_d1)}\\ \\mathrm{{m}}$");
                break;
            case 1:
                sb.AppendLine($"$L = {Fix(_d1)}\\ \\mathrm{{m}},\\;\\;\\; W = {Fix(_d2)}\\ \\mathrm{{m}}$");
                break;
            case 2:
                sb.AppendLine($"$r = {Fix(_d1)}\\ \\mathrm{{m}}$");
                break;
        }
    }

    // ----- TeX helpers -----
    static string Fix(float v) => v.ToString("0.###");

    static void Header(StringBuilder sb, string title)
    {
        // LatexToTmpRichText replaces this exact rule string with a box-drawing line, so both must
        // stay identical.
        sb.AppendLine("\\textbf{" + title + "}");
        sb.AppendLine("\\rule{6cm}{0.5pt}");
        sb.AppendLine();
    }

    static void Step(StringBuilder sb, int n, string description)
    {
        sb.AppendLine("\\textbf{Step " + n + ".} " + description);
    }

    static void AnswerBox(StringBuilder sb, string body)
    {
        sb.AppendLine("\\boxed{\\;" + body + "\\;}");
    }

    static void Note(StringBuilder sb, string text)
    {
        sb.AppendLine("\\textit{Note: " + text + "}");
    }

    /// <summary>Renders the LaTeX as TMP rich text on the fallback label.</summary>
    void SetDerivationText(string latex)
    {
        // An empty input leaves the previous derivation on screen.
        if (string.IsNullOrEmpty(latex)) return;

        if (derivationFallback != null)
        {
            derivationFallback.text = LatexToTmpRichText(latex);
        }
    }

    /// <summary>Best-effort LaTeX to TMP rich text conversion.</summary>
    static string LatexToTmpRichText(string s)
    {
        // With the math delimiters removed, text and math are converted as one stream.
        s = s.Replace("$", "");
        // Common squares and cubes become Unicode superscripts. Any other exponent falls through
        // to <sup> tags. Done first, so a unit such as \mathrm{m^{2}} has no inner braces left.
        s = s.Replace("^{2}", "²").Replace("^2", "²").Replace("^{3}", "³").Replace("^3", "³");
        // Symbols are replaced before the brace regexes run. For example, \pi inside
        // \dfrac{A}{\pi} is already π when the fraction pattern runs.
        s = s.Replace("\\cdot", "·")
             .Replace("\\times", "×")
             .Replace("\\Longrightarrow", "⟹")
             .Replace("\\Rightarrow", "⇒")
             .Replace("\\approx", "≈")
             .Replace("\\qquad", "    ")
             .Replace("\\pi", "π")
             .Replace("\\;", " ")
             .Replace("\\,", " ")
             .Replace("\\!", "")
             .Replace("\\ ", " ")
             .Replace("\\rule{6cm}{0.5pt}", "────────────────────────");

        // Each pattern matches only braces with no braces inside, so nested groups are resolved
        // from the inside out across successive passes. \mathrm must go before \boxed because
        // answer bodies contain \mathrm groups. \text{ does not match \textit{ or \textbf{,
        // because the brace must follow "text" directly.
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\mathrm\{([^{}]*)\}", "$1");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\text\{([^{}]*)\}", "$1");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\textit\{([^{}]*)\}", "<i>$1</i>");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\textbf\{([^{}]*)\}", "<b>$1</b>");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\boxed\{([^{}]*)\}", "<color=#FFD700><b>┃ $1 ┃</b></color>");

        // Matches \frac and \dfrac. Each Replace rewrites every innermost fraction, and the loop
        // runs at most four passes for nested ones, so \dfrac{F}{A} becomes (F)/(A).
        var fracRx = new System.Text.RegularExpressions.Regex(@"\\d?frac\{([^{}]*)\}\{([^{}]*)\}");
        for (int i = 0; i < 4 && fracRx.IsMatch(s); i++) s = fracRx.Replace(s, "($1)/($2)");

        // Runs after the fractions, so the circle's \sqrt{\dfrac{A}{\pi}} ends as √((A)/(π)).
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\\sqrt\{([^{}]*)\}", "√($1)");
        // Only exponents other than 2 and 3 are still present here, and they become <sup> tags.
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\^\{([^{}]+)\}", "<sup>$1</sup>");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"\^([0-9A-Za-z])", "<sup>$1</sup>");
        // Runs after \text is removed, so A_{\text{square}} becomes A<sub>square</sub>. Any
        // command not handled above passes through literally.
        s = System.Text.RegularExpressions.Regex.Replace(s, @"_\{([^{}]+)\}", "<sub>$1</sub>");

        return s;
    }

    // ==================================================================
    void Update3DVisuals()
    {
        int shape = shapeDropdown.value;
        bool isCylinder = (shape == 2);
        // The mesh is reassigned every frame, so a shape change takes effect without an extra
        // event.
        objMeshFilter.mesh = isCylinder ? meshCylinder : meshCube;

        // The height is 0.05 per kilogram, clamped to 0.2–10: 10 kg gives 0.5, 1 kg is raised to
        // 0.2 and 200 kg gives 10.
        float height = Mathf.Clamp(_m * 0.05f, 0.2f, 10f);
        Vector3 scale = Vector3.one;

        if (shape == 0) { scale = new Vector3(_d1, height, _d1); }
        else if (shape == 1) { scale = new Vector3(_d1, height, _d2); }
        else { float diameter = _d1 * 2f; scale = new Vector3(diameter, height / 2f, diameter); }

        physicsObject.localScale = scale;
        // The cylinder's halved scale is doubled back to get its real height, and the object is
        // raised by half of it so a centred mesh rests on the parent's origin.
        float visualHeight = isCylinder ? scale.y * 2f : scale.y;
        physicsObject.localPosition = new Vector3(0, visualHeight / 2f, 0);

        if (platformRenderer)
        {
            // The pressure fraction of the limit sets the colour: 250 Pa of 500 gives 0.5, halfway
            // from green to red.
            float stress = Mathf.Clamp01(_P / maxPressureLimit);
            Color c = Color.Lerp(Color.green, Color.red, stress);
            platformRenderer.material.color = c;
        }
    }

    void UpdateMeter()
    {
        if (gaugeNeedle == null) return;
        float stress = Mathf.Clamp01(_P / maxPressureLimit);
        // The needle turns from 90° at zero pressure to -90° at the limit; 250 of 500 points it
        // straight up at 0°.
        float angle = Mathf.Lerp(90f, -90f, stress);
        gaugeNeedle.localRotation = Quaternion.Euler(0, 0, angle);

        // F0 rounds the reading to whole pascals.
        if (gaugeText) gaugeText.text = $"{_P:F0} Pa";
    }

    /// <summary>
    /// Only the rectangle (shape 1) uses the second dimension, so its group is interactable only
    /// for that shape, and locked even then while mode 2 solves for the dimensions. Shapes 0 and 2
    /// keep _d2 but ignore it in the area.
    /// </summary>
    void OnShapeChanged(int val) { bool isRect = (val == 1); SetGroupInteractable(groupDim2, isRect && calcModeDropdown.value != 2); if (val == 0) labelDim1.text = "Side Length, L (Meter)"; else if (val == 1) { labelDim1.text = "Length"; labelDim2.text = "Width"; } else labelDim1.text = "Radius"; RecalculateUnknown(); }
    /// <summary>
    /// Unlocks every group and then locks the one holding the unknown: pressure for mode 0,
    /// mass/force for mode 1 and both dimension groups for mode 2. Outside mode 2, the width group
    /// is enabled only for the rectangle. A solve runs afterwards.
    /// </summary>
    void OnModeChanged(int val) { _isUpdatingUI = true; SetGroupInteractable(groupMassForce, true); SetGroupInteractable(groupPressure, true); SetGroupInteractable(groupDim1, true); switch (val) { case 0: SetGroupInteractable(groupPressure, false); break; case 1: SetGroupInteractable(groupMassForce, false); break; case 2: SetGroupInteractable(groupDim1, false); SetGroupInteractable(groupDim2, false); break; } if (val != 2) SetGroupInteractable(groupDim2, shapeDropdown.value == 1); _isUpdatingUI = false; RecalculateUnknown(); }
    /// <summary>
    /// A null group is ignored. A CanvasGroup is added on first use, and locked groups dim to half
    /// alpha.
    /// </summary>
    void SetGroupInteractable(GameObject group, bool state) { if (!group) return; CanvasGroup cg = group.GetComponent<CanvasGroup>(); if (!cg) cg = group.AddComponent<CanvasGroup>(); cg.interactable = state; cg.alpha = state ? 1f : 0.5f; }
    /// <summary>
    /// NaN and Infinity are written as 0. A value above the slider's maximum raises it to 1.5 times
    /// that value (force 3000 against 2000 gives 4500), and the maximum never shrinks back. Setting
    /// the text raises the input's change event, which returns because the guard is up.
    /// </summary>
    void UpdateInputSafe(TMP_InputField input, Slider slider, float value) { _isUpdatingUI = true; if (float.IsNaN(value) || float.IsInfinity(value)) value = 0f; if (value > slider.maxValue) slider.maxValue = value * 1.5f; slider.value = value; input.text = value.ToString("F2"); _isUpdatingUI = false; }
    /// <summary>
    /// Null sliders are skipped.
    /// </summary>
    static void SetupSliderRange(Slider s, float min, float max) { if (s == null) return; s.minValue = min; s.maxValue = max; }

    void SetupBidirectional(TMP_InputField input, Slider slider, Action<float> onValueChange)
    {
        // Programmatic moves are ignored. A user's slider move is echoed into the text field
        // unless the field is focused, so typing is not overwritten.
        slider.onValueChanged.AddListener(val => { if (_isUpdatingUI) return; onValueChange(val); if (!input.isFocused) input.text = val.ToString("F2"); });
        // Unparseable text is ignored and the previous value kept. The parse uses the current
        // culture, so the decimal separator depends on locale. The slider moves without notifying,
        // so a typed value outside its range is used as typed.
        input.onValueChanged.AddListener(text => { if (_isUpdatingUI) return; if (float.TryParse(text, out float val)) { onValueChange(val); slider.SetValueWithoutNotify(val); } });
    }

    // Plain text fallback (no rich TEX characters)
    string GetAreaFormulaLine()
    {
        // Plain-text counterpart of AppendAreaDerivation, using the same shape indices.
        switch (shapeDropdown.value)
        {
            case 0: return $"A = d² = {_d1:F2}² = {_A:F2} m²";
            case 1: return $"A = L×W = {_d1:F2}×{_d2:F2} = {_A:F2} m²";
            case 2: return $"A = πr² = π×{_d1:F2}² = {_A:F2} m²";
            default: return $"A = {_A:F2} m²";
        }
    }

    static string SciOrFix(float v, string unit)
    {
        float a = Mathf.Abs(v);
        // Zero and moderate magnitudes use two decimals (98.1 shows as 98.10 Pa). Values of 1e6 or
        // more, or 0.001 or less, switch to exponent form, so 2000000 shows as 2E+6 and 0.0005 as
        // 5E-4.
        if (a != 0f && (a >= 1e6f || a <= 0.001f)) return $"{v:0.###E+0} {unit}";
        return $"{v:F2} {unit}";
    }
}
