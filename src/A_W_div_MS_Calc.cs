/*
 * Computes acceleration as work divided by mass times distance when the calculate button is
 * pressed, and writes it into the a field and the result label. Awake links each variable's slider
 * and input so they mirror each other and hooks both buttons; Start then runs ResetAll, so
 * defaults are written after the listeners exist. All reads go through Val and all writes through
 * Set, which keeps a slider-backed value inside that slider's range.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class A_W_div_MS_Calc : MonoBehaviour
{
    /// <summary>
    /// Both controls are optional; when both are bound, the slider holds the value and the input
    /// only displays it.
    /// </summary>
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;   // optional
        public Slider slider;          // optional
    }

    [Header("Variables (binding)")]
    public Var W; // Công W (J)
    public Var m; // Khối lượng m (kg)
    public Var a; // Gia tốc a (m/s²)
    public Var s; // Quãng đường s (m)

    [Header("UI")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float defaultA;
    public float defaultW = 1f;
    public float defaultM = 1f;
    public float defaultS = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(W);
        Hook(m);
        Hook(a);
        Hook(s);

        if (calcButton) calcButton.onClick.AddListener(Calc);
        if (resetButton) resetButton.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    // ---------------- UI wiring ----------------
    void Hook(Var v)
    {
        if (v.slider)
            v.slider.onValueChanged.AddListener(x =>
            {
                if (v.input) v.input.SetTextWithoutNotify(Format(x));
            });

        if (v.input)
            v.input.onEndEdit.AddListener(t =>
            {
                // Assigning the slider fires its listener above, and the next line rewrites the
                // text again, so typing 500 into a 0–100 slider leaves 100.000 shown.
                if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t)));
            });
    }

    // ---------------- Calculations ----------------
    void Calc()
    {
        // a = W / (m * s)
        float W = Val(this.W);
        float m = Val(this.m);
        float s = Val(this.s);

        float den = m * s;
        if (Mathf.Abs(den) < 1e-6f)
        {
            SetResult("Cannot compute a: m·s is 0.");
            return;
        }

        // Example: W = 12, m = 2, s = 3 gives den = 6 and a = 2, shown as 2.000.
        float _a = W / den;
        Set(a, _a);
        SetResult($"a = W/(m·s) = {Format(_a)} ms<sup>-2</sup>");
    }

    void ResetAll()
    {
        Set(W, defaultW);
        Set(m, defaultM);
        Set(a, defaultA);
        Set(s, defaultS);
        SetResult("a = ?");
    }

    // ---------------- Helpers ----------------
    float Val(Var v)
        => v.slider ? v.slider.value : Parse(v.input ? v.input.text : "0");

    void Set(Var v, float x)
    {
        if (v.slider) v.slider.value = ClampToSlider(x, v.slider);
        if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : x));
    }

    /// <summary>
    /// Null reads as "0" and a comma is taken as the decimal point, so "2,5" gives 2.5; text that
    /// still fails to parse yields 0 rather than an error.
    /// </summary>
    float Parse(string t)
        => float.TryParse((t ?? "0").Replace(',', '.'),
                          NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0f;

    string Format(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);

    float ClampToSlider(float x, Slider sld)
        => Mathf.Clamp(x, sld.minValue, sld.maxValue);

    void SetResult(string t)
    {
        if (result) result.text = t;
    }
}
