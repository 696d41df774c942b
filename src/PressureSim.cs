using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the pressure lesson. Whichever of pressure, force/mass or base size the mode dropdown
/// picks is computed from the other two, then mirrored back into its slider and input field.
/// </summary>
public class PressureSim : MonoBehaviour
{
    [Header("--- Visualization Objects ---")]
    public Transform physicsObject; // ร่าง 3D ที่จะวาง (Cube/Cylinder)
    public Renderer platformRenderer; // ฐาน (สำหรับเปลี่ยนสี)
    public MeshFilter objMeshFilter; // Filter ของร่าง 3D (เพื่อสลับรูป)
    
    [Header("--- Meshes ---")]
    public Mesh meshCube;
    public Mesh meshCylinder;
    public float maxPressureLimit = 500f; // Max Pressure for Gradient Color

    [Header("--- Pressure Gauge ---")]
    public RectTransform gaugeNeedle;
    public TextMeshPro gaugeText; // ใช้ 3D Text สำหรับแสดงผลใน World Space

    [Header("--- UI Logic ---")]
    public TMP_Dropdown shapeDropdown;
    public TMP_Dropdown calcModeDropdown;
    public TextMeshProUGUI formulaText;
    public TextMeshProUGUI feedbackText;

    [Header("--- Sliders: Mass/Force ---")]
    public GameObject groupMassForce;
    public TMP_InputField inputMass;
    public Slider sliderMass;
    public TMP_InputField inputForce;
    public Slider sliderForce;

    [Header("--- Sliders: Dimensions (Area) ---")]
    public GameObject groupDim1; // Dropdown common
    public TextMeshProUGUI labelDim1; // "Side Length", "Length", "Radius"
    public TMP_InputField inputDim1;
    public Slider sliderDim1;
    
    public GameObject groupDim2; // for Rect Width
    public TextMeshProUGUI labelDim2;
    public TMP_InputField inputDim2;
    public Slider sliderDim2;

    public TextMeshProUGUI areaTextDisplay;

    [Header("--- Slider: Pressure ---")]
    public GameObject groupPressure;
    public TMP_InputField inputPressure;
    public Slider sliderPressure;

    // --- Internal Variables (ค่าดิบใน Scene) ---
    private float _m = 10f;      // มวล (kg)
    private float _F = 98.1f;    // แรง (N)
    private float _A = 1.0f;     // พื้นที่ (m^2)
    private float _d1 = 1f;      // มิติ 1
    private float _d2 = 1f;      // มิติ 2
    private float _P;      // ความดัน (Pa)
    private const float _g = 9.81f;

    /// <summary>
    /// Set while code writes to sliders or inputs, so their change listeners return early instead
    /// of feeding the value back into the calculation.
    /// </summary>
    private bool _isUpdatingUI = false; // กันการวนลูปของ UI
    private Material _platformMat;

    void Start()
    {
        // Setup Sliders Range
        SetupSliderRange(sliderMass, 1, 200);
        SetupSliderRange(sliderForce, 10, 2000);
        SetupSliderRange(sliderDim1, 0.1f, 5);
        SetupSliderRange(sliderDim2, 0.1f, 5);
        SetupSliderRange(sliderPressure, 0, maxPressureLimit);

        // Setup Dropdown Listeners
        shapeDropdown.onValueChanged.AddListener(OnShapeChanged);
        calcModeDropdown.onValueChanged.AddListener(OnModeChanged);

        // Setup Sliders/Inputs Events
        SetupBidirectional(inputMass, sliderMass, (val) => { 
            // Force always follows mass through F = m·g, for example 10 kg gives 98.1 N.
            _m = val; _F = _m * _g; 
            UpdateInputSafe(inputForce, sliderForce, _F);
            RecalculateUnknown();
        });
        
        SetupBidirectional(inputForce, sliderForce, (val) => { 
            // Inverse of the mass handler, so 98.1 N gives 10 kg.
            _F = val; _m = _F / _g; 
            UpdateInputSafe(inputMass, sliderMass, _m);
            RecalculateUnknown();
        });

        SetupBidirectional(inputDim1, sliderDim1, (val) => { _d1 = val; RecalculateUnknown(); });
        SetupBidirectional(inputDim2, sliderDim2, (val) => { _d2 = val; RecalculateUnknown(); });
        SetupBidirectional(inputPressure, sliderPressure, (val) => { _P = val; RecalculateUnknown(); });

        // Initialize State
        OnShapeChanged(0);
        OnModeChanged(0);
    }

    void Update()
    {
        // The area is recomputed every frame so the area label and the 3D scale follow the current
        // dimensions even when no calculation ran.
        CalculateAreaInternal();
        Update3DVisuals();
        UpdateMeter();
    }

    // --- Logic Functions ---

    void CalculateAreaInternal()
    {
        switch (shapeDropdown.value)
        {
            case 0: _A = _d1 * _d1; break; // Square
            case 1: _A = _d1 * _d2; break; // Rect
            // The base is a circle of radius d1, so a radius of 1 m gives about 3.14 m².
            case 2: _A = Mathf.PI * (_d1 * _d1); break; // Cylinder
        }
        areaTextDisplay.text = $"Area: {_A:F2} m²";
    }

    void RecalculateUnknown()
    {
        // Ignores calls made while the UI is being written programmatically.
        if (_isUpdatingUI) return;
        CalculateAreaInternal();
        
        int mode = calcModeDropdown.value;
        switch (mode)
        {
            case 0: // Find Pressure (P = F / A)
                // Near-zero area is skipped so F / A cannot blow up or divide by zero.
                if (_A > 0.0001f) {
                    _P = _F / _A;
                    UpdateInputSafe(inputPressure, sliderPressure, _P); // Update Input/Slider
                    string areaLine = GetAreaFormulaLine();
                    string pressureLine = $"P = F / A = {_F:F2} / {_A:F2} = {_P:F2} Pa";
                    formulaText.text = areaLine + "\n" + pressureLine;
                    feedbackText.text = "Pressure (P) = " + SciOrFix(_P, "Pa");
                } else {
                    formulaText.text = GetAreaFormulaLine() + "\nP = F / A";
                    feedbackText.text = "Area is too small to calculate pressure.";
                }
                break;
            case 1: // Find Force (F = P * A)
                {
                    _F = _P * _A;
                    // Mass is kept consistent with the computed force, for example 981 N gives 100
                    // kg.
                    _m = _F / _g;
                    UpdateInputSafe(inputForce, sliderForce, _F);
                    UpdateInputSafe(inputMass, sliderMass, _m);
                    string areaLine = GetAreaFormulaLine();
                    string forceLine = $"F = P×A = {_P:F2} × {_A:F2} = {_F:F2} N";
                    string massLine = $"m = F/g = {_F:F2} / {_g:F2} = {_m:F2} kg";
                    formulaText.text = areaLine + "\n" + forceLine + "\n" + massLine;
                    feedbackText.text = "Force (F) = " + SciOrFix(_F, "N");
                }
                break;
            case 2: // Find Dimension (A = F / P)
                // Near-zero pressure is skipped so F / P stays finite.
                if (_P > 0.001f) {
                    float newArea = _F / _P;
                    _A = newArea;
                    
                    int shape = shapeDropdown.value;
                    if (shape == 0) { // Square
                        // Side length is the square root of the area, so 4 m² gives 2 m.
                        _d1 = Mathf.Sqrt(newArea);
                        UpdateInputSafe(inputDim1, sliderDim1, _d1);
                    } else if (shape == 1) { // Rect (Assume Square for simplicity)
                        // A rectangle solved for area is made square, so L = W = √A.
                        _d1 = Mathf.Sqrt(newArea);
                        _d2 = _d1;
                        UpdateInputSafe(inputDim1, sliderDim1, _d1);
                        UpdateInputSafe(inputDim2, sliderDim2, _d2);
                    } else { // Cylinder
                        // Radius is the square root of A/π, so an area of π m² gives 1 m.
                        _d1 = Mathf.Sqrt(newArea / Mathf.PI);
                        UpdateInputSafe(inputDim1, sliderDim1, _d1);
                    }
                    // Re-calc A to confirm
                    CalculateAreaInternal();
                    string areaLine = GetAreaFormulaLine();
                    string aLine = $"A = F / P = {_F:F2} / {_P:F2} = {_A:F2} m²";
                    string dimLine = "";
                    if (shape == 0)
                    {
                        dimLine = $"d = √A = √{_A:F2} = {_d1:F2} m";
                    }
                    else if (shape == 1)
                    {
                        dimLine = $"(Assumed) L=W=√A = {_d1:F2} m";
                    }
                    else
                    {
                        dimLine = $"r = √(A/π) = √({_A:F2}/π) = {_d1:F2} m";
                    }
                    formulaText.text = aLine + "\n" + dimLine + "\n" + areaLine;
                    feedbackText.text = "Area (A) = " + SciOrFix(_A, "m²");
                } else {
                    formulaText.text = GetAreaFormulaLine() + "\nA = F / P";
                    feedbackText.text = "Pressure is too small to calculate area.";
                }
                break;
        }
    }

    void Update3DVisuals()
    {
        // 1. Scale Object based on Dimensions
        int shape = shapeDropdown.value;
        bool isCylinder = (shape == 2 || shape == 3);
        
        // สลับ Mesh
        objMeshFilter.mesh = isCylinder ? meshCylinder : meshCube;

        // ความสูงร่าง 3D (แกน Y) 
        // จะเปลี่ยนตามน้ำหนัก เพื่อให้เห็นภาพเปรียบเทียบ (แต่ไม่เปลี่ยนพื้นที่ฐาน)
        float height3D = Mathf.Clamp(_m * 0.05f, 0.2f, 10f);

        // Setting Scale
        Vector3 targetScale = Vector3.one;
        
        if (shape == 0) { // Square: d1 x d1
            targetScale = new Vector3(_d1, height3D, _d1); 
        } else if (shape == 1) { // Rect: d1 x d2
            targetScale = new Vector3(_d1, height3D, _d2);
        } else { // Cylinder: d1 is Radius, so diameter = d1 * 2
             // Cylinder Mesh ปกติ Diameter 1, Height 2
             float diam = _d1 * 2; 
             // The Y scale is halved because the cylinder mesh is 2 units tall, so the world
             // height still equals height3D.
             targetScale = new Vector3(diam, height3D / 2, diam); // Cylinder Y scale 
        }

        physicsObject.localScale = targetScale;
        
        // Height of the shape in world units
        float currentY = 0;
        if (isCylinder) {
             // Cylinder mesh is height 2 at scale 1, so height = ScaleY * 2
             currentY = targetScale.y * 2;
        } else {
            currentY = targetScale.y; // Cube height is scaleY (1 mesh height = 1 unit)
        }
        
        // Position: Center Y = Height/2
        physicsObject.localPosition = new Vector3(0, currentY / 2, 0);

        // 2. Color Gradient
        if (platformRenderer) {
            // Pressure 0 -> Green, Max -> Red
            float t = Mathf.Clamp01(_P / maxPressureLimit);
            Color c = Color.Lerp(Color.green, Color.red, t);
            // Reading .material gives this renderer its own material copy, so the shared asset is
            // left unchanged.
            platformRenderer.material.color = c; // Instance material
        }
    }

    void UpdateMeter()
    {
        if (gaugeNeedle == null) return;
        // Rotate Needle: 90 (0 pressure, left) to -90 (Max, right)
        float t = Mathf.Clamp01(_P / maxPressureLimit);
        // Zero pressure points the needle at 90°, the limit at -90°, and half the limit at 0°.
        float angle = Mathf.Lerp(90, -90, t);
        gaugeNeedle.localRotation = Quaternion.Euler(0, 0, angle);
        
        if(gaugeText) gaugeText.text = $"{_P:F0} Pa";
    }

    // --- UI Helpers ---

    void OnShapeChanged(int val)
    {
        // 0 = Square, 1 = Rect, 2 = Cylinder
        bool isRect = (val == 1);
        SetGroupInteractable(groupDim2, isRect && calcModeDropdown.value != 2);

        if (val == 0) labelDim1.text = "Side Length";
        else if (val == 1) { labelDim1.text = "Length"; labelDim2.text = "Width"; }
        else labelDim1.text = "Radius";

        RecalculateUnknown();
    }

    void OnModeChanged(int val)
    {
        // 0=Pressure, 1=Force, 2=Dimension
        _isUpdatingUI = true;

        // Reset All Active
        SetGroupInteractable(groupMassForce, true);
        SetGroupInteractable(groupPressure, true);
        SetGroupInteractable(groupDim1, true);
        // groupDim2 handled by ShapeChanged
        
        switch (val) {
            case 0: // Find Pressure (Disable Pressure Input)
                SetGroupInteractable(groupPressure, false);
                break;
            case 1: // Find Force (Disable Mass Input)
                SetGroupInteractable(groupMassForce, false);
                break;
            case 2: // Find Dim (Disable Dim Inputs)
                SetGroupInteractable(groupDim1, false);
                SetGroupInteractable(groupDim2, false);
                break;
        }
        // Restore groupDim2 constraint from shape if not changing shape
        if (val != 2) {
            bool isRect = (shapeDropdown.value == 1);
            SetGroupInteractable(groupDim2, isRect);
        }

        _isUpdatingUI = false;
        RecalculateUnknown();
    }

    void SetGroupInteractable(GameObject group, bool state)
    {
        if (!group) return;
        CanvasGroup cg = group.GetComponent<CanvasGroup>();
        // A CanvasGroup is added on first use so any group can be greyed out.
        if (!cg) cg = group.AddComponent<CanvasGroup>();
        cg.interactable = state;
        // Disabled groups are drawn at half opacity as a visual cue.
        cg.alpha = state ? 1.0f : 0.5f;
    }

    // Handles NaN/Infinity and auto-expands slider range
    void UpdateInputSafe(TMP_InputField input, Slider slider, float value)
    {
        _isUpdatingUI = true;
        
        // Prevent NaN/Inf from breaking UI
        if (float.IsNaN(value) || float.IsInfinity(value)) value = 0;

        // Auto-Expand Slider Max if value exceeds range
        if (value > slider.maxValue) {
            // The range grows with 50% headroom, so 2500 against a max of 2000 gives a new max of
            // 3750. The maximum is never shrunk back.
            slider.maxValue = value * 1.5f; // Add breathing room
        }

        slider.value = value;
        input.text = value.ToString("F2");
        
        _isUpdatingUI = false;
    }

    static void SetupSliderRange(Slider s, float min, float max) {
        if(s==null) return;
        s.minValue = min;
        s.maxValue = max;
    }

    void SetupBidirectional(TMP_InputField input, Slider slider, System.Action<float> onValueChange)
    {
        // Slider -> Input
        slider.onValueChanged.AddListener((val) => {
            if (_isUpdatingUI) return;
            onValueChange(val);
            // Update Text only if not focused to avoid fighting
            if (!input.isFocused) input.text = val.ToString("F2");
        });

        // Input -> Slider
        input.onValueChanged.AddListener((text) => {
            if (_isUpdatingUI) return;
            float val;
            // Text that cannot be parsed is ignored. The slider is moved without notifying, so a
            // typed value outside its range is shown clamped but still used as typed.
            if (float.TryParse(text, out val)) {
                onValueChange(val);
                slider.SetValueWithoutNotify(val);
            }
        });
    }

    string GetAreaFormulaLine()
    {
        switch (shapeDropdown.value)
        {
            case 0: return $"A = d² = {_d1:F2}² = {_A:F2} m²"; // Square
            case 1: return $"A = L×W = {_d1:F2}×{_d2:F2} = {_A:F2} m²"; // Rect
            case 2: return $"A = πr² = π×{_d1:F2}² = {_A:F2} m²"; // Cylinder
            default: return $"A = {_A:F2} m²";
        }
    }

    static string SciOrFix(float v, string unit)
    {
        float a = Mathf.Abs(v);
        // Values of one million or more, or 0.001 or less, switch to scientific form, for example
        // 2000000 shows as 2E+6. Zero stays fixed-point.
        if (a != 0 && (a >= 1e6f || a <= 1e-3f)) return $"{v:0.###E+0} {unit}";
        return $"{v:F2} {unit}";
    }
}
