/*
 * Drives the interactive formula pages of a physics chapter on current, resistance and power. When
 * the sub-section handler reports a new set of sub-buttons and panels, the manager waits briefly,
 * clears their click listeners, hides the panels and configures the content section at the index
 * the base class reports. Section indices 0 to 4 each build a closure that maps the selected
 * formula to slider labels, ranges and a calculation. That closure is subscribed to
 * Formula.OnFormulaChanged and run once with id 0, and slider listeners then recompute and push
 * inputs to the section's 3D controller. Index 5 instead keeps resistor lists for series, parallel
 * and combined circuits, edited through an input field and add/remove buttons. AssignSections
 * unsubscribes FormulaChangedHandler before a section replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Derives from the chapter base class, which supplies contentSections, CurrentSectionIndex,
/// SetDefinition, GetSliderValue and the slider, button, input-field and text-field lookups used
/// throughout.
/// </summary>
public class PhysTALTANORCh11UIDocManager : PhysSSCHSCChapterManager
{
    /// <summary>
    /// Assigned in the Inspector; Start logs an error and skips all setup when it is missing, and
    /// OnSectionChanged and OnDisable check it for null before use.
    /// </summary>
    [Header("References")]
    [SerializeField]
    private UIManagerSubSectionHandler uiManagerSubSectionHandler;
    /// <summary>
    /// Written by AssignSubSectionFunctions from the base class's CurrentSectionIndex() and read by
    /// every ConfigSection method to pick its entry in contentSections, so it must be set before
    /// any of them runs.
    /// </summary>
    private int currentSectionIndex;
    // Set once Start has subscribed, so that OnEnable restores only what OnDisable removed.
    private bool hasStarted;
    /// <summary>
    /// Each controller is fetched with GetComponent from the active content section when its
    /// ConfigSection method runs, then called by the closures built there on every slider or
    /// formula change.
    /// </summary>
    private Sec1EffectofTemperatureonResistanceController sec1EffectofTemperatureonResistanceController;
    private Sec3ElectricCurrentController sec3ElectricCurrentController;
    private Sec4CircuitElectricCurrentController sec4CircuitElectricCurrentController;
    private Sec5ElectricPowerController sec5ElectricPowerController;
    private Sec8OhmsLawController sec8OhmsLawController;
    private Sec10CombinationofResistorsController sec10CombinationofResistorsController;

    /// <summary>
    /// Starts as an empty list and is replaced by reference with the list the sub-section handler
    /// passes in; the ConfigSection methods index it directly, so each needs at least as many
    /// buttons as it uses.
    /// </summary>
    List<Button> subButtons = new List<Button>();
    /// <summary>
    /// Replaced by the handler's panel list in the same way as subButtons; SetPanelsOff hides every
    /// entry and section index 5 activates entries 0 to 2 by position.
    /// </summary>
    List<GameObject> subPanels = new List<GameObject>();
    /// <summary>
    /// Holds the closure built by the latest ConfigSection1–5 call, which captures that section's
    /// sliders, labels and current values. AssignSections removes it from Formula.OnFormulaChanged
    /// before a new one is assigned, so the old closure stops reacting to formula changes.
    /// </summary>
    private Action<int> FormulaChangedHandler;
    /// <summary>
    /// Runs base setup first, then clears listeners on whatever sub-buttons are stored and
    /// subscribes to OnSubSectionAdded. hasStarted is set only after the subscription, so an
    /// OnEnable that runs before this point adds nothing.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Without the handler nothing delivers the button and panel lists, so setup stops here and
        // hasStarted stays false, which also keeps OnEnable from subscribing later.
        if (uiManagerSubSectionHandler == null)
        {
            Debug.LogError("[PhysTALTANORCh10UIDocManager] UIManagerSubSectionHandler not assigned!");
            return;
        }

        // On the first run subButtons is still the empty initial list, so this call only records
        // the section index.
        AssignSubSectionFunctions(CurrentSectionIndex());
        uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
        hasStarted = true;
    }
    /// <summary>
    /// Unity calls OnEnable before Start on first activation; the hasStarted guard keeps that early
    /// call from subscribing OnSubSectionAdded a second time. Adding a FormulaChangedHandler that
    /// is still null is a no-op in C#.
    /// </summary>
    private void OnEnable()
    {
        if (!hasStarted)
            return;
        uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
        Formula.OnFormulaChanged += FormulaChangedHandler;
    }
    /// <summary>
    /// Removes both subscriptions so a disabled manager reacts neither to new sub-section lists nor
    /// to formula changes; removing a delegate that is not subscribed, or a null one, does nothing,
    /// so no guard is needed for the formula event.
    /// </summary>
    private void OnDisable()
    {
        if (uiManagerSubSectionHandler != null)
            uiManagerSubSectionHandler.OnSubSectionAdded -= UiManagerSubSectionHandler_OnSubSectionAdded;
        Formula.OnFormulaChanged -= FormulaChangedHandler;
    }
    /// <summary>
    /// Removes the formula closure once more; if OnDisable already removed it, this call has no
    /// effect.
    /// </summary>
    private void OnDestroy()
    {
        Formula.OnFormulaChanged -= FormulaChangedHandler;
    }
    /// <summary>
    /// Stores both lists by reference and starts AssignSections with the index read now. The
    /// coroutine runs on this MonoBehaviour, so it stops if the GameObject is deactivated or this
    /// component destroyed before its wait ends.
    /// </summary>
    private void UiManagerSubSectionHandler_OnSubSectionAdded(List<Button> subButtonList,
        List<GameObject> subPanelList)
    {
        subButtons = subButtonList;
        subPanels = subPanelList;
        StartCoroutine(AssignSections(CurrentSectionIndex()));
    }



    /// <summary>
    /// Only clears the definition text; this override calls no ConfigSection method, since those
    /// run from AssignSections. Returns early when no handler is assigned, as Start does.
    /// </summary>
    protected override void OnSectionChanged(int sectionIndex)
    {
        if (uiManagerSubSectionHandler == null)
            return;
        SetDefinition("");
    }
    /// <summary>
    /// Reconfigures the UI for one section. The previous formula closure is unsubscribed before the
    /// wait, so formula changes during the wait no longer drive the old section's sliders. After
    /// the wait it clears sub-button listeners, resets the camera perspective and hides panels,
    /// then calls ConfigSection(i + 1) for section index i.
    /// </summary>
    private IEnumerator AssignSections(int sectionIndex)
    {
        Formula.OnFormulaChanged -= FormulaChangedHandler;
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the configuration below
        // does not run.
        yield return new WaitForSeconds(0.1f);
        // Stores the base class's current index in currentSectionIndex, which the ConfigSection
        // methods read, and strips runtime click listeners from every sub-button so those methods
        // can add fresh ones without stacking.
        AssignSubSectionFunctions(CurrentSectionIndex());
        SetCameraPerspective(false);
        SetPanelsOff();

        // Only indices 0 to 5 are handled; any other value leaves listeners cleared and panels
        // hidden with nothing configured.
        switch (sectionIndex)
        {
            case 0:
                // Section 0 is the only one that calls SetSectionContents before its
                // configuration.
                SetSectionContents(0);
                ConfigSection1();
                break;

            case 1:
                ConfigSection2();
                break;

            case 2:
                ConfigSection3();
                break;

            case 3:
                ConfigSection4();
                break;

            case 4:
                ConfigSection5();
                break;

            case 5:
                ConfigSection6();
                break;
        }
    }
    #region Main Section Assigning
    /// <summary>
    /// The index is stored before the empty check, so it is updated even when no buttons exist yet.
    /// RemoveAllListeners on a UnityEvent removes only listeners added from code, not persistent
    /// ones set in the Inspector.
    /// </summary>
    private void AssignSubSectionFunctions(int sectionIndex)
    {
        currentSectionIndex = sectionIndex;

        // Prevent null or empty lists
        if (subButtons == null || subButtons.Count == 0)
            return;

        // Clear all button listeners
        for (int b = 0; b < subButtons.Count; b++)
        {
            subButtons[b].onClick.RemoveAllListeners();
        }
    }
    /// <summary>
    /// Sets up the resistance page with three sliders and two text fields for the calculation and
    /// the result. The locals declared here are captured by the handler and the local functions, so
    /// they outlive this call and are shared by all of them. They are the selected formula, the
    /// three values and the label arrays. The formula enum selects which quantity is computed and
    /// what each slider represents. The handler is subscribed and run once with 0 before slider
    /// listeners are attached.
    /// </summary>
    private void ConfigSection1()
    {
        // Fetched again on every configuration, from the content section at currentSectionIndex.
        sec1EffectofTemperatureonResistanceController = contentSections[currentSectionIndex].GetComponent<Sec1EffectofTemperatureonResistanceController>();

        sec1EffectofTemperatureonResistanceController.SetFormula();

        // Fixed heating factor: the heated result is R × (1 + alpha), so heating raises R by 1%
        // whatever the slider values.
        float alpha = 0.01f;

        // Slider entries 0 to 2 and text entries 0 and 1 are indexed below, so these lists must
        // hold at least that many.
        List<UISliders> UISliders = GetCurrentSectionUISliders(3);
        List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(2);

        UITMPTextGUIs calculation = UITMPTextGUIs[0];
        UITMPTextGUIs result = UITMPTextGUIs[1];
        UISliders slider1 = UISliders[0];
        UISliders slider2 = UISliders[1];
        UISliders slider3 = UISliders[2];
        // Each slider label is one of these strings paired with one of the unit strings below; the
        // handler writes the pair for each slider into sliderControlName and unitOfSlider.
        string resistivityText = "Av‡cwÿK †iva";
        string lengthText = "ˆ`N¨©";
        string areaText = "†ÿÎdj";
        string resistanceText = "†iva";
        string radiusText = "e¨vmva©";

        string resistivityUnit = "Ωm";
        string lengthUnit = "m";
        string areaUnit = "m²";
        string resistanceUnit = "Ω";
        string radiusUnit = "m";

        // Index i holds the label and unit of slider i + 1; the handler rewrites them on each
        // formula change and the slider callbacks read them back.
        string[] sliderControlName = new string[3];
        string[] unitOfSlider = new string[3];
        // Current slider readings, refreshed by GetValue_SetSliderTexts and the per-slider
        // callbacks; CalculateAndSetValue reads only these, never the sliders themselves.
        float value1 = 0f;
        float value2 = 0f;
        float value3 = 0f;

        // Overwritten by the first handler call (enum id 0) before any calculation runs.
        EffectOnResistance effectOnResistance = EffectOnResistance.Resistance;
        // Runs on each Formula.OnFormulaChanged with the new enum id, and once directly below with
        // 0. It sets labels and slider ranges for the chosen formula, then reads every slider and
        // recomputes, so the display matches the new formula even when no slider moves.
        FormulaChangedHandler = (enumID) =>
        {

            effectOnResistance = (EffectOnResistance)enumID;
            switch (effectOnResistance)
            {
                // Slider order follows the inputs CalculateAndSetValue consumes: resistivityText,
                // lengthText and areaText here, with the third value as the divisor, kept at 0.2
                // or more by its range.
                case EffectOnResistance.Resistance:
                    sliderControlName[0] = resistivityText;
                    unitOfSlider[0] = resistivityUnit;
                    sliderControlName[1] = lengthText;
                    unitOfSlider[1] = lengthUnit;
                    sliderControlName[2] = areaText;
                    unitOfSlider[2] = areaUnit;
                    slider1.SetSliderMinMaxValueNumType(2f, 10f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 1f);
                    slider3.SetSliderMinMaxValueNumType(0.2f, 1f);
                    break;

                // Same first two inputs; the third becomes a radius whose 0.05 minimum keeps π·r²
                // at about 0.00785 instead of zero.
                case EffectOnResistance.ResistanceRadius:
                    sliderControlName[0] = resistivityText;
                    unitOfSlider[0] = resistivityUnit;
                    sliderControlName[1] = lengthText;
                    unitOfSlider[1] = lengthUnit;
                    sliderControlName[2] = radiusText;
                    unitOfSlider[2] = radiusUnit;
                    slider1.SetSliderMinMaxValueNumType(2f, 10f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 1f);
                    slider3.SetSliderMinMaxValueNumType(0.05f, 1f);
                    break;

                // Area and Radius both take resistivity, length and resistance, with resistance
                // from 0.2 to 20; only the calculation differs between them.
                case EffectOnResistance.Area:
                    sliderControlName[0] = resistivityText;
                    unitOfSlider[0] = resistivityUnit;
                    sliderControlName[1] = lengthText;
                    unitOfSlider[1] = lengthUnit;
                    sliderControlName[2] = resistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(2f, 10f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 1f);
                    slider3.SetSliderMinMaxValueNumType(0.2f, 20f);
                    break;

                case EffectOnResistance.Radius:
                    sliderControlName[0] = resistivityText;
                    unitOfSlider[0] = resistivityUnit;
                    sliderControlName[1] = lengthText;
                    unitOfSlider[1] = lengthUnit;
                    sliderControlName[2] = resistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(2f, 10f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 1f);
                    slider3.SetSliderMinMaxValueNumType(0.2f, 20f);
                    break;

                // Length and Resistivity reorder the sliders: slider1 is resistance (0.2–20) and
                // slider2 area (0.2–1), while slider3 is the divisor, resistivity 2–10 for Length
                // or length 0.1–1 for Resistivity.
                case EffectOnResistance.Length:
                    sliderControlName[0] = resistanceText;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = areaText;
                    unitOfSlider[1] = areaUnit;
                    sliderControlName[2] = resistivityText;
                    unitOfSlider[2] = resistivityUnit;
                    slider1.SetSliderMinMaxValueNumType(0.2f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.2f, 1f);
                    slider3.SetSliderMinMaxValueNumType(2f, 10f);
                    break;

                case EffectOnResistance.Resistivity:
                    sliderControlName[0] = resistanceText;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = areaText;
                    unitOfSlider[1] = areaUnit;
                    sliderControlName[2] = lengthText;
                    unitOfSlider[2] = lengthUnit;
                    slider1.SetSliderMinMaxValueNumType(0.2f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.2f, 1f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 1f);
                    break;
            }

            // --- Slider setup ---
            SetSlidersText();
            // Reads each slider under its new range before recomputing; this rewrites the labels
            // set just before with a space ahead of the unit, the same form the slider callbacks
            // use.
            GetValue_SetSliderTexts();
            CalculateAndSetValue();
        };

        void SetSlidersText()
        {
            slider1.SetSliderTexts(sliderControlName[0], unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], unitOfSlider[1]);
            slider3.SetSliderTexts(sliderControlName[2], unitOfSlider[2]);
        }
        void GetValue_SetSliderTexts()
        {
            value1 = GetSliderValue(slider1);
            value2 = GetSliderValue(slider2);
            value3 = GetSliderValue(slider3);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
        }

        // --- Slider value changed ---
        void OnSlider1Changed(float _)
        {
            // The event argument is ignored and the value is read through GetSliderValue instead,
            // so value1 matches what the other paths read; each callback updates only its own
            // value and label, then recomputes from all three stored values.
            value1 = GetSliderValue(slider1);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);

            CalculateAndSetValue();
        }

        void OnSlider2Changed(float _)
        {
            value2 = GetSliderValue(slider2);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            CalculateAndSetValue();
        }

        void OnSlider3Changed(float _)
        {
            value3 = GetSliderValue(slider3);
            slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            CalculateAndSetValue();
        }

        // Each case sends its inputs to the 3D controller and then computes the output, which is
        // R, A, r, L or ρ depending on the case.
        void CalculateAndSetValue()
        {
            // If the enum value matches no case, output stays 0 and both strings stay empty, so
            // both text fields are cleared.
            float output = 0f;
            string calculationText = "";
            string resultText = "";

            switch (effectOnResistance)
            {
                case EffectOnResistance.Resistance:
                    // The controller receives raw slider values in slider order; in the Length and
                    // Resistivity cases value1 goes to SetResistance instead of SetResistivity.
                    sec1EffectofTemperatureonResistanceController.SetResistivity(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableLength(value2);
                    sec1EffectofTemperatureonResistanceController.SetCableArea(value3);

                    // Example: ρ = 2, l = 0.5, A = 0.25 gives R = 1 / 0.25 = 4; with heat active
                    // output is 4 × 1.01 = 4.04.
                    float xx = value1;
                    float yy = value2;
                    float zz = value3;

                    // Calculate actual base resistance
                    // R = ρ * l / A
                    float R = (xx * yy) / zz;
                    // Apply temperature effect or not
                    output = sec1EffectofTemperatureonResistanceController.IsHeatActive()
                        ? R * (1f + alpha)
                        : R;

                    // Calculation Text
                    calculationText = $"R= {Format(xx)} \\times \\frac{{{Format(yy)}}}{{{Format(zz)}}}\r\n                                            \\,\\Omega";

                    // Extra equation when temperature effect is active
                    if (sec1EffectofTemperatureonResistanceController.IsHeatActive())
                    {
                        // R here is the unheated value, so for the example above this line reads
                        // R_T = 4.00(1+0.01) while the result line shows 4.04.
                        calculationText += $"\r\n                                            R_T ={Format(R)}(1+{Format(alpha)})\r\n                                            \\,\\Omega";
                    }

                    resultText = $"R = {Format(output)}\\,\\Omega";

                    break;

                // Example: ρ = 2, l = 1, r = 0.5 gives 2 / (π × 0.25) ≈ 2.546, shown as 2.55, or
                // about 2.572, shown as 2.57, when heated.
                case EffectOnResistance.ResistanceRadius:
                    float aa = value1;
                    float bb = value2;
                    float cc = value3;
                    sec1EffectofTemperatureonResistanceController.SetResistivity(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableLength(value2);
                    // The radius is sent through SetCableArea, the same call the Resistance case
                    // uses for area.
                    sec1EffectofTemperatureonResistanceController.SetCableArea(value3);
                    // Calculate actual base resistance
                    //  R = ρ * l / (π * r²)
                    float base_R = (aa * bb) / (Mathf.PI * cc * cc);

                    // Apply temperature effect or not
                    output = sec1EffectofTemperatureonResistanceController.IsHeatActive()
                        ? base_R * (1f + alpha)
                        : base_R;

                    // Calculation Text
                    calculationText = $"R= {Format(aa)} \\times \\frac{{{Format(bb)}}}{{\\pi \\times {Format(cc)}^2}}\r\n                                            \\,\\Omega";

                    // Extra equation when temperature effect is active
                    if (sec1EffectofTemperatureonResistanceController.IsHeatActive())
                    {
                        calculationText += $"\r\n                                            R_T =  {Format(base_R)}(1+{Format(alpha)})\r\n                                            \\,\\Omega";
                    }

                    resultText = $"R = {Format(output)}\\,\\Omega";

                    break;

                // Example: ρ = 2, l = 0.5, R = 4 gives A = 1 / 4 = 0.25 m². This case and the
                // three after it never consult the heat state.
                case EffectOnResistance.Area:

                    float ww1 = value1;
                    float ww2 = value2;
                    float ww3 = value3;
                    sec1EffectofTemperatureonResistanceController.SetResistivity(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableLength(value2);
                    sec1EffectofTemperatureonResistanceController.SetResistance(value3);
                    // Area(A) = ρ * l / R
                    output = (ww1 * ww2) / ww3;

                    calculationText = $"A= \\frac{{{Format(ww1)} \\times {Format(ww2)}}}{{{Format(ww3)}}} \\,m^2";

                    resultText = $"A = {Format(output)}\\,m^2";

                    break;

                // Example: ρ = 4, l = 1, R = 1 gives √(4 / π) ≈ √1.273 ≈ 1.128, shown as 1.13;
                // under the slider ranges set above the square root's argument is always positive.
                case EffectOnResistance.Radius:

                    float uu1 = value1;
                    float uu2 = value2;
                    float uu3 = value3;
                    sec1EffectofTemperatureonResistanceController.SetResistivity(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableLength(value2);
                    sec1EffectofTemperatureonResistanceController.SetResistance(value3);
                    // A = π * r²
                    // => r = √(A/π) = √(ρ * l / (R × π))
                    output = Mathf.Sqrt((uu1 * uu2) / (Mathf.PI * uu3));

                    calculationText = $"r= \\sqrt{{\\frac{{{Format(uu1)} \\times {Format(uu2)}}}{{\\pi \\times {Format(uu3)}}}}} \\,m";

                    resultText = $"r = {Format(output)}\\,m";

                    break;

                // Example: R = 10, A = 0.5, ρ = 2 gives L = 5 / 2 = 2.5 m; the controller setters
                // here follow this slider order, not that of the earlier cases.
                case EffectOnResistance.Length:
                    float vv1 = value1;
                    float vv2 = value2;
                    float vv3 = value3;
                    sec1EffectofTemperatureonResistanceController.SetResistance(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableArea(value2);
                    sec1EffectofTemperatureonResistanceController.SetResistivity(value3);

                    // l = (R × A) / ρ
                    output = (vv1 * vv2) / vv3;

                    calculationText = $"L= \\frac{{{Format(vv1)} \\times {Format(vv2)}}}{{{Format(vv3)}}} \\,m";

                    resultText = $"L = {Format(output)}\\,m";

                    break;

                // Example: R = 10, A = 0.5, l = 1 gives ρ = 5 Ωm; value3 goes to SetCableLength
                // here, whereas in the Length case it went to SetResistivity.
                case EffectOnResistance.Resistivity:

                    float xxx = value1;
                    float yyy = value2;
                    float zzz = value3;
                    sec1EffectofTemperatureonResistanceController.SetResistance(value1);
                    sec1EffectofTemperatureonResistanceController.SetCableArea(value2);
                    sec1EffectofTemperatureonResistanceController.SetCableLength(value3);
                    // ρ = (R × A) / l
                    output = (xxx * yyy) / zzz;

                    calculationText = $"\\rho= \\frac{{{Format(xxx)} \\times {Format(yyy)}}}{{{Format(zzz)}}} \\,\\Omega m";

                    resultText = $"\\rho = {Format(output)}\\,\\Omega m";

                    break;
            }

            // --- Latex Display ---
            calculation.SetTexts(calculationText);
            result.SetTexts(resultText);
        }
        // Two decimal places in the current culture, so on some locales the decimal separator
        // inside the LaTeX string is a comma.
        string Format(float v) => v.ToString("F2");

        // Subscribed before the initial call; AssignSections removes it again before the next
        // section assigns a new closure to this field.
        Formula.OnFormulaChanged += FormulaChangedHandler;

        // Runs the handler for enum id 0 so labels, ranges and the first result appear without
        // user input; slider listeners are replaced only after this call.
        FormulaChangedHandler(0);

        // --- Listeners ---
        slider1.GetSlider().onValueChanged.RemoveAllListeners();
        slider2.GetSlider().onValueChanged.RemoveAllListeners();
        slider3.GetSlider().onValueChanged.RemoveAllListeners();
        // Old runtime listeners are cleared just above, so each slider now drives only this
        // section's callbacks.
        slider1.GetSlider().onValueChanged.AddListener(OnSlider1Changed);
        slider2.GetSlider().onValueChanged.AddListener(OnSlider2Changed);
        slider3.GetSlider().onValueChanged.AddListener(OnSlider3Changed);

        // Sub Buttons
        subButtons[0].onClick.AddListener(() =>
        {
            // The first two sub-buttons both switch the heat source off before showing their
            // definition; the displayed result is not recomputed here, only on the next slider or
            // formula change.
            sec1EffectofTemperatureonResistanceController.SetHeatsourceActive(false);
            SetDefinition(sec1EffectofTemperatureonResistanceController.resistanceDef);
        });

        subButtons[1].onClick.AddListener(() =>
        {
            sec1EffectofTemperatureonResistanceController.SetHeatsourceActive(false);
            SetDefinition(sec1EffectofTemperatureonResistanceController.heatResestanceDef);
        });

        subButtons[2].onClick.AddListener(() =>
        {
        });

    }
    /// <summary>
    /// Sets up the Ohm's-law page with two sliders and a formula enum that picks the computed
    /// quantity. It follows ConfigSection1's closure pattern: captured locals, a handler that
    /// relabels, rescales and recomputes, then slider listeners. The controller receives voltage as
    /// a 0–1 fraction instead of in volts.
    /// </summary>
    private void ConfigSection2()
    {

        sec8OhmsLawController = contentSections[currentSectionIndex].GetComponent<Sec8OhmsLawController>();

        // Besides hiding panels, SetPanelsOff also resets the right-hand info section through
        // ResetUiInfoSectionRight.
        SetPanelsOff();

        List<UISliders> UISliders = GetCurrentSectionUISliders(2);
        List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(2);

        UITMPTextGUIs calculation = UITMPTextGUIs[0];
        UITMPTextGUIs result = UITMPTextGUIs[1];
        UISliders slider1 = UISliders[0];
        UISliders slider2 = UISliders[1];
        // Slider label strings, used as they are together with the unit strings below.
        string resistanceText = "†iva";
        string voltageText = "†fv‡ëR";
        string currentText = "Zwor cÖevn";

        string resistanceUnit = "Ω";
        string voltageUnit = "V";
        string currentUnit = "A";

        string[] sliderControlName = new string[2];
        string[] unitOfSlider = new string[2];

        float value1 = 0f;
        float value2 = 0f;

        // Replaced by the id-0 formula on the first handler call.
        OhmsLawFormula currentFormula = OhmsLawFormula.Voltage;
        FormulaChangedHandler = (enumID) =>
        {

            currentFormula = (OhmsLawFormula)enumID;

            switch (currentFormula)
            {
                // Resistance takes voltage (0.1–20) and current (0.01–2), so R ranges from 0.05 to
                // 2000 Ω.
                case OhmsLawFormula.Resistance:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = currentText;
                    unitOfSlider[1] = currentUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.01f, 2f);
                    break;

                case OhmsLawFormula.Current:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(10f, 1000f);
                    break;

                // Voltage takes current (0.01–2) and resistance (10–1000), so V ranges from 0.1 to
                // 2000 V, far past the 20 V top of the fraction sent to the controller.
                case OhmsLawFormula.Voltage:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.01f, 2f);
                    slider2.SetSliderMinMaxValueNumType(10f, 1000f);
                    break;
            }

            // --- Slider setup ---
            SetSlidersText();
            GetValue_SetSliderTexts();
            CalculateAndSetValue();
        };

        void SetSlidersText()
        {
            // --- UI Text ---
            slider1.SetSliderTexts(sliderControlName[0], unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], unitOfSlider[1]);
        }
        void GetValue_SetSliderTexts()
        {
            // --- Initial values ---
            value1 = GetSliderValue(slider1);
            value2 = GetSliderValue(slider2);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
        }

        // --- Slider value changed ---
        void OnSlider1Changed(float _)
        {
            value1 = GetSliderValue(slider1);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            CalculateAndSetValue();
        }

        void OnSlider2Changed(float _)
        {
            value2 = GetSliderValue(slider2);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            CalculateAndSetValue();
        }

        void CalculateAndSetValue()
        {
            float output = 0f;
            string calculationText = "";
            string resultText = "";

            switch (currentFormula)
            {
                case OhmsLawFormula.Resistance:

                    float xx = value1;
                    float yy = value2;

                    // Example: V = 10, I = 0.5 gives R = 20 Ω.
                    output = xx / yy;

                    // Mathf.InverseLerp maps volts onto 0–1 against the voltage slider's 0.1–20
                    // range and clamps outside it; 10.05 V gives (10.05 − 0.1) / 19.9 = 0.5.
                    // Resistance is not sent to the controller in this case.
                    sec8OhmsLawController.SetVoltage(Mathf.InverseLerp(0.1f, 20f, xx));

                    // --- Latex Display ---
                    calculationText = $"R= \\frac{{{Format(xx)}}}{{{Format(yy)}}}\\,\\Omega";

                    resultText = $"R = {Format(output)}\\,\\Omega";

                    break;

                case OhmsLawFormula.Current:
                    float aaa1 = value1;
                    float aaa2 = value2;
                    output = aaa1 / aaa2;
                    // Resistance goes to SetResistivity in ohms, while voltage is still sent as a
                    // clamped fraction.
                    sec8OhmsLawController.SetResistivity(aaa2);
                    sec8OhmsLawController.SetVoltage(Mathf.InverseLerp(0.1f, 20f, aaa1));
                    // --- Latex Display ---
                    calculationText = $"I= \\frac{{{Format(aaa1)}}}{{{Format(aaa2)}}} \\,A";

                    // Scaled by 1000 for display only: V = 5, R = 100 gives 0.05 A, shown as 50.00
                    // mA, while the calculation line keeps the A unit.
                    resultText = $"I = {Format(output * 1000f)}\\,mA";

                    break;

                case OhmsLawFormula.Voltage:

                    float bbb1 = value1;
                    float bbb2 = value2;
                    output = bbb1 * bbb2;
                    sec8OhmsLawController.SetResistivity(bbb2);
                    // The fraction comes from the computed voltage, not from a slider: I = 0.1, R
                    // = 100 gives 10 V and (10 − 0.1) / 19.9 ≈ 0.497, while any result of 20 V or
                    // more clamps to 1.
                    sec8OhmsLawController.SetVoltage(Mathf.InverseLerp(0.1f, 20f, output));

                    // --- Latex Display ---
                    calculationText = $"V= {Format(bbb1)} \\times {Format(bbb2)}\\,V";

                    resultText = $"V = {Format(output)}\\,V";
                    break;
            }

            // --- Latex Display ---
            calculation.SetTexts(calculationText);
            result.SetTexts(resultText);
        }
        string Format(float v) => v.ToString("F2");

        Formula.OnFormulaChanged += FormulaChangedHandler;

        // Formula id 0 is applied first; only then are the slider listeners replaced.
        FormulaChangedHandler(0);

        // --- Listeners ---
        slider1.GetSlider().onValueChanged.RemoveAllListeners();
        slider2.GetSlider().onValueChanged.RemoveAllListeners();
        slider1.GetSlider().onValueChanged.AddListener(OnSlider1Changed);
        slider2.GetSlider().onValueChanged.AddListener(OnSlider2Changed);

        // Only the first sub-button gets a listener on this page; it shows the controller's
        // definition text.
        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec8OhmsLawController.definition);
        });
    }
    /// <summary>
    /// Sets up the electric-current page: two sliders, a Start/Stop button for the controller's
    /// current flow, and four formulas. Charge_Electron differs from the rest: it uses slider1
    /// alone, disables slider2 and sends nothing to the controller.
    /// </summary>
    private void ConfigSection3()
    {
        sec3ElectricCurrentController = contentSections[currentSectionIndex].GetComponent<Sec3ElectricCurrentController>();

        // One button, two sliders and two text fields are indexed below, so each list needs at
        // least that many entries.
        List<UIButtons> UIButtons = GetCurrentSectionUIButtons(1);
        List<UISliders> UISliders = GetCurrentSectionUISliders(2);
        List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(2);

        UITMPTextGUIs calculation = UITMPTextGUIs[0];
        UITMPTextGUIs result = UITMPTextGUIs[1];
        UISliders slider1 = UISliders[0];
        UISliders slider2 = UISliders[1];
        UIButtons startCurrentButton = UIButtons[0];
        string currentText = "Zwor cÖevn";
        string chargeText = "PvR";
        string timeText = "mgq";
        string numberofElectronText = "B‡j±ªb msL¨v";


        string chargeUnit = "C";
        string timeUnit = "s";
        string currentUnit = "A";
        // In the Charge_Electron case slider1's value is a count in units of 10^20 electrons, and
        // this unit string is shown next to it.
        string electronCountUnit = "×10^20";

        // Elementary charge in coulombs, used only by the Charge_Electron case.
        const float electronCharge = 1.6e-19f;

        string[] sliderControlName = new string[2];
        string[] unitOfSlider = new string[2];

        float value1 = 0f;
        float value2 = 0f;

        ElectricCurrent currentFormula = ElectricCurrent.Current;
        // The label is set to Start on every configuration, before any click.
        startCurrentButton.SetButtonText("Start");


        // Remove old listeners
        startCurrentButton.GetButton().onClick.RemoveAllListeners();

        // Add UI listener
        startCurrentButton.GetButton().onClick.AddListener(() =>
        {
            // The return value of StartStopCurrent sets the label: true shows Stop, false shows
            // Start. Old runtime listeners are removed just before, so one click calls it once.
            if (!sec3ElectricCurrentController.StartStopCurrent())
                startCurrentButton.SetButtonText("Start");
            else
                startCurrentButton.SetButtonText("Stop");
        });

        FormulaChangedHandler = (enumID) =>
        {

            currentFormula = (ElectricCurrent)enumID;
            // Slider2 is re-enabled on every formula change because only Charge_Electron disables
            // it; without this, switching away from Charge_Electron would leave slider2 disabled.
            slider2.SetSliderInteractivity(true);
            switch (currentFormula)
            {
                // Current: charge 0.1–2000 C over time 0.1–300 s.
                case ElectricCurrent.Current:
                    sliderControlName[0] = chargeText;
                    unitOfSlider[0] = chargeUnit;
                    sliderControlName[1] = timeText;
                    unitOfSlider[1] = timeUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 2000f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 300f);
                    break;

                // Charge: current 0.1–20 A times time 0.1–300 s.
                case ElectricCurrent.Charge:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = timeText;
                    unitOfSlider[1] = timeUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 300f);
                    break;

                // Time: charge 0.1–2000 C divided by current 0.1–20 A, so the divisor stays at 0.1
                // or more.
                case ElectricCurrent.Time:
                    sliderControlName[0] = chargeText;
                    unitOfSlider[0] = chargeUnit;
                    sliderControlName[1] = currentText;
                    unitOfSlider[1] = currentUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 2000f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 20f);
                    break;
                // Only slider1 gets a range here, 1 to 100 in units of 10^20 electrons; slider2
                // keeps its previous range and value but is disabled.
                case ElectricCurrent.Charge_Electron:
                    sliderControlName[0] = numberofElectronText;
                    unitOfSlider[0] = electronCountUnit;
                    sliderControlName[1] = chargeText;
                    unitOfSlider[1] = chargeUnit;
                    slider1.SetSliderMinMaxValueNumType(1f, 100f);
                    slider2.SetSliderInteractivity(false);
                    break;
            }

            // --- Slider setup ---
            SetSlidersText();
            GetValue_SetSliderTexts();
            CalculateAndSetValue();
        };

        void SetSlidersText()
        {
            // --- UI Text ---
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            // Labels here already carry the leading space; slider2's label is left untouched while
            // Charge_Electron is selected.
            if (currentFormula != ElectricCurrent.Charge_Electron)
                slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
        }
        void GetValue_SetSliderTexts()
        {
            // --- Initial values ---
            value1 = GetSliderValue(slider1);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            // For Charge_Electron value2 is not re-read and keeps the last reading from the
            // previous formula; that case's calculation does not use it.
            if (currentFormula != ElectricCurrent.Charge_Electron)
            {
                value2 = GetSliderValue(slider2);
                slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            }
        }

        // --- Slider value changed ---
        void OnSlider1Changed(float _)
        {
            value1 = GetSliderValue(slider1);

            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);

            CalculateAndSetValue();
        }

        void OnSlider2Changed(float _)
        {
            value2 = GetSliderValue(slider2);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            CalculateAndSetValue();
        }

        void CalculateAndSetValue()
        {
            float output = 0f;
            string calculationText = "";
            string resultText = "";

            switch (currentFormula)
            {
                // Example: Q = 120 C, t = 60 s gives I = 2 A; t is also passed to
                // SetTimeOfAnimationPlay.
                case ElectricCurrent.Current:

                    float xx = value1;
                    float yy = value2;

                    sec3ElectricCurrentController.SetCharge(xx);
                    sec3ElectricCurrentController.SetTimeOfAnimationPlay(yy);

                    output = xx / yy;

                    // --- Latex Display ---
                    calculationText = $"I= \\frac{{{Format(xx)}}}{{{Format(yy)}}} \\,A";

                    resultText = $"I = {Format(output)}\\,A";

                    break;

                // Example: I = 2 A, t = 30 s gives Q = 60 C.
                case ElectricCurrent.Charge:
                    float aaa1 = value1;
                    float aaa2 = value2;

                    sec3ElectricCurrentController.SetCurrentFlow(aaa1);
                    sec3ElectricCurrentController.SetTimeOfAnimationPlay(aaa2);

                    output = aaa1 * aaa2;

                    // --- Latex Display ---
                    calculationText = $"Q= {Format(aaa1)} \\times {Format(aaa2)}\\,C";

                    resultText = $"Q = {Format(output)}\\,C";

                    break;

                // Example: Q = 100 C, I = 4 A gives t = 25 s.
                case ElectricCurrent.Time:

                    float bbb1 = value1;
                    float bbb2 = value2;
                    sec3ElectricCurrentController.SetCharge(bbb1);
                    sec3ElectricCurrentController.SetCurrentFlow(bbb2);

                    output = bbb1 / bbb2;

                    // --- Latex Display ---
                    calculationText = $"t= \\frac{{{Format(bbb1)}}}{{{Format(bbb2)}}} \\,s";

                    resultText = $"t = {Format(output)}\\,s";

                    break;
                // Scaling by 1e20 first means Q = 1.6e-19 × n × 1e20 = 16n coulombs: n = 5 gives
                // 5e20 electrons and Q = 80 C. The largest count, 1e22, is far inside float range.
                case ElectricCurrent.Charge_Electron:
                    float ccc1 = value1 * 1e20f;
                    output = electronCharge * ccc1;

                    // --- Latex Display ---
                    calculationText = $"Q= ({FormatScientific(electronCharge)}) \\times ({Format(value1)}\\times 10^{{20}})\\,C";

                    resultText = $"Q = {Format(output)}\\,C";

                    break;
            }

            // --- Latex Display ---
            calculation.SetTexts(calculationText);
            result.SetTexts(resultText);
        }
        string Format(float v) => v.ToString("F2");
        // Splits v into a mantissa and a power of ten for display: for 1.6e-19, Log10 gives about
        // −18.80, floored to −19, and 1.6e-19 / 1e-19 = 1.6, so it returns 1.60\times 10^{-19}.
        // Zero returns "0" early because Log10 of 0 is negative infinity.
        string FormatScientific(float v)
        {
            if (Mathf.Approximately(v, 0f))
                return "0";

            // The exponent comes from the absolute value, so a negative v keeps its sign in the
            // mantissa.
            int exponent = Mathf.FloorToInt(Mathf.Log10(Mathf.Abs(v)));
            float mantissa = v / Mathf.Pow(10f, exponent);
            return string.Format("{0:F2}\\times 10^{{{1}}}", mantissa, exponent);
        }

        Formula.OnFormulaChanged += FormulaChangedHandler;

        // As in the other sections, the handler runs once with id 0 before the slider listeners
        // are replaced.
        FormulaChangedHandler(0);

        // --- Listeners ---
        slider1.GetSlider().onValueChanged.RemoveAllListeners();
        slider2.GetSlider().onValueChanged.RemoveAllListeners();
        slider1.GetSlider().onValueChanged.AddListener(OnSlider1Changed);
        slider2.GetSlider().onValueChanged.AddListener(OnSlider2Changed);

    }
    /// <summary>
    /// Sets up the circuit page with up to three sliders and eight formulas. Two-input formulas
    /// disable slider3, blank its labels and stop reading it. Each formula passes a circuit layout
    /// to SetCurrentCicuitType: 0 for the single-loop formulas, 1 for the series pair and 2 for the
    /// parallel pair.
    /// </summary>
    private void ConfigSection4()
    {
        sec4CircuitElectricCurrentController = contentSections[currentSectionIndex].GetComponent<Sec4CircuitElectricCurrentController>();


        List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(2);
        List<UISliders> UISliders = GetCurrentSectionUISliders(3);

        UITMPTextGUIs calculation = UITMPTextGUIs[0];
        UITMPTextGUIs result = UITMPTextGUIs[1];
        UISliders slider1 = UISliders[0];
        UISliders slider2 = UISliders[1];
        UISliders slider3 = UISliders[2];


        string currentText = "Zwor cÖevn";
        string emfText = "Zwo”PvjK kw³";
        string resistanceText = "†iva";
        string internalResistanceText = "Af¨šÍixY †iva";


        // Labels for the two resistors in the series and parallel formulas; both sliders use the
        // resistance unit.
        string resistance1Text = "†iva 1";
        string resistance2Text = "†iva 2";

        string currentUnit = "A";
        string voltageUnit = "V";
        string resistanceUnit = "Ω";

        string[] sliderControlName = new string[3];
        string[] unitOfSlider = new string[3];

        float value1 = 0f;
        float value2 = 0f;
        float value3 = 0f;

        CircuitElectricCurrentFormula currentFormula = CircuitElectricCurrentFormula.Current;

        FormulaChangedHandler = (enumID) =>
        {

            currentFormula = (CircuitElectricCurrentFormula)enumID;
            // All three sliders are re-enabled first and the two-input cases disable slider3
            // again, so interactivity always matches the selected formula.
            slider1.SetSliderInteractivity(true);
            slider2.SetSliderInteractivity(true);
            slider3.SetSliderInteractivity(true);
            switch (currentFormula)
            {
                // Current: EMF 0.1–240 V, load 0.1–100 Ω and internal resistance 0–100 Ω; internal
                // resistance may be 0, but the load minimum keeps R + r at 0.1 or more.
                case CircuitElectricCurrentFormula.Current:
                    sliderControlName[0] = emfText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = internalResistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderMinMaxValueNumType(0f, 100f);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;

                // EMF: current 0.1–20 A with the same two resistances.
                case CircuitElectricCurrentFormula.EMF:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = internalResistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderMinMaxValueNumType(0f, 100f);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;

                // Resistance: EMF and current as inputs, with internal resistance as the
                // subtracted term.
                case CircuitElectricCurrentFormula.Resistance:
                    sliderControlName[0] = emfText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = currentText;
                    unitOfSlider[1] = currentUnit;
                    sliderControlName[2] = internalResistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider3.SetSliderMinMaxValueNumType(0f, 100f);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;

                // InternalResistance: same inputs as Resistance, but slider3 is now the load, with
                // a 0.1 minimum instead of 0.
                case CircuitElectricCurrentFormula.InternalResistance:
                    sliderControlName[0] = emfText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = currentText;
                    unitOfSlider[1] = currentUnit;
                    sliderControlName[2] = resistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 100f);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;
                // Voltage and InternalVoltage use two sliders; slider3's name and unit become
                // empty strings and the slider is disabled.
                case CircuitElectricCurrentFormula.Voltage:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;
                case CircuitElectricCurrentFormula.InternalVoltage:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = internalResistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    // Internal resistance starts at 0 here, so V' can be 0.
                    slider2.SetSliderMinMaxValueNumType(0f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(0);
                    break;
                case CircuitElectricCurrentFormula.EqualResistanceSeries:
                    sliderControlName[0] = resistance1Text;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = resistance2Text;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    // Layout 1 is used only by the series formula and layout 2 only by the
                    // parallel one.
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(1);
                    break;
                case CircuitElectricCurrentFormula.EqualResistanceParallel:
                    sliderControlName[0] = resistance1Text;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = resistance2Text;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec4CircuitElectricCurrentController.SetCurrentCicuitType(2);
                    break;
            }

            // --- Slider setup ---
            SetSlidersText();
            GetValue_SetSliderTexts();
            CalculateAndSetValue();
        };

        void SetSlidersText()
        {
            // --- UI Text ---
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            // Reads the Slider's interactable flag rather than the formula, so the labels follow
            // whatever the handler left enabled; a disabled slider3 gets an empty label and unit.
            if (slider3.GetSlider().interactable)
                slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            else
                slider3.SetSliderTexts("", "");
        }

        void GetValue_SetSliderTexts()
        {
            // --- Initial values ---
            value1 = GetSliderValue(slider1);
            value2 = GetSliderValue(slider2);

            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            // value3 is refreshed only while slider3 is interactable; the two-input formulas keep
            // the previous reading, which their calculations do not use.
            if (slider3.GetSlider().interactable)
            {
                value3 = GetSliderValue(slider3);
                slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            }
        }

        // --- Slider value changed ---
        void OnSlider1Changed(float _)
        {
            value1 = GetSliderValue(slider1);

            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);

            CalculateAndSetValue();
        }

        void OnSlider2Changed(float _)
        {
            value2 = GetSliderValue(slider2);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            CalculateAndSetValue();
        }

        void OnSlider3Changed(float _)
        {
            value3 = GetSliderValue(slider3);
            slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            CalculateAndSetValue();
        }

        // Most cases pass inputs to SetResistorVoltageCurrentValue by named argument, so only the
        // quantities known for that formula are sent. The series and parallel cases use positional
        // slots: series puts the two resistors in slots 1 and 2, parallel in slots 3 and 4.
        void CalculateAndSetValue()
        {
            float output = 0f;
            string calculationText = "";
            string resultText = "";

            switch (currentFormula)
            {
                case CircuitElectricCurrentFormula.Current:

                    float xx = value1;
                    float yy = value2;
                    float zz = value3;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(yy, internalResistorValue: zz, emfValue: xx);

                    // Example: E = 12 V, R = 5 Ω, r = 1 Ω gives I = 12 / 6 = 2 A.
                    output = xx / (yy + zz);
                    // --- Latex Display ---
                    calculationText = $"I= \\frac{{{Format(xx)}}}{{{Format(yy)}+{Format(zz)}}}\\,A";

                    resultText = $"I = {Format(output)}\\,A";

                    break;

                case CircuitElectricCurrentFormula.EMF:
                    float aaa1 = value1;
                    float aaa2 = value2;
                    float aaa3 = value3;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(aaa2, internalResistorValue: aaa3, currentValue: aaa1);

                    // Example: I = 2 A, R = 5 Ω, r = 1 Ω gives E = 2 × 6 = 12 V.
                    output = aaa1 * (aaa2 + aaa3);

                    // --- Latex Display ---
                    calculationText = $"E= {Format(aaa1)}({Format(aaa2)}+{Format(aaa3)})\\,V";

                    resultText = $"E = {Format(output)}\\,V";

                    break;

                case CircuitElectricCurrentFormula.Resistance:

                    float bbb1 = value1;
                    float bbb2 = value2;
                    float bbb3 = value3;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(emfValue: bbb1, currentValue: bbb2, internalResistorValue: bbb3);

                    // Example: E = 12 V, I = 2 A, r = 1 Ω gives R = 6 − 1 = 5 Ω; the result is
                    // negative whenever r exceeds E / I, e.g. E = 1, I = 1, r = 5 gives −4.
                    output = bbb1 / bbb2 - bbb3;

                    // --- Latex Display ---
                    calculationText = $"R= \\frac{{{Format(bbb1)}}}{{{Format(bbb2)}}} - {Format(bbb3)}\\,\\Omega";

                    resultText = $"R = {Format(output)}\\,\\Omega";
                    break;

                case CircuitElectricCurrentFormula.InternalResistance:

                    float ccc1 = value1;
                    float ccc2 = value2;
                    float ccc3 = value3;
                    // The load, value3, is the first positional argument here, while EMF and
                    // current go by name.
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(ccc3, currentValue: ccc2, emfValue: ccc1);

                    // Example: E = 12 V, I = 2 A, R = 5 Ω gives r = 6 − 5 = 1 Ω.
                    output = ccc1 / ccc2 - ccc3;

                    // --- Latex Display ---
                    calculationText = $"r= \\frac{{{Format(ccc1)}}}{{{Format(ccc2)}}} - {Format(ccc3)}\\,\\Omega";

                    resultText = $"r = {Format(output)}\\,\\Omega";
                    break;

                case CircuitElectricCurrentFormula.Voltage:
                    float ddd1 = value1;
                    float ddd2 = value2;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(ddd2, currentValue: ddd1);
                    // Example: I = 2 A, R = 5 Ω gives V = 10 V.
                    output = ddd1 * ddd2;

                    // --- Latex Display ---
                    calculationText = $"V= {Format(ddd1)} \\times {Format(ddd2)}\\,V";

                    resultText = $"V = {Format(output)}\\,V";
                    break;

                case CircuitElectricCurrentFormula.InternalVoltage:

                    float eee1 = value1;
                    float eee2 = value2;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(eee2, currentValue: eee1);

                    // Example: I = 2 A, r = 0.5 Ω gives V' = 1 V; V' is the symbol both text lines
                    // use for this case.
                    output = eee1 * eee2;

                    // --- Latex Display ---
                    calculationText = $"V'= {Format(eee1)} \\times {Format(eee2)}\\,V";

                    resultText = $"V' = {Format(output)}\\,V";
                    break;

                case CircuitElectricCurrentFormula.EqualResistanceSeries:
                    float fff1 = value1;
                    float fff2 = value2;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(fff1, fff2, null, null, null, null, null);

                    // Example: 4 Ω and 6 Ω give R_S = 10 Ω.
                    output = fff1 + fff2;
                    // --- Latex Display ---
                    calculationText = $"R_{{S}}= {Format(fff1)}+{Format(fff2)}\\,\\Omega";

                    resultText = $"R_{{S}} = {Format(output)}\\,\\Omega";

                    break;
                case CircuitElectricCurrentFormula.EqualResistanceParallel:
                    float ggg1 = value1;
                    float ggg2 = value2;
                    sec4CircuitElectricCurrentController.SetResistorVoltageCurrentValue(null, null, ggg1, ggg2, null, null, null);

                    // Example: 6 Ω and 3 Ω give 18 / 9 = 2 Ω; both sliders start at 0.1, so the
                    // denominator is never zero.
                    output = ggg1 * ggg2 / (ggg1 + ggg2);

                    // --- Latex Display ---
                    calculationText = $"R_{{P}}= \\frac{{{Format(ggg1)} \\times {Format(ggg2)}}}{{{Format(ggg1)}+{Format(ggg2)}}}\\,\\Omega";

                    resultText = $"R_{{P}} = {Format(output)}\\,\\Omega";
                    break;
            }
            // --- Latex Display ---
            calculation.SetTexts(calculationText);
            result.SetTexts(resultText);
        }
        string Format(float v) => v.ToString("F2");

        Formula.OnFormulaChanged += FormulaChangedHandler;
        // Formula id 0 is applied before the old slider listeners are removed and the three new
        // ones attached.
        FormulaChangedHandler(0);

        // --- Listeners ---
        slider1.GetSlider().onValueChanged.RemoveAllListeners();
        slider2.GetSlider().onValueChanged.RemoveAllListeners();
        slider3.GetSlider().onValueChanged.RemoveAllListeners();
        slider1.GetSlider().onValueChanged.AddListener(OnSlider1Changed);
        slider2.GetSlider().onValueChanged.AddListener(OnSlider2Changed);
        slider3.GetSlider().onValueChanged.AddListener(OnSlider3Changed);

    }
    /// <summary>
    /// Sets up the electrical-power page: fourteen formula cases for work, power, current and
    /// resistance over up to three sliders. Unlike the circuit page, value3 is reset to 0 whenever
    /// slider3 is disabled, and the WorkDonePower and Power cases send nothing to the controller.
    /// </summary>
    private void ConfigSection5()
    {

        sec5ElectricPowerController = contentSections[currentSectionIndex].GetComponent<Sec5ElectricPowerController>();

        List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(2);
        List<UISliders> UISliders = GetCurrentSectionUISliders(3);

        UITMPTextGUIs calculation = UITMPTextGUIs[0];
        UITMPTextGUIs result = UITMPTextGUIs[1];
        UISliders slider1 = UISliders[0];
        UISliders slider2 = UISliders[1];
        UISliders slider3 = UISliders[2];


        string workDoneText = "K…ZKvR";
        string powerText = "Zwor ÿgZv";
        string voltageText = "‡fv‡ëR";
        string currentText = "Zwor cÖevn";
        string resistanceText = "‡iva";
        string chargeText = "PvR";
        string timeText = "mgq";


        // Labels for the two resistors in the series and parallel cases; both use the resistance
        // unit.
        string resistance1Text = "‡iva 1";
        string resistance2Text = "‡iva 2";

        string workDoneUnit = "J";
        string powerUnit = "W";
        string voltageUnit = "V";
        string currentUnit = "A";
        string resistanceUnit = "Ω";
        string chargeUnit = "C";
        string timeUnit = "s";


        string[] sliderControlName = new string[3];
        string[] unitOfSlider = new string[3];
        float value1 = 0f;
        float value2 = 0f;
        float value3 = 0f;

        ElectricPowerControllerType currentFormula = ElectricPowerControllerType.WorkDone;

        FormulaChangedHandler = (enumID) =>
        {

            currentFormula = (ElectricPowerControllerType)enumID;
            // As on the circuit page, every slider is re-enabled and the two-input cases disable
            // slider3 again.
            slider1.SetSliderInteractivity(true);
            slider2.SetSliderInteractivity(true);
            slider3.SetSliderInteractivity(true);
            switch (currentFormula)
            {
                // WorkDone: voltage 0.1–240 V and charge 0.1–2000 C, so W reaches at most 480,000
                // J.
                case ElectricPowerControllerType.WorkDone:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = chargeText;
                    unitOfSlider[1] = chargeUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 2000f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;

                // WorkeDoneCurrent uses all three sliders: voltage, current 0.1–20 A and time
                // 0.1–300 s.
                case ElectricPowerControllerType.WorkeDoneCurrent:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = currentText;
                    unitOfSlider[1] = currentUnit;
                    sliderControlName[2] = timeText;
                    unitOfSlider[2] = timeUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 300f);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // WorkDoneResistance: current, resistance 0.1–100 Ω and time.
                case ElectricPowerControllerType.WorkDoneResistance:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = timeText;
                    unitOfSlider[2] = timeUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 300f);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // WorkeDoneVoltage puts time on slider2 and resistance on slider3, matching the
                // V²t/R order of its calculation.
                case ElectricPowerControllerType.WorkeDoneVoltage:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = timeText;
                    unitOfSlider[1] = timeUnit;
                    sliderControlName[2] = resistanceText;
                    unitOfSlider[2] = resistanceUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 300f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 100f);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // WorkDonePower: power 0.1–5000 W and time.
                case ElectricPowerControllerType.WorkDonePower:
                    sliderControlName[0] = powerText;
                    unitOfSlider[0] = powerUnit;
                    sliderControlName[1] = timeText;
                    unitOfSlider[1] = timeUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 5000f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 300f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // Power: work 0.1–10000 J divided by time 0.1–300 s.
                case ElectricPowerControllerType.Power:
                    sliderControlName[0] = workDoneText;
                    unitOfSlider[0] = workDoneUnit;
                    sliderControlName[1] = timeText;
                    unitOfSlider[1] = timeUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 10000f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 300f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // PowerCharge: voltage, charge and time, with time as the divisor.
                case ElectricPowerControllerType.PowerCharge:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = chargeText;
                    unitOfSlider[1] = chargeUnit;
                    sliderControlName[2] = timeText;
                    unitOfSlider[2] = timeUnit;
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 2000f);
                    slider3.SetSliderMinMaxValueNumType(0.1f, 300f);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // PowerCurrent puts current on slider1 and voltage on slider2.
                case ElectricPowerControllerType.PowerCurrent:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = voltageText;
                    unitOfSlider[1] = voltageUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                case ElectricPowerControllerType.PowerResistance:
                    sliderControlName[0] = currentText;
                    unitOfSlider[0] = currentUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 20f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                case ElectricPowerControllerType.PowerVoltage:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = resistanceText;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                case ElectricPowerControllerType.Current:
                    sliderControlName[0] = powerText;
                    unitOfSlider[0] = powerUnit;
                    sliderControlName[1] = voltageText;
                    unitOfSlider[1] = voltageUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 5000f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // Resistance: voltage squared over power, with power on slider2 in the range
                // 0.1–5000 W.
                case ElectricPowerControllerType.Resistance:
                    sliderControlName[0] = voltageText;
                    unitOfSlider[0] = voltageUnit;
                    sliderControlName[1] = powerText;
                    unitOfSlider[1] = powerUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 240f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 5000f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(0);
                    break;
                // The series and parallel pairs switch the controller to layouts 1 and 2; every
                // other case uses layout 0.
                case ElectricPowerControllerType.ResistanceSeries:
                    sliderControlName[0] = resistance1Text;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = resistance2Text;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(1);
                    break;
                case ElectricPowerControllerType.ResistanceParallel:
                    sliderControlName[0] = resistance1Text;
                    unitOfSlider[0] = resistanceUnit;
                    sliderControlName[1] = resistance2Text;
                    unitOfSlider[1] = resistanceUnit;
                    sliderControlName[2] = "";
                    unitOfSlider[2] = "";
                    slider1.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider2.SetSliderMinMaxValueNumType(0.1f, 100f);
                    slider3.SetSliderInteractivity(false);
                    sec5ElectricPowerController.SetCurrentCicuitType(2);
                    break;
            }

            // --- Slider setup ---
            SetSlidersText();
            GetValue_SetSliderTexts();
            CalculateAndSetValue();
        };

        void SetSlidersText()
        {
            // --- UI Text ---
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            // Same interactable-based labelling as the circuit page; a disabled slider3 shows
            // empty text.
            if (slider3.GetSlider().interactable)
                slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            else
                slider3.SetSliderTexts("", "");


        }
        void GetValue_SetSliderTexts()
        {
            // --- Initial values ---
            value1 = GetSliderValue(slider1);
            value2 = GetSliderValue(slider2);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            // A disabled slider3 resets value3 to 0 rather than keeping it, so two-input cases
            // never carry an old third value.
            if (slider3.GetSlider().interactable)
            {
                value3 = GetSliderValue(slider3);
                slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            }
            else
                value3 = 0f;
        }

        // --- Slider value changed ---
        void OnSlider1Changed(float _)
        {
            value1 = GetSliderValue(slider1);
            slider1.SetSliderTexts(sliderControlName[0], " " + unitOfSlider[0]);
            CalculateAndSetValue();
        }

        void OnSlider2Changed(float _)
        {
            value2 = GetSliderValue(slider2);
            slider2.SetSliderTexts(sliderControlName[1], " " + unitOfSlider[1]);
            CalculateAndSetValue();
        }

        void OnSlider3Changed(float _)
        {
            value3 = GetSliderValue(slider3);
            slider3.SetSliderTexts(sliderControlName[2], " " + unitOfSlider[2]);
            CalculateAndSetValue();
        }

        // Each case reads only the values its formula needs and sends some of them to the
        // controller by named argument.
        void CalculateAndSetValue()
        {
            float output = 0f;
            string calculationText = "";
            string resultText = "";

            switch (currentFormula)
            {
                case ElectricPowerControllerType.WorkDone:

                    // Voltage(V) * Charge(Q) = Work Done(W)

                    float xx = value1;
                    // Example: V = 12, Q = 10 gives W = 120 J; only the voltage reaches the
                    // controller.
                    float yy = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: xx);

                    output = xx * yy;
                    // --- Latex Display ---
                    calculationText = $"W= {Format(xx)} \\times {Format(yy)}\\,J";

                    resultText = $"W = {Format(output)}\\,J";

                    break;
                case ElectricPowerControllerType.WorkeDoneCurrent:
                    // Work Done(W) = Voltage(V)×Current(I)×Time(t)
                    float aaa1 = value1;
                    // Example: V = 12, I = 2, t = 10 gives W = 240 J; time is not sent to the
                    // controller.
                    float aaa2 = value2;
                    float aaa3 = value3;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: aaa1, currentValue: aaa2);

                    output = aaa1 * aaa2 * aaa3;
                    // --- Latex Display ---
                    calculationText = $"W= {Format(aaa1)} \\times {Format(aaa2)} \\times {Format(aaa3)}\\,J";

                    resultText = $"W = {Format(output)}\\,J";

                    break;
                case ElectricPowerControllerType.WorkDoneResistance:

                    // Work Done(W) = I^2R×t 
                    float ccc1 = value1;
                    // Example: I = 2, R = 5, t = 10 gives 4 × 5 × 10 = 200 J.
                    float ccc2 = value2;
                    float ccc3 = value3;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(resistorValue: ccc2, currentValue: ccc1);

                    output = ccc1 * ccc1 * ccc2 * ccc3;
                    // --- Latex Display ---
                    calculationText = $"W= {Format(ccc1)}^{{2}} \\times {Format(ccc2)} \\times {Format(ccc3)}\\,J";

                    resultText = $"W = {Format(output)}\\,J";
                    break;
                case ElectricPowerControllerType.WorkeDoneVoltage:

                    // Work Done(W) = V^2/Rt
                    float ddd1 = value1;
                    // Example: V = 12, t = 10, R = 6 gives 144 × 10 / 6 = 240 J; the product is
                    // formed before the division.
                    float ddd2 = value2;
                    float ddd3 = value3;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(resistorValue: ddd3, voltageValue: ddd1);
                    output = ddd1 * ddd1 * ddd2 / ddd3;
                    // --- Latex Display ---
                    calculationText = $"W= \\frac{{{Format(ddd1)}^{{2}} \\times {Format(ddd2)}}}{{{Format(ddd3)}}}\\,J";

                    resultText = $"W = {Format(output)}\\,J";
                    break;
                case ElectricPowerControllerType.WorkDonePower:

                    // Work Done(W) = Power(p)×Time(t)
                    float eee1 = value1;
                    // Example: P = 100 W, t = 60 s gives 6000 J; neither this case nor Power
                    // updates the controller.
                    float eee2 = value2;
                    output = eee1 * eee2;
                    // --- Latex Display ---
                    calculationText = $"W= {Format(eee1)} \\times {Format(eee2)}\\,J";

                    resultText = $"W = {Format(output)}\\,J";
                    break;
                case ElectricPowerControllerType.Power:

                    // Power(W)=Work Done(W)/Time(t)
                    float fff1 = value1;
                    // Example: W = 600 J, t = 60 s gives P = 10 W.
                    float fff2 = value2;
                    output = fff1 / fff2;
                    // --- Latex Display ---
                    calculationText = $"P= \\frac{{{Format(fff1)}}}{{{Format(fff2)}}}\\,W";

                    resultText = $"P = {Format(output)}\\,W";
                    break;
                case ElectricPowerControllerType.PowerCharge:
                    // Power(p)= Voltage(V)×Charge(Q)/Time(t)
                    float ggg1 = value1;
                    // Example: V = 12, Q = 10, t = 4 gives 120 / 4 = 30 W.
                    float ggg2 = value2;
                    float ggg3 = value3;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: ggg1);

                    output = ggg1 * ggg2 / ggg3;
                    // --- Latex Display ---
                    calculationText = $"P= \\frac{{{Format(ggg1)} \\times {Format(ggg2)}}}{{{Format(ggg3)}}}\\,W";

                    resultText = $"P = {Format(output)}\\,W";
                    break;
                case ElectricPowerControllerType.PowerCurrent:

                    // Power(P) = Voltage(V)×Current(I)
                    float hhh1 = value1;
                    // Example: I = 2, V = 12 gives P = 24 W.
                    float hhh2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(currentValue: hhh1, voltageValue: hhh2);

                    output = hhh1 * hhh2;
                    // --- Latex Display ---
                    calculationText = $"P= {Format(hhh1)} \\times {Format(hhh2)}\\,W";

                    resultText = $"P = {Format(output)}\\,W";
                    break;
                case ElectricPowerControllerType.PowerResistance:

                    // Power(p) = Current^2×Resistor
                    float iii1 = value1;
                    // Example: I = 2, R = 5 gives 4 × 5 = 20 W.
                    float iii2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(resistorValue: iii2, currentValue: iii1);
                    output = iii1 * iii1 * iii2;
                    // --- Latex Display ---
                    calculationText = $"P= {Format(iii1)}^{{2}} \\times {Format(iii2)}\\,W";

                    resultText = $"P = {Format(output)}\\,W";
                    break;
                case ElectricPowerControllerType.PowerVoltage:

                    // Power(p) = voltage^2/Resistor
                    float jjj1 = value1;
                    // Example: V = 12, R = 6 gives 144 / 6 = 24 W.
                    float jjj2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: jjj1, resistorValue: jjj2);
                    output = jjj1 * jjj1 / jjj2;
                    // --- Latex Display ---
                    calculationText = $"P= \\frac{{{Format(jjj1)}^{{2}}}}{{{Format(jjj2)}}}\\,W";

                    resultText = $"P = {Format(output)}\\,W";
                    break;
                case ElectricPowerControllerType.Current:

                    // Current(I) = Power(P)/Voltage(v)
                    float kkk1 = value1;
                    // Example: P = 60 W, V = 12 V gives I = 5 A; the power value is not sent to
                    // the controller.
                    float kkk2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: kkk2);

                    output = kkk1 / kkk2;
                    // --- Latex Display ---
                    calculationText = $"I= \\frac{{{Format(kkk1)}}}{{{Format(kkk2)}}}\\,A";

                    resultText = $"I = {Format(output)}\\,A";
                    break;
                case ElectricPowerControllerType.Resistance:

                    // Resistor(R) = Voltage(v)^2/Power(P)
                    float lll1 = value1;
                    // Example: V = 12, P = 24 gives R = 144 / 24 = 6 Ω.
                    float lll2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(voltageValue: lll1);

                    output = lll1 * lll1 / lll2;

                    // --- Latex Display ---
                    calculationText = $"R= \\frac{{{Format(lll1)}^{{2}}}}{{{Format(lll2)}}}\\,\\Omega";

                    resultText = $"R = {Format(output)}\\,\\Omega";
                    break;

                case ElectricPowerControllerType.ResistanceSeries:

                    // Rs = R1+R2
                    float mmm1 = value1;
                    // Example: 4 Ω and 6 Ω give R_S = 10 Ω; the controller receives them in its
                    // first two positional slots.
                    float mmm2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(mmm1, mmm2, null, null, null, null, null);

                    output = mmm1 + mmm2;

                    // --- Latex Display ---
                    calculationText = $"R_{{S}}= {Format(mmm1)}+{Format(mmm2)}\\,\\Omega";

                    resultText = $"R_{{S}} = {Format(output)}\\,\\Omega";
                    break;
                case ElectricPowerControllerType.ResistanceParallel:

                    // Rp = R1R2/(R1+R2)
                    float nnn1 = value1;
                    // Example: 4 Ω and 6 Ω give 24 / 10 = 2.4 Ω, passed in positional slots 3 and
                    // 4.
                    float nnn2 = value2;
                    sec5ElectricPowerController.SetResistorVoltageCurrentValue(null, null, nnn1, nnn2, null, null, null);
                    output = nnn1 * nnn2 / (nnn1 + nnn2);
                    // --- Latex Display ---
                    calculationText = $"R_{{P}}= \\frac{{{Format(nnn1)} \\times {Format(nnn2)}}}{{{Format(nnn1)}+{Format(nnn2)}}}\\,\\Omega";

                    resultText = $"R_{{P}} = {Format(output)}\\,\\Omega";
                    break;

            }
            // --- Latex Display ---
            calculation.SetTexts(calculationText);
            result.SetTexts(resultText);
        }
        string Format(float v) => v.ToString("F2");

        Formula.OnFormulaChanged += FormulaChangedHandler;
        // Formula id 0 is shown first, then the old slider listeners are replaced by this
        // section's.
        FormulaChangedHandler(0);

        // --- Listeners ---
        slider1.GetSlider().onValueChanged.RemoveAllListeners();
        slider2.GetSlider().onValueChanged.RemoveAllListeners();
        slider3.GetSlider().onValueChanged.RemoveAllListeners();
        slider1.GetSlider().onValueChanged.AddListener(OnSlider1Changed);
        slider2.GetSlider().onValueChanged.AddListener(OnSlider2Changed);
        slider3.GetSlider().onValueChanged.AddListener(OnSlider3Changed);

    }
    /// <summary>
    /// Sets up the combination-of-resistors page, which uses no sliders and no formula handler. It
    /// keeps four lists of resistor values that live as long as the button closures built here.
    /// Four sub-buttons switch between a definition view and series, parallel and combined
    /// sub-pages. Each click adds or removes one value, mirrors the change on the 3D controller
    /// through AddDiscardCapacitors, and rebuilds the formula, calculation and result texts from
    /// the whole list.
    /// </summary>
    private void ConfigSection6()
    {
        sec10CombinationofResistorsController = contentSections[currentSectionIndex].GetComponent<Sec10CombinationofResistorsController>();

        // These lists belong to this method call, so values survive switching between sub-pages
        // and start empty each time the section is configured.
        List<decimal> seriesResistorValues = new List<decimal>();
        List<decimal> parallelResistorValues = new List<decimal>();

        // Resistor values entered for the series part of the combined circuit
        List<decimal> combinedSeriesResistorValues = new List<decimal>();

        // Resistor values entered for the parallel part of the combined circuit
        List<decimal> combinedParallelResistorValues = new List<decimal>();

        // Definition view: hides the sub-panels and blanks the formula, calculation and result
        // fields.
        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec10CombinationofResistorsController.definition);
            // Four text fields are requested, but only indices 0 to 2 are written here.
            List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(4);
            UITMPTextGUIs formula = UITMPTextGUIs[0];
            UITMPTextGUIs calculation = UITMPTextGUIs[1];
            UITMPTextGUIs result = UITMPTextGUIs[2];
            formula.SetTexts("");
            calculation.SetTexts("");
            result.SetTexts("");
        });

        // The series view shows subPanels[0] and the parallel and combined views show subPanels[1]
        // and [2], so subPanels needs at least three entries.
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            subPanels[0].gameObject.SetActive(true);
            SetDefinition(sec10CombinationofResistorsController.defSeriesResistor);
            // This sub-page runs SetupForSeriesResistor, which builds the plain-sum display R_s
            // = R1 + R2 + ….
            SetupForSeriesResistor();
        });

        subButtons[2].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec10CombinationofResistorsController.defParallelResistor);
            subPanels[1].gameObject.SetActive(true);
            // This sub-page runs SetupForParallelResistor, which builds the reciprocal display 1/R_p
            // = 1/R1 + ….
            SetupForParallelResistor();
        });
        // Combined view: series and parallel values are entered through one input field and kept
        // in separate lists.
        subButtons[3].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec10CombinationofResistorsController.defEquivalantResistance);
            subPanels[2].gameObject.SetActive(true);
            SetupForCombinedResistor();
        });
        // Fetches one input field, two buttons and three text fields from the base class, attaches
        // AddResistor and RemoveResistor, and draws the stored list at once, so reopening the
        // sub-page shows the values entered before.
        void SetupForParallelResistor()
        {
            List<UIInputFields> UIInputFields = GetCurrentSectionUIInputFields(1);
            List<UIButtons> UIButtons = GetCurrentSectionUIButtons(2);
            List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(3);

            UIInputFields resistanceInput = UIInputFields[0];

            UIButtons addButton = UIButtons[0];
            UIButtons removeButton = UIButtons[1];

            UITMPTextGUIs formula = UITMPTextGUIs[0];
            UITMPTextGUIs calculations = UITMPTextGUIs[1];
            UITMPTextGUIs result = UITMPTextGUIs[2];

            // Seeded from the list length; each add or remove overwrites it with the count the
            // controller returns.
            float numberOfResistors = parallelResistorValues.Count;
            resistanceInput.SetTitle("Add Resistor");
            addButton.SetButtonText("Add");
            removeButton.SetButtonText("Remove");
            addButton.GetButton().onClick.AddListener(AddResistor);
            removeButton.GetButton().onClick.AddListener(RemoveResistor);
            RefreshDisplay(parallelResistorValues.ToArray());
            void AddResistor()
            {
                string input = resistanceInput.GetInputField().text;
                // An empty field adds a 0 Ω entry. Convert.ToDecimal parses with the current
                // culture and throws on text it cannot parse, before the model is changed.
                decimal val = string.IsNullOrEmpty(input) ? 0 : System.Convert.ToDecimal(input);
                // The controller is asked to add one resistor before the value is stored, and its
                // returned count is then compared with the new list length.
                numberOfResistors = sec10CombinationofResistorsController.ParallelConnectionsOfResistors.AddDiscardCapacitors(1);
                parallelResistorValues.Add(val);

                // On a mismatch the value is removed again and the display is left unchanged; for
                // example, a return of 3 against a list that just grew to 4 drops the new value.
                if (parallelResistorValues.Count != numberOfResistors)
                {
                    parallelResistorValues.RemoveAt(parallelResistorValues.Count - 1);
                    return;
                }
                RefreshDisplay(parallelResistorValues.ToArray());
            }
            void RemoveResistor()
            {
                // The controller is told to remove one even when the list is already empty; the
                // list itself shrinks only when it has entries.
                numberOfResistors = sec10CombinationofResistorsController.ParallelConnectionsOfResistors.AddDiscardCapacitors(-1);
                if (parallelResistorValues.Count > 0)
                    parallelResistorValues.RemoveAt(parallelResistorValues.Count - 1);
                RefreshDisplay(parallelResistorValues.ToArray());
            }
            void RefreshDisplay(decimal[] values)
            {
                // An empty list shows zero for both 1/R_p and R_p without any calculation.
                if (values.Length == 0)
                {
                    formula.SetTexts("\\frac{1}{R_{p}} = 0");
                    calculations.SetTexts("");
                    result.SetTexts("R_{p} = 0\\,\\Omega");
                    return;
                }

                string formulaStr = "\\frac{1}{R_{p}} = ";
                string calcStr = "\\frac{1}{R_{p}} = ";
                // decimal arithmetic keeps reciprocals such as 1/3 to about 28 digits; FormatValue
                // rounds the shown text to three places.
                decimal reciprocalSum = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    if (i > 0)
                    {
                        formulaStr += " + ";
                        calcStr += " + ";
                    }

                    formulaStr += $"\\frac{{1}}{{R_{{{i + 1}}}}}";
                    decimal val = values[i];
                    // Values at or below zero appear as 1/0 in the calculation line; a zero is
                    // then skipped in the sum, where dividing by it would throw, while a negative
                    // value still adds its negative reciprocal.
                    calcStr += val > 0 ? $"\\frac{{1}}{{{FormatValue(val)}}}" : "\\frac{1}{0}";

                    if (val != 0)
                        reciprocalSum += 1 / val;
                }
                // Example: 2 Ω and 4 Ω give 0.5 + 0.25 = 0.75 and R_p = 1.333 Ω; a reciprocal sum
                // of zero or less, as with only zero entries, shows R_p = 0.
                decimal equivalent = reciprocalSum > 0 ? 1 / reciprocalSum : 0;
                formula.SetTexts(formulaStr);
                // The calculation field gets three parts separated by blank lines: the substituted
                // reciprocals, the reciprocal sum and R_p.
                calculations.SetTexts(calcStr + $"\r\n\r\n                \\frac{{1}}{{R_{{p}}}} = {FormatValue(reciprocalSum)}\r\n\r\n                R_{{p}} = {FormatValue(equivalent)}\\,\\Omega");
                result.SetTexts($"R_{{p}} = {FormatValue(equivalent)}\\,\\Omega");
            }
        }
        // Same structure as the parallel sub-page, but values are summed directly and the
        // controller's series connection is updated.
        void SetupForSeriesResistor()
        {
            List<UIButtons> UIButtons = GetCurrentSectionUIButtons(2);
            List<UIInputFields> UIInputFields = GetCurrentSectionUIInputFields(1);
            List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(3);

            UIButtons addButton = UIButtons[0];
            UIButtons removeButton = UIButtons[1];

            UIInputFields resistanceInput = UIInputFields[0];

            UITMPTextGUIs formula = UITMPTextGUIs[0];
            UITMPTextGUIs calculations = UITMPTextGUIs[1];
            UITMPTextGUIs result = UITMPTextGUIs[2];

            float numberOfResistors = seriesResistorValues.Count;
            resistanceInput.SetTitle("Add Resistance");
            addButton.SetButtonText("Add");
            removeButton.SetButtonText("Remove");
            addButton.GetButton().onClick.AddListener(AddResistor);
            removeButton.GetButton().onClick.AddListener(RemoveResistor);
            RefreshDisplay(seriesResistorValues.ToArray());
            void AddResistor()
            {
                string input = resistanceInput.GetInputField().text;
                // Parsing works as in the parallel AddResistor: empty text becomes 0 and
                // unparsable text throws before the controller is called.
                decimal val = string.IsNullOrEmpty(input) ? 0 : System.Convert.ToDecimal(input);
                numberOfResistors = sec10CombinationofResistorsController.SeriesConnectionsOfResistors.AddDiscardCapacitors(1);
                seriesResistorValues.Add(val);

                // Same count check as the parallel sub-page: the new value stays only when the
                // list length equals the controller's returned count.
                if (seriesResistorValues.Count != numberOfResistors)
                {
                    seriesResistorValues.RemoveAt(seriesResistorValues.Count - 1);
                    return;
                }
                RefreshDisplay(seriesResistorValues.ToArray());
            }
            void RemoveResistor()
            {
                numberOfResistors = sec10CombinationofResistorsController.SeriesConnectionsOfResistors.AddDiscardCapacitors(-1);
                if (seriesResistorValues.Count > 0)
                    seriesResistorValues.RemoveAt(seriesResistorValues.Count - 1);
                RefreshDisplay(seriesResistorValues.ToArray());
            }
            void RefreshDisplay(decimal[] values)
            {
                if (values.Length == 0)
                {
                    formula.SetTexts("R_{s} = 0");
                    calculations.SetTexts("");
                    result.SetTexts("R_{s} = 0\\,\\Omega");
                    return;
                }

                string formulaStr = "R_{s} = ";
                string calcStr = "R_{s} = ";
                decimal totalSum = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    if (i > 0)
                    {
                        formulaStr += " + ";
                        calcStr += " + ";
                    }

                    formulaStr += $"R_{{{i + 1}}}";
                    decimal val = values[i];
                    // Non-positive values appear as 0 in the calculation line; skipping zeros
                    // leaves the sum unchanged, while negatives are still added. Example: 10, 20
                    // and 5 give R_s = 35.000 Ω.
                    calcStr += val > 0 ? $"{FormatValue(val)}" : "0";

                    if (val != 0)
                        totalSum += val;
                }
                formula.SetTexts(formulaStr);
                calculations.SetTexts(calcStr + $"\r\n\r\n            R_{{s}} = {FormatValue(totalSum)}\\,\\Omega");
                result.SetTexts($@"R_{{s}} = {FormatValue(totalSum)}\,\Omega");
            }
        }
        // Combines up to three series and three parallel resistors: R_eq is the series sum plus
        // the parallel equivalent. Adds are capped in code here, and the controller's returned
        // counts are not compared with the lists as on the other sub-pages.
        void SetupForCombinedResistor()
        {
            List<UIButtons> UIButtons = GetCurrentSectionUIButtons(4);
            List<UIInputFields> UIInputFields = GetCurrentSectionUIInputFields(1);
            List<UITMPTextGUIs> UITMPTextGUIs = GetCurrentSectionInfoUITextFields(3);

            UIButtons addButtonSeries = UIButtons[0];
            UIButtons addButtonParallel = UIButtons[1];
            UIButtons removeButtonSeries = UIButtons[2];
            UIButtons removeButtonParallel = UIButtons[3];

            UIInputFields resistanceInput = UIInputFields[0];


            UITMPTextGUIs formula = UITMPTextGUIs[0];
            UITMPTextGUIs calculation = UITMPTextGUIs[1];
            UITMPTextGUIs result = UITMPTextGUIs[2];

            resistanceInput.SetTitle("Add Resistance");
            addButtonSeries.SetButtonText("Add Series");
            addButtonParallel.SetButtonText("Add Parallel");
            removeButtonSeries.SetButtonText("Remove Series");
            removeButtonParallel.SetButtonText("Remove Parallel");

            float numberOfResistorsSeries = combinedSeriesResistorValues.Count;
            float numberOfResistorsParallel = combinedParallelResistorValues.Count;
            decimal currentEquivalent = 0;

            addButtonSeries.GetButton().onClick.AddListener(AddSeries);
            removeButtonSeries.GetButton().onClick.AddListener(RemoveSeries);
            addButtonParallel.GetButton().onClick.AddListener(AddParallel);
            removeButtonParallel.GetButton().onClick.AddListener(RemoveParallel);

            // Draws the lists as they stand, so values entered on an earlier visit reappear.
            RefreshDisplay();

            void AddSeries()
            {
                // At most three series values; a fourth click returns before reading the input or
                // calling the controller.
                if (combinedSeriesResistorValues.Count >= 3)
                    return;

                string input = resistanceInput.GetInputField().text;
                decimal value = string.IsNullOrEmpty(input) ? 0 : System.Convert.ToDecimal(input);

                // The true flag addresses the series part of the combined controller; the parallel
                // add and remove pass false.
                numberOfResistorsSeries = sec10CombinationofResistorsController.ParallelSeriesCombinationResistorController.AddDiscardCapacitors(1, true);
                combinedSeriesResistorValues.Add(value);

                RefreshDisplay();
            }
            void RemoveSeries()
            {
                // Returns when the list is empty, so the controller is not asked to remove from an
                // empty series part.
                if (combinedSeriesResistorValues.Count <= 0)
                    return;

                numberOfResistorsSeries = sec10CombinationofResistorsController.ParallelSeriesCombinationResistorController.AddDiscardCapacitors(-1, true);

                combinedSeriesResistorValues.RemoveAt(combinedSeriesResistorValues.Count - 1);
                RefreshDisplay();
            }
            void AddParallel()
            {
                if (combinedParallelResistorValues.Count >= 3)
                    return;

                string input = resistanceInput.GetInputField().text;
                decimal value = string.IsNullOrEmpty(input) ? 0 : System.Convert.ToDecimal(input);

                numberOfResistorsParallel = sec10CombinationofResistorsController.ParallelSeriesCombinationResistorController.AddDiscardCapacitors(1, false);
                combinedParallelResistorValues.Add(value);

                RefreshDisplay();
            }
            void RemoveParallel()
            {
                if (combinedParallelResistorValues.Count <= 0)
                    return;

                numberOfResistorsParallel = sec10CombinationofResistorsController.ParallelSeriesCombinationResistorController.AddDiscardCapacitors(-1, false);
                combinedParallelResistorValues.RemoveAt(combinedParallelResistorValues.Count - 1);
                RefreshDisplay();
            }

            // Recomputes the equivalent from both lists and builds the texts in order: the series
            // line, the parallel lines, then the final R_eq relation, separated by blank lines.
            void RefreshDisplay()
            {
                // If all lists are empty → show zero equivalent resistance
                if (combinedSeriesResistorValues.Count == 0 && combinedParallelResistorValues.Count == 0)
                {
                    formula.SetTexts($@"R_{{eq}} = 0");
                    calculation.SetTexts("");
                    result.SetTexts($@"R_{{eq}} = 0\,\Omega");
                    currentEquivalent = 0;
                    return;
                }

                // === Calculate equivalent resistance ===
                decimal seriesSum = 0;
                decimal parallelSum = 0;
                decimal parallelEquivalent = 0;

                // Sum of all series resistors
                for (int i = 0; i < combinedSeriesResistorValues.Count; i++)
                {
                    // Skipping zeros does not change this sum; in the parallel loop below the same
                    // check avoids 1/0, which throws for decimal.
                    if (combinedSeriesResistorValues[i] != 0)
                        seriesSum += combinedSeriesResistorValues[i];
                }

                // Sum of the reciprocals of all parallel resistors
                for (int i = 0; i < combinedParallelResistorValues.Count; i++)
                {
                    if (combinedParallelResistorValues[i] != 0)
                        parallelSum += 1/combinedParallelResistorValues[i];

                }
                // A reciprocal sum of zero or less leaves the parallel equivalent at 0, so
                // all-zero parallel entries add nothing to R_eq.
                if(parallelSum>0)
                    parallelEquivalent = 1/parallelSum;

                // Total resistance = Series + Parallel
                decimal totalResistance = seriesSum + parallelEquivalent;
                currentEquivalent = totalResistance;

                // === Build formula text ===
                string formulaStr = "";
                string calcStr = "";

                // ----- Series formula -----
                if (combinedSeriesResistorValues.Count > 0)
                {
                    string seriesFormula = "";
                    string seriesCalc = "";

                    for (int i = 0; i < combinedSeriesResistorValues.Count; i++)
                    {
                        if (i > 0)
                        {
                            seriesFormula += " + ";
                            seriesCalc += " + ";
                        }

                        seriesFormula += $"R_{{{i + 1}}}";
                        // Series values are printed as entered, zeros and signs included, whereas
                        // the series sub-page prints non-positive values as 0.
                        seriesCalc += $"{FormatValue(combinedSeriesResistorValues[i])}";
                    }

                    formulaStr += $"R_{{s}} = {seriesFormula}";
                    calcStr += $"R_{{s}} = {seriesCalc} = {FormatValue(seriesSum)}\\,\\Omega";
                }

                // ----- Parallel formula -----
                if (combinedParallelResistorValues.Count > 0)
                {
                    string parallelFormula = "";
                    string parallelCalc = "";

                    for (int i = 0; i < combinedParallelResistorValues.Count; i++)
                    {
                        if (i > 0)
                        {
                            parallelFormula += " + ";
                            parallelCalc += " + ";
                        }

                        parallelFormula += $"\\frac{{1}}{{R_{{{i + 1}}}}}";
                        // Values at or below zero are written as 1/0, as on the parallel sub-page.
                        parallelCalc += combinedParallelResistorValues[i] > 0
                            ? $"\\frac{{1}}{{{FormatValue(combinedParallelResistorValues[i])}}}"
                            : "\\frac{1}{0}";
                    }

                    // The parallel block is separated by a blank line only when a series block
                    // precedes it.
                    if (!string.IsNullOrEmpty(formulaStr)) formulaStr += "\n\n";
                    if (!string.IsNullOrEmpty(calcStr)) calcStr += "\n\n";

                    formulaStr += $"\\frac{{1}}{{R_{{p}}}} = {parallelFormula}";
                    calcStr += $"\\frac{{1}}{{R_{{p}}}} = {parallelCalc}";
                    // Example: series 10 and 20 plus parallel 6 and 3 give R_s = 30, 1/R_p = 0.5
                    // and R_p = 2, so R_eq = 32.000 Ω.
                    calcStr += $"\nR_{{p}} = {FormatValue(parallelEquivalent)}\\,\\Omega";
                }

                // ----- Final formula -----
                if (!string.IsNullOrEmpty(formulaStr)) formulaStr += "\n\n";

                // The final relation names only the parts that hold values: R_s + R_p, R_s alone
                // or R_p alone; the all-empty case has already returned.
                if (combinedSeriesResistorValues.Count > 0 && combinedParallelResistorValues.Count > 0)
                    formulaStr += "R_{eq} = R_{s} + R_{p}";
                else if (combinedSeriesResistorValues.Count > 0)
                    formulaStr += "R_{eq} = R_{s}";
                else if (combinedParallelResistorValues.Count > 0)
                    formulaStr += "R_{eq} = R_{p}";

                formula.SetTexts(formulaStr);
                calculation.SetTexts(calcStr);
                result.SetTexts($@"R_{{eq}} = {FormatValue(totalResistance)}\,\Omega");
            }
        }
        // Prints decimals with three places in the current culture; the slider pages use two.
        string FormatValue(decimal v) => v.ToString("F3");
    }
    #endregion
    #region Supporting Functions
    /// <summary>
    /// Called from AssignSections before each configuration, from ConfigSection2, and from every
    /// sub-button on the resistor-combination page.
    /// </summary>
    private void SetPanelsOff()
    {
        foreach (var panel in subPanels)
        {
            // Null entries are skipped, including destroyed panels, which compare equal to null in
            // Unity, so one missing panel does not stop the rest from being hidden.
            if (panel != null)
                panel.gameObject.SetActive(false);
        }
        // Runs even when the panel list is empty, so the right-hand info section is reset on every
        // call.
        ResetUiInfoSectionRight();
    }
    #endregion
}
