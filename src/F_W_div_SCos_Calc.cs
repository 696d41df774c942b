/*
 * Solves the work equation for force. The calculate button reads work, distance and angle,
 * computes W/(S·cosθ), and writes the answer into the force field and the result label. Each Var
 * pairs an optional text field with an optional slider, and listeners added in Awake keep the two
 * in step. Start then loads every pair with the defaults. A value is read from the slider when
 * there is one, otherwise parsed from the text, so a slider's range also limits the force that
 * gets written back.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class F_W_div_SCos_Calc : MonoBehaviour
{
    [System.Serializable] public class Var { public TMP_InputField input; public Slider slider; }

    [Header("Inputs (SI)")]
    public Var W;          // Work (J)
    public Var F;          // Force (N)  (kept for hooks; result overwrites)
    public Var S;          // Distance (m)
    public Var thetaDeg;   // Angle (deg): F → direction

    [Header("Output")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float defaultW = 1f;
    public float defaultF;
    public float defaultS = 1f;
    public float defaultThetaDeg = 0f;

    [Header("Other")]
    public int decimals = 3;

    private const float eps = 1e-6f;

    void Awake()
    {
        Hook(W); Hook(F); Hook(S); Hook(thetaDeg);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float w = Val(W), s = Val(S), th = Val(thetaDeg);

        float denom = s * Mathf.Cos(th * Mathf.Deg2Rad);
        // A near-zero denominator is rejected rather than divided by: S of 0, or θ of 90° where
        // cos is 0. For example, W=1, S=2, θ=60° gives denom 1 and F=1.
        if (Mathf.Abs(denom) < eps)
        {
            SetResult("Cannot compute F: S·cosθ is 0.");
            return;
        }

        float f = w / denom;
        // The shown F is clamped to the force slider's range when one exists, while the label
        // prints the unclamped value.
        Set(F, f);

        SetResult("F = W/(S·cosθ) = " + Fmt(f));
    }

    void ResetAll()
    {
        Set(W,          defaultW);
        Set(F,          defaultF);
        Set(S,          defaultS);
        Set(thetaDeg,   defaultThetaDeg);
        SetResult("Ready.");
    }

    void Hook(Var v)
    {
        if (v.slider) v.slider.onValueChanged.AddListener(x => v.input?.SetTextWithoutNotify(Fmt(x)));
        if (v.input)  v.input.onEndEdit.AddListener(t =>
        {
            float p = Parse(t);
            // A typed value is clamped to the slider range, and the text is rewritten from the
            // slider value so both show the same number.
            if (v.slider) v.slider.value = Mathf.Clamp(p, v.slider.minValue, v.slider.maxValue);
            v.input.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : p));
        });
    }

    // ---------- Helpers ----------
    float Val(Var v) { if (!v.slider) return Parse(v.input ? v.input.text : "0"); return v.slider.value; }
    void  Set(Var v, float x) { if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue); v.input?.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : x)); }
    /// <summary>
    /// Commas become dots before invariant parsing, so "2,5" reads as 2.5; null or unparsable text
    /// gives 0.
    /// </summary>
    float Parse(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
    string Fmt(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void  SetResult(string t) { if (result) result.text = t; }
}
