/*
 * Computes work as force times distance on the calculate button and writes it to the W field and
 * the result label. The three Var bindings each pair an optional slider with an optional input;
 * Hook keeps them mirrored, Val reads the slider first, and Set writes through the slider's range.
 * Start runs ResetAll after Awake's wiring, which zeroes W by default.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class W_FS_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;   // optional
        public Slider slider;          // optional
    }

    [Header("Variables (binding)")]
    public Var W; // Công (J)
    public Var F; // Lực (N)
    public Var S; // Quãng đường (m)
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float defaultW = 0f;
    public float defaultF = 1f;
    public float defaultS = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(W);
        Hook(F);
        Hook(S);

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
                if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t)));
            });
    }

    // ---------------- Calculations ----------------
    void Calc()
    {
        float _F = Val(F);
        float _S = Val(S);
        // Multiplication needs no zero guard: F = 3, S = 4 gives 12, shown as 12.000, and an
        // input-only variable holding unparsable text reads as 0, so W becomes 0.
        float _W = _F * _S;       // W = F·S

        // If W has a slider, the field shows the product clamped to its range, while the result
        // line shows the full value.
        Set(W, _W);
        SetResult($"W = F·S = {Format(_W)} J");
    }

    void ResetAll()
    {
        Set(W, defaultW);  // output
        Set(F, defaultF);
        Set(S, defaultS);
        SetResult("W = ?");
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
    /// Invariant-culture parsing, with commas turned into dots, accepts both 2.5 and 2,5.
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
