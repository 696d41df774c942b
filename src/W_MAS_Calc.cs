/*
 * Computes work as the product of mass, acceleration and distance, and writes it into the work
 * field and the result label. Each Var links an optional text field and slider, which listeners
 * added in Awake keep in step. Start resets every field to its default and shows "W = ?".
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class W_MAS_Calc : MonoBehaviour
{
    [System.Serializable] public class Var { public TMP_InputField input; public Slider slider; }

    public Var W, m, a, s; // a selalu m/s^2
    public TextMeshProUGUI result;
    public Button calcButton, resetButton;

    public float defaultW;
    public float defaultM = 1f;
    public float defaultA = 1f;
    public float defaultS = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(W); Hook(m); Hook(a); Hook(s);
        if (calcButton)  calcButton.onClick.AddListener(Calc);
        if (resetButton) resetButton.onClick.AddListener(ResetAll);
    }
    void Start() => ResetAll();

    void Hook(Var v)
    {
        if (v.slider) v.slider.onValueChanged.AddListener(x => { if (v.input) v.input.SetTextWithoutNotify(Format(x)); });
        // After the user finishes typing, the value is clamped into the slider. The text is then
        // rewritten from the slider, or from the parsed text when there is no slider.
        if (v.input)  v.input.onEndEdit.AddListener(t => { if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider); if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t))); });
    }

    void Calc()
    {
        float mass = Val(m), acc = Val(a), d = Val(s);
        // For example, m=2, a=3, s=4 gives 24 J; any zero input gives 0.
        float ans = mass * acc * d;            // W = m·a·s
        Set(W, ans);
        SetResult("W = m·a·s = " + Format(ans) + " J");
    }

    void ResetAll() { Set(W, defaultW); Set(m, defaultM); Set(a, defaultA); Set(s, defaultS); SetResult("W = ?"); }

    // helpers
    float Val(Var v) { if (!v.slider) return Parse(v.input ? v.input.text : "0"); return v.slider.value; }
    /// <summary>
    /// The written value is limited to the slider's range, so a large W may show clamped in the
    /// field while the label shows the full product.
    /// </summary>
    void Set(Var v, float x) { if (v.slider) v.slider.value = ClampToSlider(x, v.slider); if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : x)); }
    /// <summary>
    /// Unparsable or null text counts as 0, and a comma is read as a decimal point.
    /// </summary>
    float Parse(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
    string Format(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);
    float ClampToSlider(float x, Slider sld) => Mathf.Clamp(x, sld.minValue, sld.maxValue);
    void SetResult(string t) { if (result) result.text = t; }
}
