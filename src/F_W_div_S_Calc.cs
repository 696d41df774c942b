/*
 * Computes force as work divided by distance on a button press, writing the result into the F
 * field and the result label. Var pairs an optional input with an optional slider; Hook keeps the
 * two in step, Val reads the slider first and falls back to parsing the text, and Set clamps to
 * the slider range before showing the value. Start calls ResetAll once Awake has attached the
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class F_W_div_S_Calc : MonoBehaviour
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

    [Header("UI")]
    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float defaultF;
    public float defaultW = 1f;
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
                // With no slider, the parsed text is shown back in fixed form, e.g. "3,5" becomes
                // 3.500.
                if (v.slider) v.slider.value = ClampToSlider(Parse(t), v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : Parse(t)));
            });
    }

    // ---------------- Calculations ----------------
    void Calc()
    {
        // F = W / S
        float w = Val(W);
        float s = Val(S);

        // A zero or near-zero distance is refused before dividing, and the F field keeps its
        // previous value.
        if (Mathf.Abs(s) < 1e-6f)
        {
            SetResult("Cannot compute F: S is 0.");
            return;
        }

        // Example: W = 10, S = 4 gives F = 2.5, shown as 2.500.
        float f = w / s;
        Set(F, f);
        SetResult($"F = W/S = {Format(f)} N");
    }

    void ResetAll()
    {
        Set(W, defaultW);
        Set(F, defaultF);     // output field
        Set(S, defaultS);
        SetResult("F = ?");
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
    /// decimals sets the number of fixed-point digits, and the invariant culture keeps the dot as
    /// the separator whatever the device locale.
    /// </summary>
    string Format(float x) => x.ToString("F" + decimals, CultureInfo.InvariantCulture);

    float ClampToSlider(float x, Slider sld)
        => Mathf.Clamp(x, sld.minValue, sld.maxValue);

    void SetResult(string t)
    {
        if (result) result.text = t;
    }
}
