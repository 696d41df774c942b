/*
 * Solves the work equation for distance. The calculate button reads work, force and angle,
 * computes W/(F·cosθ), and writes the answer into the distance field and the result label. Each
 * Var pairs an optional text field with an optional slider, which listeners added in Awake keep in
 * sync. Start fills every pair from the defaults. A value is read from the slider when there is
 * one, otherwise parsed from the text.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class S_W_div_FCos_Calc : MonoBehaviour
{
    [System.Serializable] public class Var { public TMP_InputField input; public Slider slider; }

    [Header("Inputs")]
    public Var W;        // Work (J)
    public Var F;        // Force (N)
    public Var S;        // Distance (m) (kept for hooks; result overwrites)
    public Var thetaDeg; // Angle (deg)  → for distance, compute using cosθ

    [Header("Output")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults (SI)")]
    public float defaultW       = 1f;
    public float defaultF       = 1f;
    public float defaultS;
    public float defaultThetaDeg= 0f;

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
        float w = Val(W);
        float f = Val(F);
        float th = Val(thetaDeg);

        // S = W / (F·cosθ)
        float denom = f * Mathf.Cos(th * Mathf.Deg2Rad);
        // A force of 0, or θ near 90°, leaves no usable denominator, so the label reports it and S
        // is left untouched. For example, W=4, F=2, θ=0° gives S=2.
        if (Mathf.Abs(denom) < eps)
        {
            SetResult("Cannot compute S: F·cosθ is 0.");
            return;
        }

        float s = w / denom;
        // If the S slider's range cannot hold the result, the field shows the clamped value while
        // the label shows the exact one.
        Set(S, s);

        SetResult("S = W/(F·cosθ) = " + Fmt(s));
    }

    void ResetAll()
    {
        Set(W,        defaultW);
        Set(F,        defaultF);
        Set(S,        defaultS);
        Set(thetaDeg, defaultThetaDeg);
        SetResult("Ready.");
    }

    void Hook(Var v)
    {
        if (v.slider) v.slider.onValueChanged.AddListener(x => v.input?.SetTextWithoutNotify(Fmt(x)));
        if (v.input)  v.input.onEndEdit.AddListener(t =>
        {
            float p = Parse(t);
            // A typed value is clamped to the slider range, and the text is rewritten from the
            // slider so both agree.
            if (v.slider) v.slider.value = Mathf.Clamp(p, v.slider.minValue, v.slider.maxValue);
            v.input.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : p));
        });
    }

    // ---------- Helpers ----------
    float Val(Var v)    { if (!v.slider) return Parse(v.input ? v.input.text : "0"); return v.slider.value; }
    void Set(Var v,float x){ if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue);
                             v.input?.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : x)); }
    /// <summary>
    /// Commas are turned into dots so either decimal mark parses; null or invalid text becomes 0.
    /// </summary>
    float Parse(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
    string Fmt(float x)   => x.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void  SetResult(string t) { if (result) result.text = t; }
}
