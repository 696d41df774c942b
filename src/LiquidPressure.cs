/*
 * Simulates hydrostatic pressure in a square or round jar, linking liquid density, liquid height
 * and base pressure so that the dropdown's mode picks which one is computed from the other two.
 * Slider and input-field pairs feed callbacks that store a value, then call UpdateGeometry to
 * resize the jar and liquid and set the base area, then CalculatePhysics to solve the chosen
 * quantity and derive mass and force. CalculatePhysics then has BuildMathBreakdown write the
 * worked steps into two text panels. Holding the pour or drain button changes the liquid height
 * each frame in Update. The shared _isUpdatingUI flag keeps each slider and its input field from
 * re-triggering each other.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class LiquidPressure : MonoBehaviour
{
    [Header("--- Anchors ---")]
    public Transform spawnAnchor;
    public Transform pourOrigin; 

    [Header("--- Jar Objects ---")]
    public Transform jarRectParent; 
    public Transform jarCylParent;  

    [Header("--- Liquid Visuals ---")]
    public Transform liquidVisual;
    public MeshFilter liquidMeshFilter;
    public Renderer liquidRenderer;
    public Mesh meshCube;     
    public Mesh meshCylinder; 

    [Header("--- Indicators ---")]
    public Transform waterLevelIndicator; 
    public TextMeshPro textIndicator;     
    
    [Header("--- Animation ---")]
    public LineRenderer pourStream;    
    public GameObject waterPourSpriteObj;

    [Header("--- 3D Labels ---")]
    public TextMeshPro area3DText;

    [Header("--- UI: Controls ---")]
    public Button btnRect;             
    public Button btnCyl;              
    public Button btnPour;             
    public Button btnDrain;            
    
    [Header("--- UI: Dimensions ---")]
    public Slider sliderWidth;
    public Slider sliderHeight;
    public TextMeshProUGUI dimValueText; 

    [Header("--- UI: Physics Inputs ---")]
    public TMP_Dropdown calcModeDropdown;   

    [Header("--- Sliders (Inputs/Outputs) ---")]
    public Slider sliderDensity;      public TMP_InputField inputDensity;      
    public Slider sliderLiquidHeight; public TMP_InputField inputLiquidHeight; 
    public Slider sliderPressure;     public TMP_InputField inputPressure;     

    /// <summary>
    /// Endpoints of the liquid tint, mixed by density over the 500 to 2000 range in
    /// UpdateLiquidColor.
    /// </summary>
    public Color colorLowDensity = new Color(0.4f, 0.8f, 1f, 0.8f);  
    public Color colorHighDensity = new Color(0.1f, 0.1f, 0.6f, 0.9f); 
    
    [Header("--- Hold Pour/Drain Settings ---")]
    public float pourRateMetersPerSecond = 0.8f; 
    public float drainRateMetersPerSecond = 0.8f;

    [Header("--- Math Display Panels (Split into 2) ---")]
    public TextMeshProUGUI mathPanelPart1; 
    public TextMeshProUGUI mathPanelPart2;

    /// <summary>
    /// 0 selects the square-base jar and cube mesh, 1 the cylinder.
    /// </summary>
    private int _currentShape = 0;
    /// <summary>
    /// Jar height in metres, also the upper limit for _liquidH.
    /// </summary>
    private float _jarHeight = 3f;
    private float _dimWidth = 1f;
    
    private float _density = 1000f;
    private float _liquidH = 0f;
    private float _pressure = 0f;
    
    private const float _g = 9.81f;
    /// <summary>
    /// Set by UpdateGeometry, so geometry must be updated before CalculatePhysics reads it.
    /// </summary>
    private float _calculatedArea;
    private float _calculatedMass;
    private float _calculatedForce;

    private bool _isAnimating = false;
    private StringBuilder _mathSb = new StringBuilder();
    /// <summary>
    /// Set while one half of a slider/input pair is written, so that write is not handled as new
    /// input.
    /// </summary>
    private bool _isUpdatingUI = false;

    /// <summary>
    /// Height of the liquid's bottom above the anchor, used for the liquid, the level marker and
    /// the pour stream.
    /// </summary>
    private const float GLASS_THICKNESS = 0.05f;

    private bool _holdPour = false;
    private bool _holdDrain = false;

    /// <summary>
    /// Each press sets its own flag and clears the other, so pouring and draining never run
    /// together; only pouring shows effects, and any release hides them.
    /// </summary>
    public void OnPourPointerDown() { _holdPour = true; _holdDrain = false; StartHoldFx(true); }
    public void OnPourPointerUp() { _holdPour = false; StopHoldFx(); }
    public void OnDrainPointerDown() { _holdDrain = true; _holdPour = false; StartHoldFx(false); }
    public void OnDrainPointerUp() { _holdDrain = false; StopHoldFx(); }

    void Start()
    {
        if (spawnAnchor == null) spawnAnchor = transform;

        // Ranges are set before values are written, so the later writes are not clamped to the
        // sliders' default range.
        SetupSlider(sliderWidth, 0.5f, 3f);
        SetupSlider(sliderHeight, 1.0f, 5f);
        SetupSlider(sliderDensity, 500f, 2000f);
        SetupSlider(sliderLiquidHeight, 0f, 5f);
        SetupSlider(sliderPressure, 0f, 100000f);
        sliderWidth.SetValueWithoutNotify(_dimWidth);
        sliderHeight.SetValueWithoutNotify(_jarHeight);
        UpdateInputSafe(inputDensity, sliderDensity, _density, "F0");

        if (pourStream) pourStream.enabled = false; 
        if (waterPourSpriteObj) waterPourSpriteObj.SetActive(false);

        btnRect.onClick.AddListener(() => SetShape(0));
        btnCyl.onClick.AddListener(() => SetShape(1));

        sliderWidth.onValueChanged.AddListener(v => { _dimWidth = v; UpdateGeometry(); CalculatePhysics(); });
        // The liquid-height slider's maximum follows the jar height.
        sliderHeight.onValueChanged.AddListener(v => { _jarHeight = v; sliderLiquidHeight.maxValue = _jarHeight; UpdateGeometry(); CalculatePhysics(); });

        BindSliderInput(sliderDensity, inputDensity, (v) => { 
            // Ignored in mode 2, where density is the computed value.
            if (calcModeDropdown.value == 2) return; 
            _density = v; UpdateLiquidColor(); CalculatePhysics(); 
        }, "F0");
        
        BindSliderInput(sliderLiquidHeight, inputLiquidHeight, (v) => { 
            if (calcModeDropdown.value == 1) return; 
            // Clamped to the jar height because the slider can reach 5 m; with a 3 m jar, entering
            // 4 gives 3.
            _liquidH = Mathf.Clamp(v, 0, _jarHeight); UpdateGeometry(); CalculatePhysics(); 
        }, "F2");
        
        BindSliderInput(sliderPressure, inputPressure, (v) => { 
            if (calcModeDropdown.value == 0) return; 
            _pressure = v; CalculatePhysics(); 
        }, "F0");

        calcModeDropdown.onValueChanged.AddListener(v => { UpdateUIState(); CalculatePhysics(); });

        // Starts as an empty square jar, sets control states from the dropdown, then recomputes
        // geometry and physics from that state.
        SetShape(0);
        _liquidH = 0f; 
        UpdateUIState();
        UpdateGeometry();
        CalculatePhysics();
    }

    void Update()
    {
        if (area3DText && spawnAnchor)
        {
            Vector3 textPos = spawnAnchor.position; 
            // Keeps the area label just right of the jar: width 1 puts it 0.5 + 0.6 = 1.1 m right
            // of the anchor.
            textPos.x += (_dimWidth / 2f) + 0.6f; 
            textPos.y += 0.2f;                
            area3DText.transform.position = textPos;
            area3DText.text = $"Area (A)\n{_calculatedArea:F2} m²";
        }

        if (_holdPour || _holdDrain)
        {
            if (_holdPour) _liquidH += pourRateMetersPerSecond * Time.deltaTime;
            else _liquidH -= drainRateMetersPerSecond * Time.deltaTime;

            // The clamp stops pouring at the rim and draining at empty.
            _liquidH = Mathf.Clamp(_liquidH, 0f, _jarHeight);
            UpdateGeometry();
            // Writes the new height without firing the listeners, then recomputes pressure and the
            // panels.
            UpdateInputSafe(inputLiquidHeight, sliderLiquidHeight, _liquidH, "F2");
            CalculatePhysics();

            if (_holdPour && pourStream && pourOrigin)
            {
                // The stream runs from the pour origin straight down to the current liquid surface
                // above the jar's centre.
                pourStream.SetPosition(0, pourOrigin.position);
                float currentWaterSurfaceY = spawnAnchor.position.y + GLASS_THICKNESS + _liquidH;
                pourStream.SetPosition(1, new Vector3(spawnAnchor.position.x, currentWaterSurfaceY, spawnAnchor.position.z));
            }
        }
    }

    void UpdateGeometry()
    {
        if (jarRectParent) jarRectParent.gameObject.SetActive(_currentShape == 0);
        if (jarCylParent) jarCylParent.gameObject.SetActive(_currentShape == 1);

        Vector3 basePos = spawnAnchor.position;
        // Jar centred at half its height so its bottom rests on the anchor.
        basePos.y += _jarHeight / 2f; 

        if (_currentShape == 0)
        {
            // Width 2 gives 4 m² here; as a cylinder, radius 1 gives π ≈ 3.1416 m².
            _calculatedArea = _dimWidth * _dimWidth;
            jarRectParent.localScale = new Vector3(_dimWidth, _jarHeight, _dimWidth);
            jarRectParent.position = basePos;
            liquidMeshFilter.mesh = meshCube;
        }
        else
        {
            float radius = _dimWidth / 2f;
            _calculatedArea = Mathf.PI * radius * radius;
            // The cylinder's Y scale is half the height, so the cylinder mesh is taken as two
            // units tall against one for the cube.
            jarCylParent.localScale = new Vector3(_dimWidth, _jarHeight / 2f, _dimWidth);
            jarCylParent.position = basePos;
            liquidMeshFilter.mesh = meshCylinder;
        }

        // Liquid drawn at 90% of the jar width so it sits inside the glass.
        float waterVisualW = _dimWidth * 0.9f;
        // The liquid is centred half its height above the glass floor: 1 m of liquid centres at
        // 0.05 + 0.5 = 0.55 m.
        float liquidCenterHeight = GLASS_THICKNESS + (_liquidH / 2f);
        
        Vector3 liquidBasePos = spawnAnchor.position;
        liquidBasePos.y += liquidCenterHeight; 

        if (_currentShape == 0) liquidVisual.localScale = new Vector3(waterVisualW, _liquidH, waterVisualW);
        else liquidVisual.localScale = new Vector3(waterVisualW, _liquidH / 2f, waterVisualW);

        liquidVisual.position = liquidBasePos;

        if (waterLevelIndicator)
        {
            float actualWaterSurfaceY = spawnAnchor.position.y + GLASS_THICKNESS + _liquidH;
            float sideX = spawnAnchor.position.x + (_dimWidth / 2f) + 0.2f; 
            waterLevelIndicator.position = new Vector3(sideX, actualWaterSurfaceY, spawnAnchor.position.z);
        }

        if (textIndicator)
        {
            // Cubic metres times 1000 gives litres: 1 m² at 0.5 m shows 500 L.
            float currentVolume = (_calculatedArea * _liquidH) * 1000f;
            textIndicator.text = $"{currentVolume:F0} L\n({_liquidH:F2}m)";
        }

        dimValueText.text = $"Width: {_dimWidth:F1}m | Jar H: {_jarHeight:F1}m";
    }

    void UpdateLiquidColor()
    {
        if (liquidRenderer)
        {
            // InverseLerp clamps to 0..1, so 1250 kg/m³ gives a halfway tint and values outside
            // the range keep the end colours.
            float t = Mathf.InverseLerp(500f, 2000f, _density);
            liquidRenderer.material.color = Color.Lerp(colorLowDensity, colorHighDensity, t);
        }
    }

    /// <summary>
    /// Mode 0 sets P = ρgh, mode 1 sets h = P/(ρg), and mode 2 sets ρ = P/(gh); for example ρ 1000
    /// and h 2 give 19620 Pa, and that pressure with ρ 1000 gives back h 2. Mass and force are then
    /// computed from area, height and density.
    /// </summary>
    void CalculatePhysics()
    {
        int mode = calcModeDropdown.value;

        if (mode == 0) 
        {
            _pressure = _density * _g * _liquidH;
            UpdateInputSafe(inputPressure, sliderPressure, _pressure, "F0");
        }
        else if (mode == 1) 
        {
            if (_density > 0)
            {
                // A pressure above what a full jar holds is capped at the jar height, and
                // _pressure itself is left as entered.
                _liquidH = Mathf.Clamp(_pressure / (_density * _g), 0f, _jarHeight);
                // The height changed, so the liquid visual and labels are redrawn.
                UpdateGeometry();
                UpdateInputSafe(inputLiquidHeight, sliderLiquidHeight, _liquidH, "F2");
            }
        }
        else if (mode == 2) 
        {
            // Skipped at heights of 0.01 m or less to avoid dividing by a near-zero height;
            // density keeps its last value.
            if (_liquidH > 0.01f) 
            {
                // Kept within the density slider's range, so the tint and the slider stay
                // consistent.
                _density = Mathf.Clamp(_pressure / (_g * _liquidH), sliderDensity.minValue, sliderDensity.maxValue);
                UpdateLiquidColor();
                UpdateInputSafe(inputDensity, sliderDensity, _density, "F0");
            }
        }
        
        float currentV = _calculatedArea * _liquidH;
        _calculatedMass = _density * currentV;
        _calculatedForce = _calculatedMass * _g;

        BuildMathBreakdown();
    }

    /// <summary>
    /// Builds two rich-text panels in one reused StringBuilder, which is cleared by setting Length
    /// to 0 before each panel.
    /// </summary>
    private void BuildMathBreakdown()
    {
        float currentV = _calculatedArea * _liquidH;

        // --- Panel 1: Area, Volume, Mass ---
        _mathSb.Length = 0;
        _mathSb.AppendLine("<b><color=#5DADE2>[1] Base Area (A)</color></b>");
        if (_currentShape == 0) {
            _mathSb.AppendLine("   A = l × w");
            _mathSb.AppendLine($"   A = {_dimWidth:F2} × {_dimWidth:F2}");
        } else {
            float r = _dimWidth / 2f;
            _mathSb.AppendLine("   A = π × r²");
            // π is shown rounded, while the area itself uses Mathf.PI.
            _mathSb.AppendLine($"   A = 3.1416 × ({r:F2})²");
        }
        _mathSb.AppendLine($"   <color=#2ECC71>A = {_calculatedArea:F4} m²</color>\n");

        _mathSb.AppendLine("<b><color=#5DADE2>[2] Liquid Volume (V)</color></b>");
        _mathSb.AppendLine("   V = A × h");
        _mathSb.AppendLine($"   V = {_calculatedArea:F4} × {_liquidH:F2}");
        _mathSb.AppendLine($"   <color=#2ECC71>V = {currentV:F4} m³</color>\n");

        _mathSb.AppendLine("<b><color=#5DADE2>[3] Liquid Mass (m)</color></b>");
        _mathSb.AppendLine("   m = ρ × V");
        _mathSb.AppendLine($"   m = {_density:F0} × {currentV:F4}");
        _mathSb.AppendLine($"   <color=#2ECC71>m = {_calculatedMass:F2} kg</color>");

        if (mathPanelPart1 != null) mathPanelPart1.text = _mathSb.ToString();

        // --- Panel 2: Pressure, Force ---
        _mathSb.Length = 0;

        _mathSb.AppendLine("<b><color=#FF851B>[4] Pressure at Base (P)</color></b>");
        _mathSb.AppendLine("   P = ρ × g × h");
        _mathSb.AppendLine($"   P = {_density:F0} × {_g:F2} × {_liquidH:F2}");
        _mathSb.AppendLine($"   <color=#FF851B><b>P = {_pressure:F2} Pa</b></color>\n");

        // Steps 5 and 6 solve h and ρ from the current pressure in every mode, so when they are
        // inputs these lines repeat them.
        _mathSb.AppendLine("<b><color=#FF851B>[5] Liquid Height (h) — from P, ρ</color></b>");
        if (_density > 0f) {
            _mathSb.AppendLine($"   h = {_pressure:F0} / ({_density:F0} × {_g:F2})");
            float hFromP = _pressure / (_density * _g);
            _mathSb.AppendLine($"   <color=#FF851B><b>h = {hFromP:F4} m</b></color>\n");
        } else {
            _mathSb.AppendLine("   <color=#FF6B6B>(ρ must be > 0)</color>\n");
        }

        _mathSb.AppendLine("<b><color=#FF851B>[6] Density (ρ) — from P, h</color></b>");
        if (_liquidH > 0.01f) {
            _mathSb.AppendLine($"   ρ = {_pressure:F0} / ({_g:F2} × {_liquidH:F2})");
            float rhoFromP = _pressure / (_g * _liquidH);
            _mathSb.AppendLine($"   <color=#FF851B><b>ρ = {rhoFromP:F2} kg/m³</b></color>\n");
        } else {
            _mathSb.AppendLine("   <color=#FF6B6B>(h must be > 0)</color>\n");
        }

        _mathSb.AppendLine("<b><color=#5DADE2>[7] Force on Base (F)</color></b>");
        _mathSb.AppendLine("   F = P × A");
        _mathSb.AppendLine($"   F = {_pressure:F2} × {_calculatedArea:F4}");
        // Force is P × A from the current pressure, computed here apart from _calculatedForce.
        float forceOnBase = _pressure * _calculatedArea;
        _mathSb.AppendLine($"   <color=#2ECC71>F = {forceOnBase:F2} N</color>");

        if (mathPanelPart2 != null) mathPanelPart2.text = _mathSb.ToString();
    }

    void SetShape(int shapeIndex)
    {
        _currentShape = shapeIndex;
        UpdateGeometry();
        CalculatePhysics(); 
    }

    /// <summary>
    /// Locks the controls for whichever quantity the mode computes; pour and drain are locked in
    /// mode 1 because height is derived there.
    /// </summary>
    void UpdateUIState()
    {
        int mode = calcModeDropdown.value;
        sliderPressure.interactable = (mode != 0);
        inputPressure.interactable = (mode != 0);
        sliderLiquidHeight.interactable = (mode != 1);
        inputLiquidHeight.interactable = (mode != 1);
        btnPour.interactable = (mode != 1);
        btnDrain.interactable = (mode != 1);
        sliderDensity.interactable = (mode != 2);
        inputDensity.interactable = (mode != 2);
    }

    private void SetupSlider(Slider s, float min, float max)
    {
        if (s) { s.minValue = min; s.maxValue = max; }
    }

    /// <summary>
    /// NaN becomes 0, and a value above the slider's maximum raises it to 1.2 times the value, so
    /// 120000 Pa moves the maximum to 144000. Both writes skip the listeners; the slider must be
    /// set, while the input may be null.
    /// </summary>
    private void UpdateInputSafe(TMP_InputField input, Slider slider, float value, string format = "F0")
    {
        if (float.IsNaN(value)) value = 0;
        if (value > slider.maxValue) slider.maxValue = value * 1.2f; 
        slider.SetValueWithoutNotify(value);
        if (input != null) input.SetTextWithoutNotify(value.ToString(format));
    }

    private void BindSliderInput(Slider slider, TMP_InputField input, System.Action<float> onChanged, string format = "F0")
    {
        // Nothing is bound unless both the slider and the input exist.
        if (!slider || !input) return;
        slider.onValueChanged.AddListener(v => {
            if (_isUpdatingUI) return;
            _isUpdatingUI = true;
            // Input text is refreshed before the callback, so the field shows the slider's value
            // with the pair's format.
            input.SetTextWithoutNotify(v.ToString(format));
            _isUpdatingUI = false;
            onChanged?.Invoke(v);
        });
        input.onValueChanged.AddListener(txt => {
            if (_isUpdatingUI) return;
            // Text that does not parse, such as an empty field or a lone minus sign, is ignored
            // until it does.
            if (!float.TryParse(txt, out float v)) return;
            // Typed values are clamped to the slider's range before the slider and the callback
            // see them.
            v = Mathf.Clamp(v, slider.minValue, slider.maxValue);
            _isUpdatingUI = true;
            slider.SetValueWithoutNotify(v);
            _isUpdatingUI = false;
            onChanged?.Invoke(v);
        });
    }

    /// <summary>
    /// Only filling turns on the stream and sprite; draining has no effect shown.
    /// </summary>
    private void StartHoldFx(bool filling)
    {
        if (filling) 
        {
            if (pourStream) pourStream.enabled = true;
            if (waterPourSpriteObj) waterPourSpriteObj.SetActive(true);
        }
    }

    private void StopHoldFx()
    {
        if (pourStream) pourStream.enabled = false;
        if (waterPourSpriteObj) waterPourSpriteObj.SetActive(false);
    }
}
