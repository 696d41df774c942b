/*
 * Computes work from force, distance and angle as F·S·cosθ, and writes it into the work field and
 * the result label. There is no division here, so every press of calculate produces a number. Each
 * Var links an optional text field and slider, kept in sync by listeners added in Awake. Start
 * resets all fields to the defaults and shows "W = ?".
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class W_FSCos_Calc : MonoBehaviour
{
    [System.Serializable] public class Var { public TMP_InputField input; public Slider slider; }

    [Header("Inputs (SI)")]
    public Var W;         // Work (J) – target; result overwrites display
    public Var F;         // Force (N)
    public Var S;         // Distance (m)
    public Var thetaDeg;  // Angle (deg)

    [Header("Output")]
    public TextMeshProUGUI result;

    [Header("Buttons")]
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults (SI)")]
    public float defaultW;
    public float defaultF       = 1f;
    public float defaultS       = 1f;
    public float defaultThetaDeg= 0f;
    public int   decimals       = 3;

    void Awake()
    {
        Hook(W); Hook(F); Hook(S); Hook(thetaDeg);
        if (calcButton)  calcButton.onClick.AddListener(Calc);
        if (resetButton) resetButton.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float f = Val(F), d = Val(S), th = Val(thetaDeg);
        // For example, F=10, S=2, θ=60° gives 10·2·0.5 = 10 J; angles above 90° make W negative.
        float ans = f * d * Mathf.Cos(th * Mathf.Deg2Rad); // W = F·S·cos θ
        // If W has a slider, the field is clamped to its range while the label keeps the exact
        // result.
        Set(W, ans);
        SetResult("W = F·S·cosθ = " + Fmt(ans) + " J");
    }

    void ResetAll()
    {
        Set(W, defaultW); Set(F, defaultF); Set(S, defaultS); Set(thetaDeg, defaultThetaDeg);
        SetResult("W = ?");
    }

    void Hook(Var v)
    {
        if (v.slider) v.slider.onValueChanged.AddListener(x => v.input?.SetTextWithoutNotify(Fmt(x)));
        if (v.input)  v.input.onEndEdit.AddListener(t =>
        {
            float p = Parse(t);
            // Typed text is clamped through the slider, then redrawn from it so both show the same
            // value.
            if (v.slider) v.slider.value = Mathf.Clamp(p, v.slider.minValue, v.slider.maxValue);
            v.input.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : p));
        });
    }

    // ---------- helpers ----------
    float Val(Var v){ if (!v.slider) return Parse(v.input ? v.input.text : "0"); return v.slider.value; }
    void  Set(Var v,float x){ if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue);
                             v.input?.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : x)); }
    /// <summary>
    /// Commas become dots before invariant parsing; null or invalid text gives 0.
    /// </summary>
    float Parse(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
    string Fmt(float x)   => x.ToString("F"+decimals, CultureInfo.InvariantCulture);
    void  SetResult(string t){ if (result) result.text = t; }
}
