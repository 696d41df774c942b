/*
 * Computes distance from work, mass and acceleration as W divided by m times a on the calculate
 * button, writing it to the s field and the result label. Each variable is bound through Hook, so
 * slider moves refresh the text and finished text edits move the slider. Val reads back the slider
 * when one exists and otherwise parses the input text. Start calls ResetAll after Awake has hooked
 * the controls and buttons, so the reset values pass through the same listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class S_W_div_MA_Calc : MonoBehaviour
{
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
    public float defaultW = 1f;
    public float defaultM = 1f;
    public float defaultA = 1f;
    public float defaultS;    // initial value shown in output field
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
                // The parsed text is clamped into the slider's range, e.g. 150 on a 0–100 slider
                // becomes 100, and the text is then rewritten to match.
                if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t)));
            });
    }

    // ---------------- Calculations ----------------
    void Calc()
    {
        // s = W / (m·a)
        float w = Val(W);
        float mass = Val(m);
        float acc = Val(a);

        float den = mass * acc;
        // Guarding the product rather than each factor also catches two small factors, e.g. 0.001
        // × 0.0005.
        if (Mathf.Abs(den) < 1e-6f)
        {
            SetResult("Cannot compute s: m·a is 0.");
            return;
        }

        // Example: W = 12, m = 2, a = 3 gives den = 6 and s = 2, shown as 2.000.
        float sRes = w / den;
        Set(s, sRes);
        SetResult($"s = W/(m·a) = {Format(sRes)} m");
    }

    void ResetAll()
    {
        Set(W, defaultW);
        Set(m, defaultM);
        Set(a, defaultA);
        Set(s, defaultS);   // output field
        SetResult("s = ?");
    }

    // ---------------- Helpers ----------------
    float Val(Var v)
        => v.slider ? v.slider.value : Parse(v.input ? v.input.text : "0");

    void Set(Var v, float x)
    {
        if (v.slider) v.slider.value = ClampToSlider(x, v.slider);
        if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : x));
    }

    float Parse(string t)
        => float.TryParse((t ?? "0").Replace(',', '.'),
                          NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0f;

    /// <summary>
    /// With decimals = 3, a value of 2 is shown as 2.000.
    /// </summary>
    string Format(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);

    float ClampToSlider(float x, Slider sld)
        => Mathf.Clamp(x, sld.minValue, sld.maxValue);

    void SetResult(string t)
    {
        if (result) result.text = t;
    }
}
