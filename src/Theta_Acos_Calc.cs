/*
 * Solves the work equation for the angle. The calculate button reads work, force and distance,
 * takes arccos of W/(F·S), and writes the angle in degrees into the θ field and the result label.
 * Two guards run before the arccos: a near-zero F·S is rejected, and so is a ratio outside [-1,
 * 1], for which no real angle exists. Each Var links an optional text field and slider, kept in
 * step by listeners added in Awake. Start loads the defaults.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Theta_Acos_Calc : MonoBehaviour
{
    [System.Serializable] public class Var { public TMP_InputField input; public Slider slider; }

    [Header("Inputs")]
    public Var W;           // Work (J)
    public Var F;           // Force (N)
    public Var S;           // Distance (m)
    public Var thetaDeg;    // Angle (deg) in [0,180]

    [Header("Output")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults (SI)")]
    public float defaultW    = 1f;
    public float defaultF    = 1f;
    public float defaultS    = 1f;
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
        float w = Val(W);
        float f = Val(F);
        float s = Val(S);

        float denom = f * s;
        // F or S being 0 makes the ratio undefined, so θ is not changed.
        if (Mathf.Abs(denom) < eps)
        {
            SetResult("Cannot compute θ: F·S is 0.");
            return;
        }

        float cosTheta = w / denom;                 // θ = arccos(W / (F·S))
        // For example, W=3, F=1, S=2 gives 1.5, which has no arccos, so the calculation stops with
        // a message.
        if (cosTheta < -1f || cosTheta > 1f)
        {
            SetResult("No real θ: W/(F·S) must be between -1 and 1.");
            return;
        }

        // For example, W=1, F=2, S=1 gives cosθ=0.5 and θ=60°; a negative W gives an angle above
        // 90°.
        float thetaRad = Mathf.Acos(cosTheta);      // [0, π]
        float thetaDeg = thetaRad * Mathf.Rad2Deg;

        // The local thetaDeg hides the field of the same name, hence this.thetaDeg; the slider
        // range may clamp the shown angle.
        Set(this.thetaDeg, thetaDeg);               // set the θ slider/input

        SetResult("θ = arccos(W/(F·S)) = " + Fmt(thetaDeg) + "°");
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
            if (v.slider) v.slider.value = Mathf.Clamp(p, v.slider.minValue, v.slider.maxValue);
            // The text is redrawn from the clamped slider value, so out-of-range typing snaps to
            // the nearest limit.
            v.input.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : p));
        });
    }

    // ---------- Helpers ----------
    float Val(Var v){ if (!v.slider) return Parse(v.input ? v.input.text : "0"); return v.slider.value; }
    void  Set(Var v,float x){ if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue);
                             v.input?.SetTextWithoutNotify(Fmt(v.slider ? v.slider.value : x)); }
    /// <summary>
    /// Commas are accepted as decimal marks; null or bad text reads as 0.
    /// </summary>
    float Parse(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
    string Fmt(float x)   => x.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void  SetResult(string t) { if (result) result.text = t; }
}
