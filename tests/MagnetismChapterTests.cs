/*
 * Walks the magnetism chapter screen, one test for each section from 1 to 21, through the
 * ChapterScreen helper. Helpers take 1-based section numbers and turn them into the screen's
 * 0-based lists. Info-panel controls are pooled, so helpers take only those whose own object is
 * active, in order, and check labels, ranges and value text. Model objects are then read by child
 * path, and the asserted angles and fields are worked from the physics.
 */
using System.Collections.Generic;
using System.Linq;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The magnetism chapter screen, one section at a time, through its tabs, sub-buttons and pooled controls.</summary>
    public class MagnetismChapterTests : EngineTest
    {
        /// <summary>
        /// Bound once per test to the opened scene's manager, sections, panels and sub-section
        /// buttons.
        /// </summary>
        private readonly ChapterScreen<PhysHSCPart2Ch4UIDocManager> s;

        public MagnetismChapterTests()
        {
            // Begins behind the lock: every section is free.
            Scenes.FreeSections = Scenes.MagnetismSections.Count;
            // The string overload is the base class's scene opener; the 0.1 s of frames let the
            // manager build the first section before any test reads it.
            Open(Scenes.MagnetismScene);
            s = ChapterScreen<PhysHSCPart2Ch4UIDocManager>.Find();
            Frames(0.1f);
        }

        private void Open(int section)
        {
            // SelectSection is 0-based, so section 1 is index 0; the frames let the new section
            // set up its controls.
            s.SelectSection(section - 1);
            Frames(0.05f);
        }

        private T Model<T>(int section) where T : Component => s.Sections[section - 1].GetComponent<T>();

        private Transform Part(int section, string path) => s.Sections[section - 1].transform.Find(path);

        private List<T> Shown<T>() where T : Component =>
            s.InfoPanel.GetComponentsInChildren<T>(true).Where(c => c.gameObject.activeSelf).ToList();

        private static string Text(Component c, string child) => c.transform.Find(child).GetComponent<TextMeshProUGUI>().text;

        /// <summary>
        /// Index i counts only shown text holders.
        /// </summary>
        private string Result(int i) => Shown<UITMPTextGUIs>()[i].GetTexDrawText().text;

        /// <summary>
        /// Indexes the sub-section buttons of the section now selected.
        /// </summary>
        private void Click(int subButton) => s.SubSections.CurrentActiveSubSectionButtons[subButton].onClick.Invoke();

        private void Definition(int subButton, string expected)
        {
            Click(subButton);
            Assert.True(s.DefinitionPanel.activeSelf);
            Assert.Equal(expected, s.Definition.text);
        }

        private UISliders Slide(int i, float value, string shown)
        {
            var slider = Shown<UISliders>()[i];
            // Setting the value runs the slider's change handlers, which must rewrite the Value
            // label at once.
            slider.GetSlider().value = value;
            Assert.Equal(shown, Text(slider, "Value"));
            return slider;
        }

        private void Ranges(params float[] minMax)
        {
            var sliders = Shown<UISliders>();
            // minMax holds min and max pairs in slider order, so eight values expect four sliders.
            Assert.Equal(minMax.Length / 2, sliders.Count);
            for (int i = 0; i < sliders.Count; i++)
                Assert.Equal((minMax[2 * i], minMax[2 * i + 1]), (sliders[i].GetSlider().minValue, sliders[i].GetSlider().maxValue));
        }

        private UIButtons PressButton(string before, string after)
        {
            // Single throws unless exactly one pooled button is shown, so it also checks the
            // section uses one button.
            var button = Shown<UIButtons>().Single();
            Assert.Equal(before, Text(button, "Text"));
            button.GetButton().onClick.Invoke();
            Assert.Equal(after, Text(button, "Text"));
            return button;
        }

        /// <summary>
        /// The axis is turned by the part's local rotation and projected on a read direction:
        /// forward turned 51.34° about up reads sin 51.34° ≈ 0.781 on right.
        /// </summary>
        private static float Turn(Transform t, Vector3 axis, Vector3 read) => Vector3.Dot(t.localRotation * axis, read);

        [Fact]
        public void OerstedSwitchTurnsTheNeedleOneWayThenTheOtherThenBack()
        {
            // Only the first section is active on opening.
            Assert.Equal(1, s.Sections.Count(x => x.activeSelf));
            Assert.True(s.Sections[0].activeSelf);
            var needle = Part(1, "compassNeedle");
            // B = 2e-7 · 5 / 0.02 = 50 μT against the Earth's 40 μT: tan θ = 1.25, θ = 51.3°.
            PressButton("Switch On", "Switch Direction");
            // sin 51.34° ≈ 0.781: the needle leans toward x by the field angle.
            Assert.Equal(Mathf.Sin(51.34f * Mathf.Deg2Rad), Turn(needle, Vector3.forward, Vector3.right), 3);
            PressButton("Switch Direction", "Switch Off");
            // Reversing the current mirrors the needle to the other side.
            Assert.Equal(-Mathf.Sin(51.34f * Mathf.Deg2Rad), Turn(needle, Vector3.forward, Vector3.right), 3);
            PressButton("Switch Off", "Switch On");
            // With the current off the needle rests along the Earth's field.
            Assert.Equal(0f, Turn(needle, Vector3.forward, Vector3.right), 3);
            Definition(0, Model<Sec1OerstedExperimentController>(1).definition);
            // Back from another section, each click steps the current once.
            Open(2);
            Open(1);
            // Leaving the section closes its definition panel.
            Assert.False(s.DefinitionPanel.activeSelf);
            PressButton("Switch On", "Switch Direction");
        }

        [Fact]
        public void MagneticFieldSlidersSetTheParticleWhichCirclesAboutTheFieldAndResets()
        {
            // A manager disabled and enabled again still sets up the sections.
            s.Manager.enabled = false;
            s.Manager.enabled = true;
            Open(2);
            // Charge −2 to 2, speed 0 to 5, field 0 to 3, angle 0 to 180, matching the units set
            // below.
            Ranges(-2, 2, 0, 5, 0, 3, 0, 180);
            Assert.Equal("Zwor cÖevn", Text(Shown<UISliders>()[0], "Label"));
            Slide(0, 1f, "1.0 C");
            Slide(1, 2f, "2.0 m/s");
            Slide(2, 1f, "1.0 T");
            Slide(3, 90f, "90.0°");
            var particle = Part(2, "LorentzParticle");
            // r = m v / (q B) = 2: half a turn later the particle is a diameter away, across the field.
            Frames(Mathf.PI);
            // With q = 1, v = 2 and B = 1, r = 2 means m = 1; the period 2πm/(qB) = 2π s makes π
            // seconds half a turn, ending 4 units along −z, within 0.15 for frame steps.
            Assert.InRange((particle.localPosition - new Vector3(0f, 0f, -4f)).magnitude, 0f, 0.15f);
            PressButton("Reset", "Reset");
            // Reset returns the particle to the origin and the button label stays Reset.
            Assert.Equal(Vector3.zero, particle.localPosition);
            Definition(0, Model<Sec2MagneticFieldController>(2).definition);
        }

        [Fact]
        public void DirectionRulesShowTheirDefinitionAndModel()
        {
            Open(3);
            var model = Model<Sec3MagnitudeDirectionEMFController>(3);
            Definition(0, model.flemmingHandRuleDef);
            // Each rule button shows its own hand model and hides the other.
            Assert.Equal((true, false), (Part(3, "ruleModels0").gameObject.activeSelf, Part(3, "ruleModels1").gameObject.activeSelf));
            Definition(1, model.maxwellCorkHandRuleDef);
            Assert.Equal((false, true), (Part(3, "ruleModels0").gameObject.activeSelf, Part(3, "ruleModels1").gameObject.activeSelf));
            // This section shows no controls, so the info panel stays hidden.
            Assert.False(s.InfoPanel.activeSelf);
        }

        [Fact]
        public void BiotSavartShowsTheLawAndEachWireShape()
        {
            Open(4);
            Assert.Equal("dB = (μ<sub>0</sub>/4π) * (I dL × r̂ ) / r²", Result(0));
            Definition(0, Model<Sec4BiotSavartLawController>(4).definition);
            for (int wire = 0; wire < 3; wire++)
            {
                // Button 0 is the definition, so wire shapes start at button 1.
                Click(wire + 1);
                // Exactly one of the three wire models is active: the one chosen.
                Assert.Equal(new[] { wire }, Enumerable.Range(0, 3).Where(i => Part(4, "wireModels" + i).gameObject.activeSelf));
            }
        }

        [Fact]
        public void BiotSavartApplicationWorksOutTheFieldOfTheWireAndLoop()
        {
            Open(5);
            Assert.StartsWith("B = (μ<sub>0</sub> I) / (2πr) (Straight Wire)", Result(0));
            // Before switching on, the current is zero and so is B.
            Assert.Equal("B = 0.000 μT", Result(1));
            // Straight: 2e-7 · 5 / 0.05 = 20 μT; loop: 4πe-7 · 5 / 0.1 = 62.832 μT.
            PressButton("Switch On", "Switch Direction");
            Assert.Equal("B = 20.000 μT", Result(1));
            Click(1);
            // Button 1 switches to the loop: μ0 I / (2R) with R = 0.1 m gives 62.832 μT.
            Assert.Equal("B = 62.832 μT", Result(1));
            Assert.Equal((false, true), (Part(5, "UsageOfBiotSavatLaw/straightWire").gameObject.activeSelf, Part(5, "UsageOfBiotSavatLaw/circularWire").gameObject.activeSelf));
            PressButton("Switch Direction", "Switch Off");
            // Reversing the current flips the sign for either shape.
            Assert.Equal("B = -62.832 μT", Result(1));
            Click(0);
            // Going back to the straight wire keeps the reversed sign.
            Assert.Equal("B = -20.000 μT", Result(1));
            Assert.True(Part(5, "UsageOfBiotSavatLaw/straightWire").gameObject.activeSelf);
            PressButton("Switch Off", "Switch On");
            // Off brings B back to 0.
            Assert.Equal("B = 0.000 μT", Result(1));
        }

        [Fact]
        public void AmperesLawShowsTheFieldForTheCurrentAndDistance()
        {
            // The Earth's-field section's handlers leave its sliders with it, so they write nothing here.
            Open(16);
            Open(6);
            // Current 1 to 20 A, distance 1 to 30 m.
            Ranges(1, 20, 1, 30);
            // Before any slide the text shows a bare 0.
            Assert.Equal("Magnetic Field (B) = 0 μT", Result(1));
            Slide(0, 10f, "10.0 I(A)");
            Slide(1, 2f, "2.0 r(m) ");
            // 2e-7 · 10 / 2 = 1e-6 T = 1.000 μT.
            Assert.Equal("Magnetic Field (B) = 1.000 μT", Result(1));
            // The probe point moves out to x = r.
            Assert.Equal(new Vector3(2f, 0f, 0f), Part(6, "calculationPoint").localPosition);
            // The arrow's length is 1 here, the same number as B in μT.
            Assert.Equal(1f, Part(6, "calculationPoint/fieldArrow").localScale.z, 3);
            Definition(0, Model<Sec6AmperesLawController>(6).definition);
        }

        [Fact]
        public void LorentzForceSlidersKeepTheValuesNotMoved()
        {
            Open(7);
            // Same four ranges as section 2.
            Ranges(-2, 2, 0, 5, 0, 3, 0, 180);
            // The speed set stays when the angle is set: along the field the particle runs straight.
            Slide(1, 3f, "3.0 m/s");
            Slide(3, 180f, "180.0°");
            var particle = Part(7, "LorentzParticle");
            Frames(1f);
            // At 180° the velocity lies along the field, so no force bends it: 3 m/s for 1 s is 3
            // units along −x.
            Assert.InRange((particle.localPosition - new Vector3(-3f, 0f, 0f)).magnitude, 0f, 0.1f);
            PressButton("Reset", "Reset");
            Assert.Equal(Vector3.zero, particle.localPosition);
            Definition(0, Model<Sec7LorentzForceController>(7).definition);
        }

        [Fact]
        public void HallEffectMagnetPushesTheCarriersToOneEdge()
        {
            Open(8);
            var toggle = Shown<UITogglers>().Single();
            Assert.Equal("Magnet", Text(toggle, "Label"));
            // The single toggle starts off.
            Assert.False(toggle.GetToggler().isOn);
            toggle.GetToggler().isOn = true;
            Assert.True(Part(8, "magnet").gameObject.activeSelf);
            Frames(1f);
            // With the magnet on, all three carrier groups drift to y = 0.5 within a second.
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(0.5f, Part(8, "carriers" + i).localPosition.y, 3));
            toggle.GetToggler().isOn = false;
            Frames(1f);
            Assert.False(Part(8, "magnet").gameObject.activeSelf);
            // Off again, the carriers return to the middle.
            Assert.Equal(0f, Part(8, "carriers0").localPosition.y, 3);
            Definition(0, Model<Sec8HallEffectController>(8).definition);
        }

        [Fact]
        public void ForceOnConductorSwingsTheRodBothWays()
        {
            Open(9);
            var rod = Part(9, "conductor");
            // F = B I L = 0.1 N against m g = 0.0981 N: 45.5° out.
            PressButton("Switch On", "Switch Direction");
            // tan θ = 0.1 / 0.0981 ≈ 1.019, θ ≈ 45.55°; the rod's downward axis swings toward x by
            // sin θ ≈ 0.714.
            Assert.Equal(Mathf.Sin(45.55f * Mathf.Deg2Rad), Turn(rod, -Vector3.up, Vector3.right), 3);
            PressButton("Switch Direction", "Switch Off");
            Assert.Equal(-Mathf.Sin(45.55f * Mathf.Deg2Rad), Turn(rod, -Vector3.up, Vector3.right), 3);
            PressButton("Switch Off", "Switch On");
            // Off, the rod hangs straight.
            Assert.Equal(0f, Turn(rod, -Vector3.up, Vector3.right), 3);
            Definition(0, Model<Sec9ForceonConductorinEMFController>(9).definition);
        }

        [Fact]
        public void TorqueTurnsTheLoopOnlyWithCurrentAndField()
        {
            Open(10);
            // Two sliders, both 0 to 10; their value labels reuse the I(A) and r(m) text.
            Ranges(0, 10, 0, 10);
            var coil = Part(10, "coil");
            Frames(0.5f);
            // Before any slide the coil faces along x and does not turn.
            Assert.Equal(1f, Turn(coil, Vector3.forward, Vector3.right), 3);
            Slide(0, 5f, "5.0 I(A)");
            Slide(1, 5f, "5.0 r(m) ");
            Frames(0.2f);
            // Once both are 5 the torque turns the coil, so the projection drops below 0.9 within
            // 0.2 s.
            Assert.InRange(Turn(coil, Vector3.forward, Vector3.right), 0f, 0.9f);
            Definition(0, Model<Sec10TorqueonSmallCurrentLoopinMFController>(10).definition);
        }

        [Fact]
        public void OrbitingElectronFieldFallsOffAlongTheAxis()
        {
            Open(11);
            // Ranges 30 to 200 and 0 to 10.
            Ranges(30, 200, 0, 10);
            Slide(0, 100f, "100.0 I(A)");
            Slide(1, 2f, "2.0 r(m) ");
            // The second slider is the distance z along the axis, so the probe sits at y = 2; with
            // R = 1, R² + z² = 5 and 100 / 5^1.5 ≈ 8.944, scaled by 0.01 into the arrow.
            Assert.Equal(new Vector3(0f, 2f, 0f), Part(11, "calculationPoint").localPosition);
            // B ∝ v R² / (R² + z²)^1.5 = 100 / 5^1.5.
            Assert.Equal(100f / Mathf.Pow(5f, 1.5f) * 0.01f, Part(11, "calculationPoint/fieldArrow").localScale.y, 4);
            var start = Part(11, "electron").localPosition;
            Frames(0.5f);
            Assert.NotEqual(start, Part(11, "electron").localPosition);
            // The electron moves along its orbit but stays at radius 1.
            Assert.Equal(1f, Part(11, "electron").localPosition.magnitude, 3);
            Definition(0, Model<Sec11MagneticFieldOrbitalMotionElectronController>(11).definition);
        }

        [Fact]
        public void SpinningElectronDipoleFieldFallsOffAsTheCube()
        {
            Open(12);
            Ranges(30, 200, 0, 10);
            Slide(0, 90f, "90.0 I(A)");
            Slide(1, 2f, "2.0 r(m) ");
            // The field falls as 1/z³, and z = 2 gives the 8 in the denominator: 2 · 0.25³ / 8 ≈
            // 0.0039.
            Assert.Equal(2f * 0.25f * 0.25f * 0.25f / 8f, Part(12, "calculationPoint/fieldArrow").localScale.y, 5);
            var before = Part(12, "electron").localRotation * Vector3.forward;
            Frames(1f);
            // After 1 s the electron's forward axis is nearly at right angles to where it began.
            Assert.InRange(Turn(Part(12, "electron"), Vector3.forward, before), -0.05f, 0.05f);
            Definition(0, Model<Sec12ElectronSpinandMagneticFieldController>(12).definition);
        }

        [Fact]
        public void SectionThirteenShowsItsContentWithNoControls()
        {
            Open(13);
            // Section 13 is active but shows no panel, and button 0 opens no definition.
            Assert.True(s.Sections[12].activeSelf);
            Assert.False(s.InfoPanel.activeSelf);
            Click(0);
            Assert.False(s.DefinitionPanel.activeSelf);
        }

        [Fact]
        public void MagneticInductionDrawsNearIronToTheMagnetAndResetPutsItBack()
        {
            Open(14);
            Frames(3f);
            // After 3 s the near iron has been drawn to x = 0.5 while the farther piece stays at
            // 6.
            Assert.Equal(0.5f, Part(14, "ferroMagnets1").position.x, 3);
            Assert.Equal(6f, Part(14, "ferroMagnets2").position.x, 3);
            PressButton("Reset", "Reset");
            // Reset returns the near piece to x = 2.
            Assert.Equal(2f, Part(14, "ferroMagnets1").position.x, 3);
            Definition(0, Model<Sec14MagneticInductionController>(14).definition);
        }

        [Fact]
        public void InductionSectionShowsItsDefinition()
        {
            Open(15);
            // No controls here either, only the definition.
            Assert.False(s.InfoPanel.activeSelf);
            Definition(0, Model<Sec15ElectromagneticInductionController>(15).definition);
        }

        [Fact]
        public void EarthFieldSectionShowsHorizontalVerticalAndTotalField()
        {
            Open(6);
            // Section 6's slider is moved first so stale values or text would show if section 16
            // took them.
            Slide(0, 10f, "10.0 I(A)");
            Open(16);
            // Five sliders, in this order.
            Ranges(-90, 90, -180, 180, 0, 300, -180, 180, 20, 100);
            Assert.StartsWith("H = B × cos(I) µT", Result(0));
            // Shown at once, not the previous section's text.
            Assert.Equal("H = 50.000 µT\r\nZ = 0.000 µT\r\nB = 50.000 µT", Result(1));
            // Defaults gave H = B = 50 and Z = 0, so no dip; now a 60° dip and a 40 μT total are
            // set.
            Slide(3, 60f, "60.0°");
            Slide(4, 40f, "40.0 μT");
            // H = 40 · cos 60° = 20 and Z = 40 · sin 60° = 34.641; the lines are joined by CR LF.
            Assert.Equal("H = 20.000 µT\r\nZ = 34.641 µT\r\nB = 40.000 µT", Result(1));
            Slide(0, 90f, "90.0 I(A)");
            // Slider 0 at 90 puts the observation point at the top of the unit sphere.
            Assert.InRange((Part(16, "EarthMagneticFieldOnSphere/observationPoint").localPosition - Vector3.up).magnitude, 0f, 1e-4f);
            Slide(2, 90f, "90.0°");
            // North turned 90° east, dipping 60°: the arrow points east and down.
            var arrow = Part(16, "EarthMagneticFieldOnSphere/observationPoint/fieldArrow");
            // 0.5 and −0.866 are cos 60° and −sin 60°: the horizontal part lies along x, the rest
            // along −z.
            Assert.InRange((arrow.localRotation * Vector3.forward - new Vector3(0.5f, 0f, -0.866f)).magnitude, 0f, 1e-3f);
            var model = Model<Sec16ElementsOfEarthsMagneticFieldController>(16);
            // Sub-buttons 0 to 3 give the general definition, then declination, inclination and
            // horizontal component.
            Definition(0, model.definition);
            Definition(1, model.declinationDef);
            Definition(2, model.inclinationDef);
            Definition(3, model.horizontalComponantDef);
        }

        [Fact]
        public void MaterialDropdownListsTheTypesAndSetsTheSample()
        {
            Open(17);
            // The section shows a single dropdown.
            var dropdown = Shown<UIDropdowns>().Single().GetTMP_Dropdown();
            Assert.Equal(new[] { "Diamagnetic", "Paramagnetic", "Ferromagnetic", "Antiferromagnetic", "Ferrimagnetic" }, dropdown.options.Select(o => o.text));
            var model = Model<Sec17ClassificationofMagneticMaterialsController>(17);
            dropdown.value = 3;
            Assert.Equal(SimpleMagneticType.Antiferromagnetic, model.MagneticMaterialResponse.materialType);
            // Antiferromagnetic sets alternating moments along x: +1, −1, +1.
            Assert.Equal(new[] { 1f, -1f, 1f }, Enumerable.Range(0, 3).Select(i => Mathf.Round(Turn(Part(17, "MagneticMaterialResponse/atomicMoments" + i), Vector3.right, Vector3.right))));
            dropdown.value = 0;
            Assert.Equal(SimpleMagneticType.Diamagnetic, model.MagneticMaterialResponse.materialType);
            // Diamagnetic turns the first moment against x.
            Assert.Equal(-1f, Mathf.Round(Turn(Part(17, "MagneticMaterialResponse/atomicMoments0"), Vector3.right, Vector3.right)));
            string[] definitions = { model.definition, model.diaDef, model.paraDef, model.ferroDef, model.antiFerroDef, model.ferriDef };
            // Six sub-buttons: the general definition, then one per material type in dropdown
            // order.
            for (int i = 0; i < 6; i++) Definition(i, definitions[i]);
        }

        [Fact]
        public void DomainsLineUpWhileTheMagnetIsOn()
        {
            Open(18);
            var toggle = Shown<UITogglers>().Single();
            Assert.Equal("Magnet", Text(toggle, "Label"));
            Assert.True(toggle.GetToggler().interactable);
            Assert.False(toggle.GetToggler().isOn);
            var own = Part(18, "domains1").localRotation;
            toggle.GetToggler().isOn = true;
            Assert.True(Part(18, "magnet").gameObject.activeSelf);
            // With the magnet on, every domain aligns to the identity rotation.
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(Quaternion.identity, Part(18, "domains" + i).localRotation));
            toggle.GetToggler().isOn = false;
            // Off again, a domain returns to the rotation it had before.
            Assert.Equal(own, Part(18, "domains1").localRotation);
            Definition(0, Model<Sec18MagneticDomainController>(18).definition);
        }

        [Fact]
        public void HysteresisVacuumLineIsShownOnDemand()
        {
            Open(19);
            var toggle = Shown<UITogglers>().Single();
            Assert.Equal("BvH (Vacuum)", Text(toggle, "Label"));
            Assert.False(Part(19, "vacuumLine").gameObject.activeSelf);
            toggle.GetToggler().isOn = true;
            // The vacuum line is hidden until the toggle is on.
            Assert.True(Part(19, "vacuumLine").gameObject.activeSelf);
            Definition(0, Model<Sec19HysteresisLoopController>(19).definition);
        }

        [Fact]
        public void ElectromagnetButtonSwitchesBetweenACAndDC()
        {
            Open(20);
            var arrow = Part(20, "fieldArrow");
            // The first press starts AC, and the label offers DC next.
            PressButton("AC Power", "DC Power");
            var lengths = new List<float>();
            for (int i = 0; i < 8; i++)
            {
                Frames(0.25f);
                lengths.Add(arrow.localScale.z);
            }
            // Eight samples over 2 s must catch the arrow both below −0.5 and above 0.5, so its
            // direction alternates.
            Assert.True(lengths.Min() < -0.5f && lengths.Max() > 0.5f);
            PressButton("DC Power", "AC Power");
            Frames(0.25f);
            // DC holds the arrow at full length 1.
            Assert.Equal(1f, arrow.localScale.z);
            Definition(0, Model<Sec20ElectromagnetController>(20).definition);
        }

        [Fact]
        public void PermanentMagnetTogglesShowFieldLinesAndForces()
        {
            Open(21);
            var toggles = Shown<UITogglers>();
            Assert.Equal(new[] { "Magnetic Field Lines", "Magnetic Field" }, toggles.Select(t => Text(t, "Label")));
            Assert.All(toggles, t => Assert.False(t.GetToggler().isOn));
            toggles[0].GetToggler().isOn = true;
            Assert.Equal((true, false), (Part(21, "fieldLines").gameObject.activeSelf, Part(21, "forceDirections").gameObject.activeSelf));
            toggles[1].GetToggler().isOn = true;
            toggles[0].GetToggler().isOn = false;
            // The two toggles are independent: each drives only its own object.
            Assert.Equal((false, true), (Part(21, "fieldLines").gameObject.activeSelf, Part(21, "forceDirections").gameObject.activeSelf));
            Definition(0, Model<Sec21PermanentMagnetController>(21).definition);
        }
    }
}
