/*
 * Computes mass from work, acceleration and distance as W divided by a times s when the calculate
 * button is pressed, placing the result in the m field and the result label. The four variables
 * share one binding scheme: Hook makes slider moves update the text and finished edits update the
 * slider, Val prefers the slider over the text, and Set writes a value through the slider's range.
 * ResetAll, run from Start after Awake's wiring, restores the defaults and clears the result line.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class M_W_div_AS_Calc : MonoBehaviour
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
    public float defaultM;     // mặc định cho ô m
    public float defaultW = 1f;
    public float defaultA = 1f;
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
            v.slider.onValueChanged.AddListener(x => { if (v.input) v.input.SetTextWithoutNotify(Format(x)); });

        if (v.input)
            v.input.onEndEdit.AddListener(t =>
            {
                if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t)));
            });
    }

    // ---------------- Calculations ----------------
    void Calc()
    {
        // m = W / (a * s)
        float W = Val(this.W);
        // These locals shadow the fields of the same name, so the fields are reached through this.
        float a = Val(this.a);
        float s = Val(this.s);

        float den = a * s;
        // Only the product is checked: a = 0, s = 0, or a tiny product such as 0.001 × 0.0005,
        // ends the call with a message.
        if (Mathf.Abs(den) < 1e-6f)
        {
            SetResult("Cannot compute m: a·s is 0.");
            return;
        }

        // Example: W = 12, a = 2, s = 3 gives den = 6 and m = 2, shown as 2.000.
        float m = W / den;
        Set(this.m, m);
        SetResult($"m = W/(a·s) = {Format(m)} kg");
    }

    void ResetAll()
    {
        Set(W, defaultW);
        Set(m, defaultM);
        Set(a, defaultA);
        Set(s, defaultS);
        SetResult("m = ?");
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

    string Format(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);

    float ClampToSlider(float x, Slider sld)
        => Mathf.Clamp(x, sld.minValue, sld.maxValue);

    void SetResult(string t)
    {
        if (result) result.text = t;
    }
}
