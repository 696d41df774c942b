/*
 * Computes distance as work divided by force on a button press and writes it into the S field and
 * the result label; until then S shows its own default. Each of the three variables is a Var whose
 * slider, when present, is the value source while the input mirrors it. Hook keeps the two in step
 * and Set clamps writes to the slider range. Start runs ResetAll after Awake has added every
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class S_W_div_F_Calc : MonoBehaviour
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
    public float defaultF = 1f;     // F nhập (field điều khiển)
    public float defaultW = 1f;     // W nhập
    public float defaultS;    // S kết quả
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

    // ---------- UI wiring ----------
    void Hook(Var v)
    {
        if (v.slider)
            v.slider.onValueChanged.AddListener(x => { if (v.input) v.input.SetTextWithoutNotify(Format(x)); });

        if (v.input)
            v.input.onEndEdit.AddListener(t =>
            {
                // Parsing once and reusing val keeps both branches on the same number; text such
                // as "abc" reads as 0 before any clamping.
                float val = Parse(t);
                if (v.slider) v.slider.value = ClampToSlider(val, v.slider);
                if (v.input) v.input.SetTextWithoutNotify(Format(v.slider ? v.slider.value : val));
            });
    }

    // ---------- Calculations ----------
    void Calc()
    {
        float W = Val(this.W);
        float F = Val(this.F);

        // A force near zero stops here and leaves the S field unchanged.
        if (Mathf.Abs(F) < 1e-6f)
        {
            SetResult("Cannot compute S: F is 0.");
            return;
        }

        // S = W / F
        float s = W / F;
        // Example: W = 10, F = 4 gives s = 2.5, shown as 2.500.
        Set(S, s);
        SetResult($"S = W/F = {Format(s)} m");
    }

    void ResetAll()
    {
        Set(W, defaultW);
        Set(F, defaultF);
        Set(S, defaultS);
        SetResult("S = ?");
    }

    // ---------- Helpers ----------
    float Val(Var v)
        => v.slider ? v.slider.value : Parse(v.input ? v.input.text : "0");

    void Set(Var v, float x)
    {
        if (v.slider) v.slider.value = ClampToSlider(x, v.slider);
        // With a slider present, the text shows the clamped slider value, not x.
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
