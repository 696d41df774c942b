/*
 * Computes gravitational potential energy as m times g times h on a button press and writes it to
 * the EP field and the result label. The slider-and-input binding works as in the other
 * calculators but with shorter helper names: V reads, Set writes, P parses, F formats and R shows
 * text. Awake hooks the controls and buttons before Start resets everything to the defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class EP_mgh_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;   // optional
        public Slider slider;          // optional
    }

    [Header("Variables (binding)")]
    public Var EP;  // kết quả Ep
    public Var m;   // khối lượng (kg)
    public Var g;   // gia tốc trọng trường (m/s²)
    public Var h;   // độ cao (m)

    [Header("UI")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float dEP;
    public float dm = 1f;
    public float dg = 9.8f;
    public float dh = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(EP);
        Hook(m);
        Hook(g);
        Hook(h);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float _m = V(m);
        float _g = V(g);
        float _h = V(h);

        // There is no divisor, so there is no zero guard: m = 2, g = 9.8, h = 3 gives 58.8, shown
        // as 58.800, and a zero in any input just gives 0.
        float ep = _m * _g * _h;
        Set(EP, ep);

        R($"EP = m·g·h = {F(ep)} J");
    }

    void ResetAll()
    {
        Set(EP, dEP);
        Set(m, dm);
        Set(g, dg);
        Set(h, dh);
        R($"E<sub>p</sub> = ?");
    }

    // ---------- binding ----------
    void Hook(Var v)
    {
        v.slider?.onValueChanged.AddListener(x => v.input?.SetTextWithoutNotify(F(x)));

        if (v.input)
            v.input.onEndEdit.AddListener(t =>
            {
                float x = P(t);
                // Out-of-range text is pulled into the slider's range before being shown back,
                // e.g. -5 on a 0–10 slider becomes 0.000.
                if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue);
                v.input.SetTextWithoutNotify(F(v.slider ? v.slider.value : x));
            });
    }
    float V(Var v) => v.slider ? v.slider.value : P(v.input ? v.input.text : "0");
    void Set(Var v, float x)
    {
        if (v.slider) v.slider.value = Mathf.Clamp(x, v.slider.minValue, v.slider.maxValue);
        v.input?.SetTextWithoutNotify(F(v.slider ? v.slider.value : x));
    }
    /// <summary>
    /// Unparsable text, such as an empty field, becomes 0.
    /// </summary>
    float P(string t) => float.TryParse((t ?? "0").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0;
    string F(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void R(string t) { if (result) result.text = t; }
}
