/*
 * Wires the on-screen controls of a multi-section magnetism chapter to the scene controller of
 * whichever content section is current. Start only records the section index and clears old
 * sub-button listeners, then subscribes to the sub-section handler's OnSubSectionAdded event. Each
 * time that event delivers fresh sub-button and sub-panel lists, AssignSections clears the old
 * button listeners, hides panels and runs the ConfigSectionN method for the current index. Each
 * ConfigSectionN fetches that section's controller from contentSections, sets labels and ranges on
 * its sliders, buttons, toggles or dropdown, and adds listeners that forward user input to the
 * controller or show a definition text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhysHSCPart2Ch4UIDocManager : PhysSSCHSCChapterManager
{
    [Header("References")]
    [SerializeField] private Utilities.UIManagerSubSectionHandler uiManagerSubSectionHandler;
    /// <summary>
    /// Index into contentSections that every ConfigSectionN reads to find its controller;
    /// AssignSubSectionFunctions writes it just before configuration runs.
    /// </summary>
    private int currentSectionIndex;
    /// <summary>
    /// Set once Start has subscribed, so that OnEnable restores only what OnDisable removed.
    /// </summary>
    private bool hasStarted;

    /// <summary>
    /// Replaced wholesale by the lists the handler passes in. ConfigSectionN methods index them
    /// directly, so ConfigSection17 needs at least six buttons, ConfigSection4 and ConfigSection16
    /// at least four, and ConfigSection3 at least two.
    /// </summary>
    List<Button> subButtons = new List<Button>();
    /// <summary>
    /// Panels hidden by SetPanelsOff before each configuration and by some sub-button clicks;
    /// entries may be null and are skipped there.
    /// </summary>
    List<GameObject> subPanels = new List<GameObject>();

    /// <summary>
    /// One cached controller per content section. Each is fetched again with GetComponent every
    /// time its ConfigSectionN runs, and the click and slider lambdas read the field when they fire
    /// rather than when they are created.
    /// </summary>
    private Sec1OerstedExperimentController sec1OerstedExperimentController;
    private Sec2MagneticFieldController sec2MagneticFieldController;
    private Sec3MagnitudeDirectionEMFController sec3MagnitudeDirectionEMFController;
    private Sec4BiotSavartLawController sec4BiotSavartLawController;
    private Sec5ApplicationofBiotSavartLawController sec5ApplicationofBiotSavartLawController;
    private Sec6AmperesLawController sec6AmperesLawController;
    private Sec7LorentzForceController sec7LorentzForceController;
    private Sec8HallEffectController sec8HallEffectController;
    private Sec9ForceonConductorinEMFController sec9ForceonConductorinEMFController;
    private Sec10TorqueonSmallCurrentLoopinMFController sec10TorqueonSmallCurrentLoopinMFController;
    private Sec11MagneticFieldOrbitalMotionElectronController sec11MagneticFieldOrbitalMotionElectronController;
    private Sec12ElectronSpinandMagneticFieldController sec12ElectronSpinandMagneticFieldController;
    private Sec14MagneticInductionController sec14MagneticInductionController;
    private Sec15ElectromagneticInductionController sec15ElectromagneticInductionController;
    private Sec16ElementsOfEarthsMagneticFieldController sec16ElementsOfEarthsMagneticFieldController;
    private Sec17ClassificationofMagneticMaterialsController sec17ClassificationofMagneticMaterialsController;
    private Sec18MagneticDomainController sec18MagneticDomainController;
    private Sec19HysteresisLoopController sec19HysteresisGraphController;
    private Sec20ElectromagnetController sec20ElectromagnetController;
    private Sec21PermanentMagnetController sec21PermanentMagnetController;


    /// <summary>
    /// Runs the base setup first so CurrentSectionIndex is ready. It then records the index and
    /// subscribes to the handler's event; the actual control wiring waits until that event fires.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Returning here leaves hasStarted false, so OnEnable also never touches the missing
        // handler.
        if (uiManagerSubSectionHandler == null)
        {
            Debug.LogError("[PhysHSCPart2Ch2UIDocManager] UIManagerSubSectionHandler not assigned!");
            return;
        }

        // On the first run subButtons is still the empty list made by the field initializer, so
        // this only records currentSectionIndex.
        AssignSubSectionFunctions(CurrentSectionIndex());
        uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
        hasStarted = true;
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation. The hasStarted check skips that
    /// first call so Start's subscription is the only one. Later re-enables restore the
    /// subscription that OnDisable removed.
    /// </summary>
    private void OnEnable()
    {
        if (hasStarted)
            uiManagerSubSectionHandler.OnSubSectionAdded += UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    /// <summary>
    /// Unsubscribes so a disabled manager does not react to sub-sections being added while it is
    /// inactive.
    /// </summary>
    private void OnDisable()
    {
        if (uiManagerSubSectionHandler != null)
            uiManagerSubSectionHandler.OnSubSectionAdded -= UiManagerSubSectionHandler_OnSubSectionAdded;
    }

    /// <summary>
    /// Takes over the handler's lists as the working sub-buttons and sub-panels, then rebuilds the
    /// whole current section's wiring against them.
    /// </summary>
    private void UiManagerSubSectionHandler_OnSubSectionAdded(List<Button> subButtonList, List<GameObject> subPanelList)
    {
        subButtons = subButtonList;
        subPanels = subPanelList;
        AssignSections(CurrentSectionIndex());
    }


    /// <summary>
    /// Clears the shown definition whenever the base class reports a section change, by passing an
    /// empty string to SetDefinition. It does nothing if the handler was never assigned.
    /// </summary>
    protected override void OnSectionChanged(int sectionIndex)
    {
        if (uiManagerSubSectionHandler == null)
            return;
        SetDefinition("");
    }

    /// <summary>
    /// Reconfigures one section from scratch. Old sub-button listeners are removed first so the
    /// AddListener calls in ConfigSectionN do not stack across repeated events. Panels are then
    /// hidden and the camera perspective is set before the section-specific setup runs.
    /// </summary>
    private void AssignSections(int sectionIndex)
    {
        AssignSubSectionFunctions(CurrentSectionIndex());
        SetCameraPerspective(false);
        // Hides every sub-panel and resets the right-hand info area, so no panel from a previous
        // section stays visible.
        SetPanelsOff();

        // Cases map zero-based indices to one-based ConfigSection numbers, for example index 13
        // runs ConfigSection14. An index with no case, such as 12 or anything above 20, gets only
        // the clearing steps above.
        switch (sectionIndex)
        {
            // Only index 0 calls SetSectionContents before its configuration method.
            case 0:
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
            case 6:
                ConfigSection7();
                break;
            case 7:
                ConfigSection8();
                break;
            case 8:
                ConfigSection9(); 
                break;
            case 9:
                ConfigSection10(); 
                break;
            case 10:
                ConfigSection11(); 
                break;
            case 11:
                ConfigSection12(); 
                break;
            case 13:
                ConfigSection14();
                break;
            case 14:
                ConfigSection15(); 
                break;
            case 15:
                ConfigSection16(); 
                break;
            case 16:
                ConfigSection17(); 
                break;
            case 17:
                ConfigSection18(); 
                break;
            case 18:
                ConfigSection19(); 
                break;
            case 19:
                ConfigSection20(); 
                break; 
            case 20:
                ConfigSection21(); 
                break;
        }
    }


    /// <summary>
    /// Stores the section index, then strips every click listener from the current sub-buttons. The
    /// following ConfigSectionN call then starts from buttons with no handlers.
    /// </summary>
    private void AssignSubSectionFunctions(int sectionIndex)
    {
        currentSectionIndex = sectionIndex;

        // On a null or empty list, only the index is stored.
        if (subButtons == null || subButtons.Count == 0)
            return;

        for (int i = 0; i < subButtons.Count; i++)
        {
            // RemoveAllListeners clears listeners added from code through AddListener, which is
            // how every ConfigSectionN attaches its handlers.
            subButtons[i].onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Sets up one start button whose label follows the integer state returned by StartStopCurrent.
    /// The first sub-button shows the section's definition.
    /// </summary>
    private void ConfigSection1()
    {
        sec1OerstedExperimentController = contentSections[currentSectionIndex].GetComponent<Sec1OerstedExperimentController>();

        List<UIButtons> btns = GetCurrentSectionUIButtons(1);
        UIButtons startCurrentButton = btns[0];

        startCurrentButton.SetButtonText("Switch On");

        // StartStopCurrent returns a state: 0 sets "Switch On", 1 sets "Switch Direction", 2 sets
        // "Switch Off". Any other value leaves the label unchanged.
        startCurrentButton.GetButton().onClick.AddListener(() =>
        {

            switch (sec1OerstedExperimentController.StartStopCurrent())
            {
                case 0:
                    startCurrentButton.SetButtonText("Switch On");
                    break;
                case 1:
                    startCurrentButton.SetButtonText("Switch Direction");
                    break;
                case 2:
                    startCurrentButton.SetButtonText("Switch Off");
                    break;
            }
            
        });

        

        // The controller is read when the click happens, so the text shown is whatever definition
        // holds at that moment.
        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec1OerstedExperimentController.definition);
        });
    }
    /// <summary>
    /// Binds four sliders to the LorentzParticle of this section's controller: charge from -2 to 2,
    /// velocity from 0 to 5, field from 0 to 3 and angle from 0 to 180 degrees. A reset button and
    /// a definition sub-button complete the section.
    /// </summary>
    private void ConfigSection2()
    {
        sec2MagneticFieldController = contentSections[currentSectionIndex].GetComponent<Sec2MagneticFieldController>();
        List<UIButtons> btns = GetCurrentSectionUIButtons(1);
        List<UISliders> sliders = GetCurrentSectionUISliders(4);
        // The sliders may be reused from earlier configurations, so their old value listeners are
        // dropped before new ones are added. Otherwise a single drag would call several
        // controllers.
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string chargeText = "Zwor cÖevn";
        string velocityText = "cixÿv Kiv `~iZ¡";
        string magneticFieldText = "cixÿv Kiv `~iZ¡";
        string angleText = "cixÿv Kiv `~iZ¡";

        UISliders chargeSlider = sliders[0];
        UISliders velocitySlider = sliders[1];
        UISliders magneticFieldSlider = sliders[2];
        UISliders angleSlider = sliders[3];

        // Ranges are set before the label is written, so the label shows the slider's value read
        // after the range is applied, formatted to one decimal place.
        chargeSlider.SetSliderMinMaxValueNumType(-2f, 2, false);
        chargeSlider.SetSliderTexts(chargeText, $"{GetSliderValue(chargeSlider):0.0} C");

        velocitySlider.SetSliderMinMaxValueNumType(0, 5, false);
        velocitySlider.SetSliderTexts(velocityText, $"{GetSliderValue(velocitySlider):0.0} m/s");

        magneticFieldSlider.SetSliderMinMaxValueNumType(0f, 3f, false);
        magneticFieldSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(magneticFieldSlider):0.0} T");

        angleSlider.SetSliderMinMaxValueNumType(0f, 180f, false);
        angleSlider.SetSliderTexts(angleText, $"{GetSliderValue(angleSlider):0.0}°");

        // Every slider handler forwards its own value to SetValues, then rewrites its own label
        // with the new value.
        chargeSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec2MagneticFieldController.LorentzParticle.SetValues(GetSliderValue(chargeSlider));
            chargeSlider.SetSliderTexts(chargeText, $"{GetSliderValue(chargeSlider):0.0} C");
        });

        velocitySlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            // SetValues takes its arguments by position. Each slider puts its value in its own
            // position and passes null in the positions before it: velocity second, field third,
            // angle fourth.
            sec2MagneticFieldController.LorentzParticle.SetValues(null, GetSliderValue(velocitySlider));
            velocitySlider.SetSliderTexts(velocityText, $"{GetSliderValue(velocitySlider):0.0} m/s");
        });

        magneticFieldSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec2MagneticFieldController.LorentzParticle.SetValues(null, null, GetSliderValue(magneticFieldSlider));
            magneticFieldSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(magneticFieldSlider):0.0} T");
        });

        angleSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec2MagneticFieldController.LorentzParticle.SetValues(null, null, null, GetSliderValue(angleSlider));
            angleSlider.SetSliderTexts(angleText, $"{GetSliderValue(angleSlider):0.0}°");
        });

        UIButtons resetButton = btns[0];
        resetButton.SetButtonText("Reset");

        // The reset button calls ResetSimulation on the particle. It does not move the sliders, so
        // their labels keep their current values.
        resetButton.GetButton().onClick.AddListener(() =>
        {
            sec2MagneticFieldController.LorentzParticle.ResetSimulation();

        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec2MagneticFieldController.definition);
        });
    }
    /// <summary>
    /// Two sub-buttons switch the direction rule used by the controller. Each one hides the panels,
    /// shows the matching definition and passes type 0 or 1 to SetDirectionCalculationType.
    /// </summary>
    private void ConfigSection3()
    {
        sec3MagnitudeDirectionEMFController = contentSections[currentSectionIndex].GetComponent<Sec3MagnitudeDirectionEMFController>();

        // The first sub-button selects type 0 together with the Fleming rule definition.
        subButtons[0].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec3MagnitudeDirectionEMFController.flemmingHandRuleDef);
            sec3MagnitudeDirectionEMFController.SetDirectionCalculationType(0);
        });
         

        // The second sub-button selects type 1 together with the Maxwell cork rule definition.
        subButtons[1].onClick.AddListener(() =>
        {
            SetPanelsOff();
            SetDefinition(sec3MagnitudeDirectionEMFController.maxwellCorkHandRuleDef);
            sec3MagnitudeDirectionEMFController.SetDirectionCalculationType(1);
        });
    }
    /// <summary>
    /// Writes the Biot–Savart expression into the info field. Sub-button 0 shows the definition,
    /// and sub-buttons 1 to 3 select curved, straight and round-loop wire respectively.
    /// </summary>
    private void ConfigSection4()
    {
        sec4BiotSavartLawController = contentSections[currentSectionIndex].GetComponent<Sec4BiotSavartLawController>();

        // The expression uses TextMeshPro rich text: the sub tags render μ0 with a subscript.
        UITMPTextGUIs biotSavartExp = GetCurrentSectionInfoUITextFields(1)[0];
        biotSavartExp.SetTexts($"dB = (μ<sub>0</sub>/4π) * (I dL × r̂ ) / r²");

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec4BiotSavartLawController.definition);
        });

        // These handlers only change the wire type on the controller; they do not change the
        // definition text or the panels.
        subButtons[1].onClick.AddListener(() =>
        {
            sec4BiotSavartLawController.SetWireType(BiotSavartLawWireType.CurvedWire);
        });

        subButtons[2].onClick.AddListener(() =>
        {
            sec4BiotSavartLawController.SetWireType(BiotSavartLawWireType.StraightWire);
        });

        subButtons[3].onClick.AddListener(() =>
        {
            sec4BiotSavartLawController.SetWireType(BiotSavartLawWireType.RoundLoopWire);
        });
    }
    /// <summary>
    /// Shows the straight-wire and loop formulas, gives the controller the result text field and
    /// starts in wire type 0. A start button cycles the current state and two sub-buttons switch
    /// the wire type.
    /// </summary>
    private void ConfigSection5()
    {
        sec5ApplicationofBiotSavartLawController = contentSections[currentSectionIndex].GetComponent<Sec5ApplicationofBiotSavartLawController>();
        SetPanelsOff();

        List<UITMPTextGUIs> texts  = GetCurrentSectionInfoUITextFields(2);

        UITMPTextGUIs resultTitle = texts[0];
        UITMPTextGUIs resultTextField = texts[1];

        List<UIButtons> btns = GetCurrentSectionUIButtons(1);

        resultTitle.SetTexts($"B = (μ<sub>0</sub> I) / (2πr) (Straight Wire)\nB = (μ<sub>0</sub> I) / (2r) (Circular Loop)");

        UIButtons startCurrentButton = btns[0];

        // The wire type is reset to 0 on every configuration, so re-entering the section always
        // starts with the straight-wire setup.
        sec5ApplicationofBiotSavartLawController.SetWireType(0);
        // From here on the controller writes its computed results into resultTextField; this
        // manager only writes the title.
        sec5ApplicationofBiotSavartLawController.SetTextField(resultTextField);
        startCurrentButton.SetButtonText("Switch On");

        // Each wire sub-button sets the same choice in two places, the controller's index and the
        // UsageOfBiotSavatLaw enum: 0 goes with Straight and 1 goes with Circular. Both must
        // change together to stay in step.
        subButtons[0].onClick.AddListener(() =>
        {
            sec5ApplicationofBiotSavartLawController.SetWireType(0);
            sec5ApplicationofBiotSavartLawController.UsageOfBiotSavatLaw.SetWireType(WireType.Straight);
        });

        subButtons[1].onClick.AddListener(() =>
        {
            sec5ApplicationofBiotSavartLawController.SetWireType(1);
            sec5ApplicationofBiotSavartLawController.UsageOfBiotSavatLaw.SetWireType(WireType.Circular);
        });

        // Same label mapping as section 1: returned states 0, 1 and 2 give "Switch On", "Switch
        // Direction" and "Switch Off".
        startCurrentButton.GetButton().onClick.AddListener(() =>
        {
            switch (sec5ApplicationofBiotSavartLawController.StartStopCurrent())
            {
                
                case 0:
                    startCurrentButton.SetButtonText("Switch On");
                    break;
                case 1:
                    startCurrentButton.SetButtonText("Switch Direction");
                    break;
                case 2:
                    startCurrentButton.SetButtonText("Switch Off");
                    break;
            }
        });
    }
    /// <summary>
    /// Computes and shows B = μ0·I/(2πr) from a current slider (1–20 A) and a distance slider (1–30
    /// m). Each slider also updates the scene controller.
    /// </summary>
    private void ConfigSection6()
    {
        sec6AmperesLawController = contentSections[currentSectionIndex].GetComponent<Sec6AmperesLawController>();
        SetPanelsOff();

        List<UITMPTextGUIs> texts = GetCurrentSectionInfoUITextFields(2);
        UITMPTextGUIs resultTitle = texts[0];
        UITMPTextGUIs resultTextField = texts[1];

        List<UISliders> sliders = GetCurrentSectionUISliders(2);
        // Old value listeners are removed before new ones are added, as in the other slider
        // sections.
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string currentText = "Zwor cÖevn";
        string radiusText = "cixÿv Kiv `~iZ¡";

        resultTitle.SetTexts($"B = (μ<sub>0</sub> I) / (2πr)");
        // The result line is fixed text until a slider first moves; UpdateValues is not called
        // during setup.
        resultTextField.SetTexts($"Magnetic Field (B) = 0 μT");

        UISliders currentFlowSlider = sliders[0];
        UISliders radiusSlider = sliders[1];

        currentFlowSlider.SetSliderMinMaxValueNumType(1f, 20f, false);
        currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");

        radiusSlider.SetSliderMinMaxValueNumType(1f, 30f, false);
        radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");

        // These locals are captured by both slider lambdas and by UpdateValues. Each lambda
        // assigns its own variable inline, so a recalculation always uses the latest value of both
        // sliders.
        float currentVal = GetSliderValue(currentFlowSlider);
        float radiusVal = GetSliderValue(radiusSlider);

        currentFlowSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            // The assignment inside the argument stores the new current in currentVal and passes
            // the same value to SetCurrentFlow in one step.
            sec6AmperesLawController.SetCurrentFlow(currentVal = GetSliderValue(currentFlowSlider));
            currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");
            UpdateValues();
                                                              
        });

        radiusSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec6AmperesLawController.SetMagneticpointCalculationPoint(radiusVal = GetSliderValue(radiusSlider));
            radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");
            UpdateValues();
        });

        // Local function shared by both slider handlers, so the formula lives in one place.
        void UpdateValues()
        {
            // The constant is μ0 ≈ 4π×10⁻⁷ from the formula shown in resultTitle. For example, I =
            // 10 A and r = 1 m give 1.2566e-6 × 10 / (2π) = 2e-6 T. Multiplied by 1,000,000 this
            // displays "2.000 μT". The radius slider's minimum of 1 keeps the divisor from
            // reaching zero.
            float magneticField = (1.2566370614359172E-06f * currentVal) / (radiusVal * 2f * Mathf.PI);
            resultTextField.SetTexts($"Magnetic Field (B) = {magneticField*1000000f:F3} μT");
        }

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec6AmperesLawController.definition);
        });
    }
    /// <summary>
    /// Same slider and reset layout as section 2, but bound to this section's own LorentzParticle.
    /// Both ranges and both sets of labels must be kept in step if either section changes.
    /// </summary>
    private void ConfigSection7()
    {
        sec7LorentzForceController = contentSections[currentSectionIndex].GetComponent<Sec7LorentzForceController>();
        List<UIButtons> btns = GetCurrentSectionUIButtons(1);
        List<UISliders> sliders = GetCurrentSectionUISliders(4);
        // Clearing the listeners here also means a slider shared with section 2 stops driving that
        // section's particle.
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string chargeText = "Zwor cÖevn";
        string velocityText = "cixÿv Kiv `~iZ¡";
        string magneticFieldText = "cixÿv Kiv `~iZ¡";
        string angleText = "cixÿv Kiv `~iZ¡";

        UISliders chargeSlider = sliders[0];
        UISliders velocitySlider = sliders[1];
        UISliders magneticFieldSlider = sliders[2];
        UISliders angleSlider = sliders[3];

        chargeSlider.SetSliderMinMaxValueNumType(-2f, 2, false);
        chargeSlider.SetSliderTexts(chargeText, $"{GetSliderValue(chargeSlider):0.0} C");

        velocitySlider.SetSliderMinMaxValueNumType(0, 5, false);
        velocitySlider.SetSliderTexts(velocityText, $"{GetSliderValue(velocitySlider):0.0} m/s");

        magneticFieldSlider.SetSliderMinMaxValueNumType(0f, 3f, false);
        magneticFieldSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(magneticFieldSlider):0.0} T");

        angleSlider.SetSliderMinMaxValueNumType(0f, 180f, false);
        angleSlider.SetSliderTexts(angleText, $"{GetSliderValue(angleSlider):0.0}°");

        // As in section 2, each slider puts its value in its own position of SetValues and passes
        // null in the positions before it.
        chargeSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec7LorentzForceController.LorentzParticle.SetValues(GetSliderValue(chargeSlider));
            chargeSlider.SetSliderTexts(chargeText, $"{GetSliderValue(chargeSlider):0.0} C");
        });

        velocitySlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec7LorentzForceController.LorentzParticle.SetValues(null, GetSliderValue(velocitySlider));
            velocitySlider.SetSliderTexts(velocityText, $"{GetSliderValue(velocitySlider):0.0} m/s");
        });

        magneticFieldSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec7LorentzForceController.LorentzParticle.SetValues(null, null, GetSliderValue(magneticFieldSlider));
            magneticFieldSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(magneticFieldSlider):0.0} T");
        });

        angleSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec7LorentzForceController.LorentzParticle.SetValues(null, null, null, GetSliderValue(angleSlider));
            angleSlider.SetSliderTexts(angleText, $"{GetSliderValue(angleSlider):0.0}°");
        });

        UIButtons resetButton = btns[0];
        resetButton.SetButtonText("Reset");

        resetButton.GetButton().onClick.AddListener(() =>
        {
            sec7LorentzForceController.LorentzParticle.ResetSimulation();

        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec7LorentzForceController.definition);
        });
    }
    /// <summary>
    /// One toggle drives SetWobble on the Hall-effect controller; the first sub-button shows the
    /// definition.
    /// </summary>
    private void ConfigSection8()
    {
        sec8HallEffectController = contentSections[currentSectionIndex].GetComponent<Sec8HallEffectController>();
        SetPanelsOff();

        UITogglers toggler = GetCurrentSectionUItogglers(1)[0];
        toggler.SetTogglerText("Magnet");
        // Setting isOn fires any listeners already on the toggle if the value changes. The new
        // listener is added only after this line, so the reset does not call SetWobble.
        toggler.GetToggler().isOn = false;

        // The new listener is added without first clearing the toggle's existing listeners.
        toggler.GetToggler().onValueChanged.AddListener((isOn) =>
        {
            sec8HallEffectController.SetWobble(isOn);
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec8HallEffectController.definition);
        });
    }
    /// <summary>
    /// Start button with the same three-state label mapping as sections 1 and 5, plus a definition
    /// sub-button.
    /// </summary>
    private void ConfigSection9()
    {
        sec9ForceonConductorinEMFController = contentSections[currentSectionIndex].GetComponent<Sec9ForceonConductorinEMFController>();
        SetPanelsOff();


        List<UIButtons> btns = GetCurrentSectionUIButtons(1);
        UIButtons startCurrentButton = btns[0];

        startCurrentButton.SetButtonText("Switch On");

        // Returned states 0, 1 and 2 set "Switch On", "Switch Direction" and "Switch Off"; other
        // values leave the label unchanged.
        startCurrentButton.GetButton().onClick.AddListener(() =>
        {

            switch (sec9ForceonConductorinEMFController.StartStopCurrent())
            {
                case 0:
                    startCurrentButton.SetButtonText("Switch On");
                    break;
                case 1:
                    startCurrentButton.SetButtonText("Switch Direction");
                    break;
                case 2:
                    startCurrentButton.SetButtonText("Switch Off");
                    break;
            }

        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec9ForceonConductorinEMFController.definition);
        });

    }
    /// <summary>
    /// Two sliders, each 0–10, feed SetCurrentFlow and SetMagneticFieldStrength on the torque
    /// controller. Their labels are rewritten on every change.
    /// </summary>
    private void ConfigSection10()
    {
        sec10TorqueonSmallCurrentLoopinMFController = contentSections[currentSectionIndex].GetComponent<Sec10TorqueonSmallCurrentLoopinMFController>();
        SetPanelsOff();

        List<UISliders> sliders = GetCurrentSectionUISliders(2);
        // Listeners are cleared before reuse so only this section's controller receives slider
        // changes.
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string currentText = "Zwor cÖevn";
        string radiusText = "cixÿv Kiv `~iZ¡";

        UISliders currentFlowSlider = sliders[0];
        UISliders magneticFieldSlider = sliders[1];

        currentFlowSlider.SetSliderMinMaxValueNumType(0f, 10f, false);
        currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");

        magneticFieldSlider.SetSliderMinMaxValueNumType(0f, 10f, false);
        magneticFieldSlider.SetSliderTexts(radiusText, $"{GetSliderValue(magneticFieldSlider):0.0} r(m) ");

        // Each change is forwarded straight to the controller; this section computes nothing
        // locally.
        currentFlowSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec10TorqueonSmallCurrentLoopinMFController.SetCurrentFlow(GetSliderValue(currentFlowSlider));
            currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");
        });

        magneticFieldSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec10TorqueonSmallCurrentLoopinMFController.SetMagneticFieldStrength(GetSliderValue(magneticFieldSlider));
            magneticFieldSlider.SetSliderTexts(radiusText, $"{GetSliderValue(magneticFieldSlider):0.0} r(m) ");
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec10TorqueonSmallCurrentLoopinMFController.definition);
        });
    }
    /// <summary>
    /// The first slider (30–200) sets the electron speed and the second (0–10) sets the calculation
    /// point, both on the orbital-motion controller.
    /// </summary>
    private void ConfigSection11()
    {
        sec11MagneticFieldOrbitalMotionElectronController = contentSections[currentSectionIndex].GetComponent<Sec11MagneticFieldOrbitalMotionElectronController>();
        SetPanelsOff();

        List<UISliders> sliders = GetCurrentSectionUISliders(2);
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string currentText = "Zwor cÖevn";
        string radiusText = "cixÿv Kiv `~iZ¡";

        UISliders currentFlowSlider = sliders[0];
        UISliders radiusSlider = sliders[1];

        // The minimum of 30 keeps the speed passed to SetElectronSpeed at 30 or more.
        currentFlowSlider.SetSliderMinMaxValueNumType(30f, 200f, false);
        currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");

        radiusSlider.SetSliderMinMaxValueNumType(0f, 10f, false);
        radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");

        currentFlowSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec11MagneticFieldOrbitalMotionElectronController.SetElectronSpeed(GetSliderValue(currentFlowSlider));
            currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");
        });

        radiusSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec11MagneticFieldOrbitalMotionElectronController.SetMagneticpointCalculationPoint(GetSliderValue(radiusSlider));
            radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec11MagneticFieldOrbitalMotionElectronController.definition);
        });
    }
    /// <summary>
    /// Same two-slider layout and ranges as section 11, but bound to the spin controller. The two
    /// sections share nothing beyond the reused UI.
    /// </summary>
    private void ConfigSection12()
    {
        sec12ElectronSpinandMagneticFieldController = contentSections[currentSectionIndex].GetComponent<Sec12ElectronSpinandMagneticFieldController>();
        SetPanelsOff();

        List<UISliders> sliders = GetCurrentSectionUISliders(2);
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string currentText = "Zwor cÖevn";
        string radiusText = "cixÿv Kiv `~iZ¡";

        UISliders currentFlowSlider = sliders[0];
        UISliders radiusSlider = sliders[1];

        // First slider from 30 to 200 feeds SetElectronSpeed; second from 0 to 10 feeds
        // SetMagneticpointCalculationPoint.
        currentFlowSlider.SetSliderMinMaxValueNumType(30f, 200f, false);
        currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");

        radiusSlider.SetSliderMinMaxValueNumType(0f, 10f, false);
        radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");

        currentFlowSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec12ElectronSpinandMagneticFieldController.SetElectronSpeed(GetSliderValue(currentFlowSlider));
            currentFlowSlider.SetSliderTexts(currentText, $"{GetSliderValue(currentFlowSlider):0.0} I(A)");
        });

        radiusSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            sec12ElectronSpinandMagneticFieldController.SetMagneticpointCalculationPoint(GetSliderValue(radiusSlider));
            radiusSlider.SetSliderTexts(radiusText, $"{GetSliderValue(radiusSlider):0.0} r(m) ");
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec12ElectronSpinandMagneticFieldController.definition);
        });
    }
    /// <summary>
    /// A reset button calls ResetFerroMagnetPositions, and the first sub-button shows the
    /// definition.
    /// </summary>
    private void ConfigSection14()
    {
        sec14MagneticInductionController = contentSections[currentSectionIndex].GetComponent<Sec14MagneticInductionController>();
        SetPanelsOff();

        List<UIButtons> buttons = GetCurrentSectionUIButtons(1);

        UIButtons resetButton = buttons[0];

        resetButton.SetButtonText("Reset");

        // Resetting goes through the controller only; no UI state in this manager changes.
        resetButton.GetButton().onClick.AddListener(() =>
        {
            sec14MagneticInductionController.ResetFerroMagnetPositions();
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec14MagneticInductionController.definition);
        });

    }
    /// <summary>
    /// Only wires the definition sub-button; this section adds no sliders, buttons or toggles here.
    /// </summary>
    private void ConfigSection15()
    {
        sec15ElectromagneticInductionController = contentSections[currentSectionIndex].GetComponent<Sec15ElectromagneticInductionController>();

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec15ElectromagneticInductionController.definition);
        });
    }
    /// <summary>
    /// Five sliders (latitude, longitude, declination, inclination, field strength) feed
    /// EarthMagneticFieldOnSphere.SetSliderValues, which returns the H, Z and B components shown in
    /// the result field.
    /// </summary>
    private void ConfigSection16()
    {
        sec16ElementsOfEarthsMagneticFieldController = contentSections[currentSectionIndex].GetComponent<Sec16ElementsOfEarthsMagneticFieldController>();
        SetPanelsOff();

        List<UITMPTextGUIs> texts = GetCurrentSectionInfoUITextFields(2);
        UITMPTextGUIs resultTitle = texts[0];
        UITMPTextGUIs resultTextField = texts[1];

        List<UISliders> sliders = GetCurrentSectionUISliders(5);
        sliders.ForEach(s => s.GetSlider().onValueChanged.RemoveAllListeners());

        string latitudeText = "Aÿvsk";
        string longitudeText = "`ªvwNgvsk";
        string declinationText = "wePz¨wZ";
        string inclinationText = "webwZ";
        string magneticFieldText = "Pz¤^K †ÿÎ";

        // Static formula text; the live numbers go into resultTextField through UpdateText.
        resultTitle.SetTexts($"H = B × cos(I) µT\r\nZ = B × sin(I) µT\r\nB = √(H² + Z²) µT\r\n");

        UISliders latitdeSlider = sliders[0];
        UISliders longitudeSlider = sliders[1];
        UISliders declinationSlider = sliders[2];
        UISliders inclinationSlider = sliders[3];
        UISliders mfSlider = sliders[4];

        latitdeSlider.SetSliderMinMaxValueNumType(-90f, 90f, false);
        latitdeSlider.SetSliderTexts(latitudeText, $"{GetSliderValue(latitdeSlider):0.0} I(A)");

        longitudeSlider.SetSliderMinMaxValueNumType(-180f, 180f, false);
        longitudeSlider.SetSliderTexts(longitudeText, $"{GetSliderValue(longitudeSlider):0.0} r(m) ");

        declinationSlider.SetSliderMinMaxValueNumType(0f, 300, false);
        declinationSlider.SetSliderTexts(declinationText, $"{GetSliderValue(declinationSlider):0.0}°");

        inclinationSlider.SetSliderMinMaxValueNumType(-180f, 180f, false);
        inclinationSlider.SetSliderTexts(inclinationText, $"{GetSliderValue(inclinationSlider):0.0}°");

        mfSlider.SetSliderMinMaxValueNumType(20f, 100f, false);
        mfSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(mfSlider):0.0} μT");

        (float h, float z, float b) results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(GetSliderValue(latitdeSlider));
        // The initial call passes only the latitude, so the result text shows components as soon
        // as the section opens, before any slider moves.
        UpdateText();

        // Each handler passes only its own parameter by name and stores the returned tuple in
        // results, then UpdateText reformats all three components to three decimals.
        latitdeSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(latitude: GetSliderValue(latitdeSlider));
            latitdeSlider.SetSliderTexts(latitudeText, $"{GetSliderValue(latitdeSlider):0.0} I(A)");
            UpdateText();
        });

        longitudeSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(longitude: GetSliderValue(longitudeSlider));
            longitudeSlider.SetSliderTexts(longitudeText, $"{GetSliderValue(longitudeSlider):0.0} r(m) ");
            UpdateText();
        });

        declinationSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(declination: GetSliderValue(declinationSlider));
            declinationSlider.SetSliderTexts(declinationText, $"{GetSliderValue(declinationSlider):0.0}°");
            UpdateText();
        });

        inclinationSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(inclination: GetSliderValue(inclinationSlider));
            inclinationSlider.SetSliderTexts(inclinationText, $"{GetSliderValue(inclinationSlider):0.0}°");
            UpdateText();
        });

        mfSlider.GetSlider().onValueChanged.AddListener((a) =>
        {
            results = sec16ElementsOfEarthsMagneticFieldController.EarthMagneticFieldOnSphere.SetSliderValues(magneticFieldStrengthReference: GetSliderValue(mfSlider));
            mfSlider.SetSliderTexts(magneticFieldText, $"{GetSliderValue(mfSlider):0.0} μT");
            UpdateText();
        });

        // Reads the captured results tuple, so it always shows the value returned by the most
        // recent SetSliderValues call.
        void UpdateText()
        {
            resultTextField.SetTexts($"H = {results.h:F3} µT\r\nZ = {results.z:F3} µT\r\nB = {results.b:F3} µT");
        }

        // Sub-buttons 0 to 3 show the general, declination, inclination and horizontal-component
        // definitions in that order.
        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec16ElementsOfEarthsMagneticFieldController.definition);
        });

        subButtons[1].onClick.AddListener(() =>
        {
            SetDefinition(sec16ElementsOfEarthsMagneticFieldController.declinationDef);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetDefinition(sec16ElementsOfEarthsMagneticFieldController.inclinationDef);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetDefinition(sec16ElementsOfEarthsMagneticFieldController.horizontalComponantDef);
        });
    }
    /// <summary>
    /// Fills a dropdown with the SimpleMagneticType names and sets the chosen type on
    /// MagneticMaterialResponse. Six sub-buttons show the general definition followed by the five
    /// material-class definitions.
    /// </summary>
    private void ConfigSection17()
    {
        sec17ClassificationofMagneticMaterialsController = contentSections[currentSectionIndex].GetComponent<Sec17ClassificationofMagneticMaterialsController>();
        SetPanelsOff();

        List<UIDropdowns> dropdowns = GetCurrentSectionUIDropdowns(1);

        UIDropdowns useScenario = dropdowns[0];

        // Enum.GetNames returns names in order of their underlying values. Casting the dropdown
        // index back to the enum therefore matches only while the values run 0, 1, 2 and so on
        // without gaps.
        List<string> scenarios = new List<string>(System.Enum.GetNames(typeof(SimpleMagneticType)));

        // Clearing first keeps repeated configurations from appending the names a second time.
        useScenario.GetTMP_Dropdown().ClearOptions();
        useScenario.GetTMP_Dropdown().AddOptions(scenarios);

        // Reads the dropdown's value property rather than the lambda argument; both hold the newly
        // selected index.
        useScenario.GetTMP_Dropdown().onValueChanged.AddListener((a) =>
        {
            int val = useScenario.GetTMP_Dropdown().value;
            sec17ClassificationofMagneticMaterialsController.MagneticMaterialResponse.materialType = (SimpleMagneticType)val;
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.definition);
        });
        subButtons[1].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.diaDef);
        });
        subButtons[2].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.paraDef);
        });
        subButtons[3].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.ferroDef);
        });
        subButtons[4].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.antiFerroDef);
        });
        subButtons[5].onClick.AddListener(() =>
        {
            SetDefinition(sec17ClassificationofMagneticMaterialsController.ferriDef);
        });

    }
    /// <summary>
    /// One toggle, made interactable and reset to off, drives SetMagnet on the domain controller.
    /// </summary>
    private void ConfigSection18()
    {
        sec18MagneticDomainController = contentSections[currentSectionIndex].GetComponent<Sec18MagneticDomainController>();
        SetPanelsOff();

        UITogglers toggler = GetCurrentSectionUItogglers(1)[0];
        toggler.SetTogglerText("Magnet");

        // interactable is forced on here, so a toggle left disabled by another section becomes
        // usable again.
        toggler.GetToggler().interactable = true;
        toggler.GetToggler().isOn = false;

        toggler.GetToggler().onValueChanged.AddListener((isOn) =>
        {
            sec18MagneticDomainController.SetMagnet(isOn);
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec18MagneticDomainController.definition);
        });
    }
    /// <summary>
    /// One toggle labeled "BvH (Vacuum)" drives SetBvH on the hysteresis controller; the first
    /// sub-button shows the definition.
    /// </summary>
    private void ConfigSection19()
    {
        sec19HysteresisGraphController = contentSections[currentSectionIndex].GetComponent<Sec19HysteresisLoopController>();
        SetPanelsOff();

        UITogglers toggler = GetCurrentSectionUItogglers(1)[0];
        toggler.SetTogglerText("BvH (Vacuum)");
        // Reset to off before the new listener is attached, so SetBvH is not called by this reset.
        toggler.GetToggler().isOn = false;

        toggler.GetToggler().onValueChanged.AddListener((isOn) =>
        {
            sec19HysteresisGraphController.SetBvH(isOn);
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec19HysteresisGraphController.definition);
        });
    }
    /// <summary>
    /// A single button switches the power type through SetPowerType and shows a label chosen from
    /// the bool it returns.
    /// </summary>
    private void ConfigSection20()
    {
        sec20ElectromagnetController = contentSections[currentSectionIndex].GetComponent<Sec20ElectromagnetController>();
        List<UIButtons> btns = GetCurrentSectionUIButtons(1);
        UIButtons startCurrentButton = btns[0];

        startCurrentButton.SetButtonText("AC Power");

        // When SetPowerType returns true the label becomes "DC Power", when false "AC Power". The
        // setup text "AC Power" matches the false case.
        startCurrentButton.GetButton().onClick.AddListener(() =>
        {
            if (sec20ElectromagnetController.SetPowerType())
                startCurrentButton.SetButtonText("DC Power");
            else
                startCurrentButton.SetButtonText("AC Power");
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec20ElectromagnetController.definition);
        });
    }


    /// <summary>
    /// Two toggles control whether the permanent-magnet controller shows field lines and force
    /// direction; both start off.
    /// </summary>
    private void ConfigSection21()
    {
        sec21PermanentMagnetController = contentSections[currentSectionIndex].GetComponent<Sec21PermanentMagnetController>();

        List<UITogglers>  uiTogglers= GetCurrentSectionUItogglers(2);

        UITogglers toggler01 = uiTogglers[0];
        UITogglers toggler02 = uiTogglers[1];

        toggler01.SetTogglerText("Magnetic Field Lines");
        toggler02.SetTogglerText("Magnetic Field");
        // Both toggles are turned off before any new listener is attached, so these resets do not
        // call ShowFieldLines or ShowForceDirection.
        toggler01.GetToggler().isOn = false;
        toggler02.GetToggler().isOn = false;

        // Each toggle maps to one display call: the first to ShowFieldLines, the second to
        // ShowForceDirection.
        toggler01.GetToggler().onValueChanged.AddListener((isOn) =>
        {
            sec21PermanentMagnetController.ShowFieldLines(isOn);
        });

        toggler02.GetToggler().onValueChanged.AddListener((isOn) =>
        {
            sec21PermanentMagnetController.ShowForceDirection(isOn);
        });

        subButtons[0].onClick.AddListener(() =>
        {
            SetDefinition(sec21PermanentMagnetController.definition);
        });
    }



    /// <summary>
    /// Deactivates every sub-panel in the current list, then resets the right-hand info area. It is
    /// used both before configuring a section and inside some sub-button handlers.
    /// </summary>
    private void SetPanelsOff()
    {
        foreach (var item in subPanels)
        {
            // Destroyed Unity objects compare equal to null, so this check also skips panels
            // destroyed since the list was delivered.
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }

        // Runs after the loop even when subPanels is empty.
        ResetUiInfoSectionRight();
    }
}
