using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// ==========================================
// SCRIPT GRAFU
// ==========================================
public class VelocityGraphUI2 : MonoBehaviour
{
    /// <summary>
    /// graphContainer's sizeDelta is read once in Awake and used as the plot size, so points run
    /// from 0 to width on X and 0 to height on Y in anchored coordinates. Resizing the container
    /// later does not rescale the graph.
    /// </summary>
    [Header("Container")]
    public RectTransform graphContainer;

    /// <summary>
    /// Awake hides the templates if they exist, but DrawGridSystem reads all four without null
    /// checks, so all four must be assigned before InitializeGraph is called.
    /// </summary>
    [Header("Grid Visuals (Prefabs)")]
    public GameObject labelTemplateX;
    public GameObject labelTemplateY;
    public GameObject horizontalLineTemplate;
    public GameObject verticalTickTemplate;

    /// <summary>
    /// mainLine is stretched and rotated between the start and end markers, while the three point
    /// markers are only moved. The cleanup in DrawGridSystem skips all four, so they survive a
    /// redraw.
    /// </summary>
    [Header("Graph Elements")]
    public RectTransform mainLine;
    public RectTransform currentPoint;
    public RectTransform startPoint;
    public RectTransform endPoint;

    /// <summary>
    /// These are the axis maxima set by InitializeGraph. CoordsToPosition divides by them, so
    /// InitializeGraph should run before UpdateLivePoint for the live point to land on the drawn
    /// scale.
    /// </summary>
    private float _timeTotal;
    private float _velMax;
    private float _graphWidth;
    private float _graphHeight;

    private void Awake()
    {
        // sizeDelta equals the rect's real size only when its anchors coincide; with stretched
        // anchors these would not be the drawn width and height.
        _graphWidth = graphContainer.sizeDelta.x;
        _graphHeight = graphContainer.sizeDelta.y;

        // Templates stay inactive so they never render themselves. Each clone made from them is
        // switched on explicitly.
        if (labelTemplateX) labelTemplateX.SetActive(false);
        if (labelTemplateY) labelTemplateY.SetActive(false);
        if (horizontalLineTemplate) horizontalLineTemplate.SetActive(false);
        if (verticalTickTemplate) verticalTickTemplate.SetActive(false);
    }

    /// <summary>
    /// The graph is a straight line from (0, u) to (t_total, v_final), so it shows velocity
    /// changing linearly over time.
    /// </summary>
    public void InitializeGraph(float u, float v_final, float t_total)
    {
        _timeTotal = t_total;

        // --- LOGIKA PRO NICAMÍRA (0; 0) ---
        float maxVelocity = Mathf.Max(u, v_final);

        // Pokud je rychlost 0 (nebo menší než 0.1), nastavíme "default" měřítko (10 m/s na kraj),
        // aby se osa Y vůbec vykreslila.
        if (maxVelocity <= 0.1f)
        {
            // When both velocities are at most 0.1, including a body at rest, the Y axis runs from
            // 0 to 10 and gets labels 0, 2, 4, 6, 8 and 10. Otherwise the top is 120% of the
            // larger velocity rounded up: with u = 0 and v_final = 12 it becomes Ceil(14.4) = 15,
            // giving labels 0, 3 … 15.
            _velMax = 10f;
        }
        else
        {
            // Jinak přidáme 20% rezervu nahoře pro hezký vzhled
            _velMax = Mathf.Ceil(maxVelocity * 1.2f);
        }

        // Restart vizuálu
        DrawGridSystem();

        // Body
        Vector2 startPos = CoordsToPosition(0f, u);
        // The end point is placed at the right edge, because CoordsToPosition maps t_total to the
        // full width.
        Vector2 endPos   = CoordsToPosition(t_total, v_final);

        if (startPoint) startPoint.anchoredPosition = startPos;
        if (endPoint)   endPoint.anchoredPosition = endPos;

        // UpdateLineGeometry needs both endpoints already in graph space, which is why it runs
        // after CoordsToPosition.
        UpdateLineGeometry(startPos, endPos);

        if (currentPoint)
        {
            currentPoint.gameObject.SetActive(true);
            // The live marker restarts at the initial velocity for each new graph.
            currentPoint.anchoredPosition = startPos;
        }
    }

    private void DrawGridSystem()
    {
        // Cleanup (zachovává aktivní templaty a body)
        foreach (Transform child in graphContainer)
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // graphContainer does not disturb this loop. Anything not listed here, such as
            // gridlines and labels from a previous call, is removed.
            if (child == labelTemplateX.transform || child == labelTemplateY.transform ||
                child == horizontalLineTemplate.transform || child == verticalTickTemplate.transform ||
                child == mainLine || child == currentPoint || child == startPoint || child == endPoint)
                continue;

            Destroy(child.gameObject);
        }

        // --- 1. OSA Y ---
        int ySegments = 5;
        // The loop bound is inclusive, so it makes 6 gridlines and labels for 5 segments. The "0"
        // format rounds to whole numbers: with _velMax = 7 the values 0, 1.4, 2.8, 4.2, 5.6 and 7
        // are shown as 0, 1, 3, 4, 6 and 7.
        for (int i = 0; i <= ySegments; i++)
        {
            float normalized = (float)i / ySegments;
            float posY = normalized * _graphHeight;
            float valY = normalized * _velMax;

            GameObject line = Instantiate(horizontalLineTemplate, graphContainer);
            line.SetActive(true);
            // UI elements draw in sibling order, so moving each gridline to the front of the list
            // draws it behind the line and the markers.
            line.transform.SetAsFirstSibling();
            RectTransform lineRect = line.GetComponent<RectTransform>();
            lineRect.anchoredPosition = new Vector2(0, posY);
            lineRect.sizeDelta = new Vector2(_graphWidth, lineRect.sizeDelta.y);

            GameObject label = Instantiate(labelTemplateY, graphContainer);
            label.SetActive(true);
            // Y labels sit 15 units left of the axis, level with their gridline.
            label.GetComponent<RectTransform>().anchoredPosition = new Vector2(-15f, posY);
            label.GetComponent<TextMeshProUGUI>().text = valY.ToString("0");
        }

        // --- 2. OSA X ---
        int xSegments = 5;
        // X labels split the total time into fifths: t_total = 3 gives 0.0s, 0.6s, 1.2s, 1.8s,
        // 2.4s and 3.0s. ToString without a culture uses the current culture, so the decimal
        // separator can differ between machines.
        for (int i = 0; i <= xSegments; i++)
        {
            float normalized = (float)i / xSegments;
            float posX = normalized * _graphWidth;
            float valX = normalized * _timeTotal;

            GameObject tick = Instantiate(verticalTickTemplate, graphContainer);
            tick.SetActive(true);
            // Ticks sit on the time axis at y = 0, spaced across the full width.
            tick.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, 0);

            GameObject label = Instantiate(labelTemplateX, graphContainer);
            label.SetActive(true);
            label.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, -20f);
            label.GetComponent<TextMeshProUGUI>().text = valX.ToString("0.0") + "s";
        }
    }

    public void UpdateLivePoint(float currentTime, float currentVel)
    {
        // Time is clamped to the drawn range, but velocity is not, so the marker can go above the
        // top or below the bottom of the plot.
        if (!currentPoint) return;
        float timeProgress = Mathf.Clamp(currentTime, 0f, _timeTotal);
        Vector2 pos = CoordsToPosition(timeProgress, currentVel);
        currentPoint.anchoredPosition = pos;
    }

    /// <summary>
    /// This is linear scaling from physics units to container units. With _timeTotal 4, _velMax 15
    /// and a plot of 400 by 300, the pair (2 s, 7.5 m/s) maps to (200, 150).
    /// </summary>
    private Vector2 CoordsToPosition(float time, float vel)
    {
        // Ochrana proti dělení nulou (kdyby náhodou zbylo)
        if (_timeTotal <= 0.0001f) _timeTotal = 1f;
        // These guards write back to the fields. After InitializeGraph, _velMax is at least 1, so
        // that branch only matters before the first initialization. A t_total at or below 0.0001
        // becomes 1 from then on.
        if (_velMax <= 0.0001f) _velMax = 10f;

        float normalizedTime = time / _timeTotal;
        float normalizedVel  = vel / _velMax;

        float x = normalizedTime * _graphWidth;
        float y = normalizedVel * _graphHeight;

        return new Vector2(x, y);
    }

    /// <summary>
    /// The line is placed at the midpoint, with its width set to the distance and its rotation set
    /// to the angle. This assumes mainLine's pivot is at its center. For A(0,0) and B(300,400), it
    /// gets width 500, center (150,200) and an angle of about 53.13°.
    /// </summary>
    private void UpdateLineGeometry(Vector2 pointA, Vector2 pointB)
    {
        if (mainLine == null) return;

        Vector2 dir = pointB - pointA;
        float distance = dir.magnitude;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        mainLine.sizeDelta = new Vector2(distance, mainLine.sizeDelta.y);
        mainLine.anchoredPosition = pointA + dir * 0.5f;
        mainLine.localEulerAngles = new Vector3(0, 0, angle);
    }
}

// ==========================================
// Ek = ½ m u² − m g h
// ==========================================
public class EK_half_m_u2_2gh_Calc : MonoBehaviour
{
    /// <summary>
    /// Var pairs an input field with a slider, and either may be left empty. When a slider exists,
    /// its value is the one that counts, and the input only mirrors it.
    /// </summary>
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;
        public Slider slider;
    }

    /// <summary>
    /// Ek is the output. Calc writes into it, and its slider clamps the shown value while the
    /// result text keeps the unclamped one.
    /// </summary>
    public Var Ek;    // výstupní (není vyžadován input, slider může chybět)
    public Var m;
    public Var u;
    public Var g;
    public Var h;

    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    /// <summary>
    /// dEk is only the value Ek shows after reset, before the first calculation.
    /// </summary>
    public float dEk;   // většinou 0, Ek se stejně počítá

    public float dm = 1f;
    public float du = 5f;
    public float dg = 9.8f;
    public float dh = 1f;

    /// <summary>
    /// F formats with "F" plus this count: at 3 decimals, 2.5 becomes "2.500".
    /// </summary>
    public int decimals = 3;

    void Awake()
    {
        Hook(Ek);
        Hook(m);
        Hook(u);
        Hook(g);
        Hook(h);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    /// <summary>
    /// Start runs after every Awake, so all listeners exist before ResetAll pushes the defaults.
    /// Setting each slider also fires its onValueChanged, which fills in the input text.
    /// </summary>
    void Start() => ResetAll();

    void Calc()
    {
        float m_ = V(m);
        float u_ = V(u);
        float g_ = V(g);
        float h_ = V(h);

        // With the defaults m=1, u=5, g=9.8 and h=1, this gives 0.5·(25 − 19.6) = 2.7. The result
        // goes negative whenever 2gh exceeds u².
        float ek = 0.5f * m_ * (u_*u_ - 2f*g_*h_);

        // můžeš ji zobrazit i do Ek slideru, pokud chceš
        Set(Ek, ek);

        R($"Ek = ½m(u² − 2gh) = {F(ek)}");
    }

    void ResetAll()
    {
        // Ek reset nastavíme na dEk (0), ale stejně se přepočítá při Calc
        Set(Ek, dEk);

        Set(m, dm);
        Set(u, du);
        Set(g, dg);
        Set(h, dh);

        R("Ready.");
    }

    // ---------------- helpers ----------------
    void Hook(Var x)
    {
        // Moving a slider rewrites the input text. Finishing an edit parses the text, clamps it
        // into the slider's range and writes the clamped value back. For example, with a 0–10
        // slider, typing "12,5" becomes 12.5, then 10, and the input shows "10.000".
        // SetTextWithoutNotify keeps the input's own change events from firing.
        x.slider?.onValueChanged.AddListener(a => x.input?.SetTextWithoutNotify(F(a)));
        if (x.input) x.input.onEndEdit.AddListener(t =>
        {
            float v = P(t);
            if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
            x.input.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
        });
    }

    /// <summary>
    /// An entry with neither control reads as 0.
    /// </summary>
    float V(Var x)
        => x.slider ? x.slider.value : P(x.input ? x.input.text : "0");

    void Set(Var x, float v)
    {
        if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
        x.input?.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
    }

    float P(string s)
    {
        // Replacing commas lets "2,5" parse under the invariant culture. A failed TryParse leaves
        // v at 0, so text like "abc" reads as 0, and so does "1,000.5", which turns into
        // "1.000.5".
        float.TryParse((s ?? "0").Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       CultureInfo.InvariantCulture,
                       out float v);
        return v;
    }

    string F(float v) => v.ToString("F" + decimals, CultureInfo.InvariantCulture);

    /// <summary>
    /// Every output line goes through here, so a missing result label simply shows nothing.
    /// </summary>
    void R(string s) { if (result) result.text = s; }
}
// ==========================================
// Ek = ½ m v²
// ==========================================
public class EK_half_m_v2_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;
        public Slider slider;
    }

    public Var Ek;      // výstupní
    public Var m;
    public Var v;

    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    public float dEk;   // default Ek pro reset (volitelné, většinou 0)
    /// <summary>
    /// dv defaults to 0, so after a reset Calc gives Ek = 0 until v is changed.
    /// </summary>
    public float dv;

    public float dm = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(Ek);
        Hook(m);
        Hook(v);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float m_ = V(m);
        float v_ = V(v);

        // For example, m=2 and v=3 give 0.5·2·9 = 9.
        float ek = 0.5f * m_ * v_ * v_;
        Set(Ek, ek);

        R($"Ek = ½ m v² = {F(ek)} J");
    }

    void ResetAll()
    {
        Set(Ek, dEk);
        Set(m, dm);
        Set(v, dv);
        R("Ek = ?");
    }

    void Hook(Var x)
    {
        // The sync between slider and input works the same way as in EK_half_m_u2_2gh_Calc: the
        // slider value wins, and typed text is clamped to its range.
        x.slider?.onValueChanged.AddListener(a => x.input?.SetTextWithoutNotify(F(a)));
        if (x.input) x.input.onEndEdit.AddListener(t =>
        {
            float v_ = P(t);
            if (x.slider) x.slider.value = Mathf.Clamp(v_, x.slider.minValue, x.slider.maxValue);
            x.input.SetTextWithoutNotify(F(x.slider ? x.slider.value : v_));
        });
    }

    float V(Var x)
        => x.slider ? x.slider.value : P(x.input ? x.input.text : "0");

    void Set(Var x, float v)
    {
        if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
        x.input?.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
    }

    float P(string s)
    {
        float.TryParse((s ?? "0").Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       CultureInfo.InvariantCulture,
                       out float v);
        return v;
    }

    string F(float v) => v.ToString("F" + decimals, CultureInfo.InvariantCulture);

    void R(string s) { if (result) result.text = s; }
}
// ==========================================
// Ep = ½ m u²
// ==========================================
public class EP_half_m_u2_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;
        public Slider slider;
    }

    public Var EP;   // výstupní
    public Var m;
    public Var u;

    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    public float dEP;
    /// <summary>
    /// du defaults to 0, so the first calculation after a reset yields 0.
    /// </summary>
    public float du;

    public float dm = 1f;
    public int decimals = 3;

    void Awake()
    {
        Hook(EP);
        Hook(m);
        Hook(u);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float m_ = V(m);
        float u_ = V(u);

        // For example, m=2 and u=4 give 0.5·2·16 = 16.
        float ep = 0.5f * m_ * u_ * u_;
        Set(EP, ep);

        R($"EP = ½ m u² = {F(ep)} J");
    }

    void ResetAll()
    {
        Set(EP, dEP);
        Set(m, dm);
        Set(u, du);
        R("Ep = ?");
    }

    void Hook(Var x)
    {
        x.slider?.onValueChanged.AddListener(a => x.input?.SetTextWithoutNotify(F(a)));
        // Finishing an edit parses the text, clamps it to the slider and writes back the formatted
        // value.
        if (x.input) x.input.onEndEdit.AddListener(t =>
        {
            float v = P(t);
            if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
            x.input.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
        });
    }

    float V(Var x)
        => x.slider ? x.slider.value : P(x.input ? x.input.text : "0");

    void Set(Var x, float v)
    {
        if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
        x.input?.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
    }

    float P(string s)
    {
        float.TryParse((s ?? "0").Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       CultureInfo.InvariantCulture,
                       out float v);
        return v;
    }

    string F(float v) => v.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void R(string s) { if (result) result.text = s; }
}
// ==========================================
// EP = (m/2)(u²−v²)
// ==========================================
public class EP_m_u2v2_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;
        public Slider slider;
    }

    public Var EP;   // Ep
    public Var m;
    public Var u;
    public Var v;
    /// <summary>
    /// g is hooked and reset only when it is non-null, so this entry can be left out.
    /// </summary>
    public Var g;    // optional

    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    [Header("Defaults")]
    public float dEP;

    public float dm = 3f;
    public float du = 49f;
    public float dv = 19.6f;
    public float dg = 9.8f;

    public int decimals = 3;

    void Awake()
    {
        Hook(EP);
        Hook(m);
        Hook(u);
        Hook(v);
        if (g != null) Hook(g);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float m_ = V(m);
        float u_ = V(u);
        float v_ = V(v);

        // With the defaults m=3, u=49 and v=19.6, this gives 1.5·(2401 − 384.16) = 3025.26. The
        // result is negative when v is larger than u.
        float ep = 0.5f * m_ * (u_*u_ - v_*v_);

        Set(EP, ep);
        R($"EP = (m/2)(u²−v²) = {F(ep)} J");
    }

    void ResetAll()
    {
        Set(EP, dEP);
        Set(m, dm);
        Set(u, du);
        Set(v, dv);
        // The null check matches the one in Awake, so a missing g is skipped here too.
        if (g != null) Set(g, dg);
        R("Ep = ?");
    }

    void Hook(Var x)
    {
        x.slider?.onValueChanged.AddListener(a => x.input?.SetTextWithoutNotify(F(a)));
        if (x.input) x.input.onEndEdit.AddListener(t =>
        {
            float v = P(t);
            if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
            x.input.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
        });
    }

    float V(Var x)
        => x.slider ? x.slider.value : P(x.input ? x.input.text : "0");

    void Set(Var x, float v)
    {
        if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
        x.input?.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
    }

    float P(string s)
    {
        float.TryParse((s ?? "0").Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       CultureInfo.InvariantCulture,
                       out float v);
        return v;
    }

    string F(float v) => v.ToString("F" + decimals, CultureInfo.InvariantCulture);
    void R(string s) { if (result) result.text = s; }
}

// ==========================================
// EP = mg(ut − ½ g t²)
// ==========================================
public class EP_mg_ut_halfgt2_Calc : MonoBehaviour
{
    [System.Serializable]
    public class Var
    {
        public TMP_InputField input;
        public Slider slider;
    }

    public Var EP;   // Ep
    public Var m;
    public Var g;
    public Var u;
    public Var t;

    public TextMeshProUGUI result;
    public Button calcButton;
    public Button resetButton;

    public float dEP;

    public float dm = 1f;
    public float dg = 9.8f;
    public float du = 5f;   // m/s
    /// <summary>
    /// The defaults give m·g·(ut − ½gt²) = 9.8·(5 − 4.9), which is about 0.98.
    /// </summary>
    public float dt = 1f;   // s

    public int decimals = 3;

    void Awake()
    {
        Hook(EP);
        Hook(m);
        Hook(g);
        Hook(u);
        Hook(t);

        calcButton?.onClick.AddListener(Calc);
        resetButton?.onClick.AddListener(ResetAll);
    }

    void Start() => ResetAll();

    void Calc()
    {
        float m_  = V(m);
        float g_  = V(g);
        float u_  = V(u);
        float t_  = V(t);

        // The bracket is height under constant deceleration g, and the result turns negative once
        // t passes 2u/g, for example past about 1.02 s with the defaults.
        float ep = m_ * g_ * (u_ * t_ - 0.5f * g_ * t_ * t_);

        Set(EP, ep);
        R($"EP = mg(ut − ½gt²) = {F(ep)}  J");
    }

    void ResetAll()
    {
        Set(EP, dEP);
        Set(m, dm);
        Set(g, dg);
        Set(u, du);
        Set(t, dt);
        R("Ep = ?");
    }

    void Hook(Var x)
    {
        x.slider?.onValueChanged.AddListener(a => x.input?.SetTextWithoutNotify(F(a)));
        // Typed text is parsed, clamped to the slider when there is one and shown again in the
        // current decimal format.
        if (x.input) x.input.onEndEdit.AddListener(s =>
        {
            float v = P(s);
            if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
            x.input.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
        });
    }

    float V(Var x)
        => x.slider ? x.slider.value : P(x.input ? x.input.text : "0");

    void Set(Var x, float v)
    {
        if (x.slider) x.slider.value = Mathf.Clamp(v, x.slider.minValue, x.slider.maxValue);
        x.input?.SetTextWithoutNotify(F(x.slider ? x.slider.value : v));
    }

    float P(string s)
    {
        // Commas count as decimal points. Unparsable text reads as 0.
        float.TryParse((s ?? "0").Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       CultureInfo.InvariantCulture,
                       out float v);
        return v;
    }

    string F(float v) => v.ToString("F" + decimals, CultureInfo.InvariantCulture);

    /// <summary>
    /// Like the other calculators, this writes to the result label only when one is assigned.
    /// </summary>
    void R(string s) { if (result) result.text = s; }
}
