/*
 * Drives the current electricity chapter screen through its six sections and checks the formula
 * texts, result texts, model labels and transforms each one shows. Each test first calls Open,
 * which clears the static formula-changed hook, unlocks the sections, loads the scene, finds the
 * chapter screen and selects a section, running frames between steps so the screen can react.
 * Calc, Text, Slider and Sub then act on the shared info panel. Calc sets the formula dropdown and
 * the slider values, then reads back the result text, and the expected strings are those formulas
 * worked out by hand.
 */
using System.Linq;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CurrentElectricityTests : EngineTest
    {
        /// <summary>
        /// Chapter screen found after the scene loads. Every helper reads its info panel, sections
        /// or sub-section buttons, so Open must run before any of them.
        /// </summary>
        private ChapterScreen<PhysTALTANORCh11UIDocManager> s;

        /// <summary>
        /// Loads the chapter scene and shows the given section. Section 0 is the one shown on load,
        /// so it is not selected again.
        /// </summary>
        private void Open(int section)
        {
            // The hook is static and so survives from one scene to the next; clearing it drops any
            // handler left by an earlier test before the new scene attaches its own.
            Formula.OnFormulaChanged = null;
            // Begins behind the lock: every section is free.
            Scenes.FreeSections = 6;
            Open(Scenes.CurrentElectricityScene);
            s = ChapterScreen<PhysTALTANORCh11UIDocManager>.Find();
            // Lets the screen finish building before a section is chosen or read.
            Frames(0.2f);
            if (section == 0) return;
            s.SelectSection(section);
            Frames(0.2f);
        }

        /// <summary>
        /// Passing true includes inactive objects, so an index picks the same component whichever
        /// panels happen to be showing.
        /// </summary>
        private T[] Pool<T>() where T : Component => s.InfoPanel.GetComponentsInChildren<T>(true);

        /// <summary>
        /// Slider i is the i-th input of the current formula, in the order Calc passes its values.
        /// </summary>
        private UISliders Slider(int i) => Pool<UISliders>()[i];

        // The handed-out texts come after the three formula slots.
        private string Text(int i) => Pool<UITMPTextGUIs>()[3 + i].GetTexDrawText().text;

        /// <summary>
        /// Clicks a sub-section button of the current section; in these tests index 0 brings back
        /// the section's main definition.
        /// </summary>
        private void Sub(int i) => s.SubSections.CurrentActiveSubSectionButtons[i].onClick.Invoke();

        /// <summary>
        /// Only active buttons are matched, so a label shared with buttons on hidden pages resolves
        /// to the one on screen; First throws if no button matches.
        /// </summary>
        private UIButtons Button(string label) => Pool<UIButtons>().First(b => b.gameObject.activeSelf && b.GetComponentInChildren<TMP_Text>().text == label);

        /// <summary>
        /// Reads a label on a section's model by its object name, including labels that are hidden.
        /// </summary>
        private string Label(Component model, string name) => model.GetComponentsInChildren<TMP_Text>(true).First(t => t.name == name).text;

        // Picks a formula, moves its sliders to the values, returns the result shown.
        private string Calc(int formula, params float[] values)
        {
            // In Unity, setting a dropdown or slider value raises its change event, so the screen
            // recalculates without a click; values not passed keep what the sliders already held.
            s.FormulaDropdown.value = formula;
            for (int i = 0; i < values.Length; i++) Slider(i).GetSlider().value = values[i];
            // Text(1) holds the result line, while Text(0) holds the formula with the values
            // substituted.
            return Text(1);
        }

        [Fact]
        public void ResistanceFollowsTheSlidersTheHeatAndTheFiveRearrangements()
        {
            Open(0);
            var model = s.Sections[0].GetComponent<Sec1EffectofTemperatureonResistanceController>();
            var cable = s.Sections[0].transform.Find("Cable");
            // R = ρl/A with the sliders as resistivity, length and area: 5 × 0.5 / 0.25 = 10 Ω.
            Assert.Equal("R = 10.00\\,\\Omega", Calc(0, 5f, 0.5f, 0.25f));
            Assert.StartsWith("R= 5.00 \\times \\frac{0.50}{0.25}", Text(0));
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cable.localScale);
            Assert.Equal("ρ = 5.00 Ωm", Label(model, "resistivityText"));
            Assert.Equal("R = ρl/A", Label(model, "formulaText"));
            Assert.Equal("Av‡cwÿK †iva", Slider(0).GetComponentsInChildren<TMP_Text>()[0].text);

            // With the heat on, the slider at 6 gives 6 × 0.5 / 0.25 = 12 Ω as the base, and the
            // heated value is 12 × (1 + 0.01) = 12.12 Ω.
            s.Sections[0].transform.Find("HeatSourceButton").GetComponent<Button>().onClick.Invoke();
            Slider(0).GetSlider().value = 6f;
            Assert.Equal("R = 12.12\\,\\Omega", Text(1));
            Assert.Contains("R_T =12.00(1+0.01)", Text(0));
            // Sub-section 1 shows the heating definition, and the heat source object is not active
            // after it.
            Sub(1);
            Assert.Equal(model.heatResestanceDef, s.Definition.text);
            Assert.False(s.Sections[0].transform.Find("HeatSource").gameObject.activeSelf);
            Sub(0);
            Assert.Equal(model.resistanceDef, s.Definition.text);

            // Formula 1 takes a radius: 6 × 0.4 / (π × 0.25²) = 2.4 / 0.196 ≈ 12.22 Ω. Formulas 2
            // and 3 invert it: A = 2.4 / 5 = 0.48 m² and r = √(0.48 / π) ≈ 0.39 m.
            Assert.Equal("R = 12.22\\,\\Omega", Calc(1, 6f, 0.4f, 0.25f));
            Assert.Equal("A = 0.48\\,m^2", Calc(2, 6f, 0.4f, 5f));
            Assert.Equal("r = 0.39\\,m", Calc(3, 6f, 0.4f, 5f));
            // Formula 4 takes resistance, area and resistivity: L = 10 × 0.25 / 2 = 1.25 m.
            // Formula 5 gives ρ = 10 × 0.25 / 0.5 = 5 Ωm. The cable's x scale changes with each
            // rearrangement, 0.4 here and 0.5 after formula 5.
            Assert.Equal("L = 1.25\\,m", Calc(4, 10f, 0.25f, 2f));
            Assert.Equal("R = 10.00 Ω", Label(model, "resistanceText"));
            Assert.Equal(new Vector3(0.4f, 0.5f, 0.5f), cable.localScale);
            Assert.Equal("\\rho = 5.00\\,\\Omega m", Calc(5, 10f, 0.25f, 0.5f));
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cable.localScale);
        }

        [Fact]
        public void OhmsLawGivesResistanceCurrentInMilliampsAndVoltageAndMovesTheMeter()
        {
            Open(1);
            var model = s.Sections[1].GetComponent<Sec8OhmsLawController>();
            var needle = s.Sections[1].transform.Find("VoltmeterNeedle");
            // R = V/I = 10 / 2 = 5 Ω, and at this reading the needle barely turns.
            Assert.Equal("R = 5.00\\,\\Omega", Calc(0, 10f, 2f));
            Assert.Equal("R= \\frac{10.00}{2.00}\\,\\Omega", Text(0));
            Assert.Equal(0.3f, needle.localEulerAngles.z, 2);
            // I = V/R = 12 / 100 = 0.12 A, which is shown as 120 mA.
            Assert.Equal("I = 120.00\\,mA", Calc(1, 12f, 100f));
            Assert.Equal("100.00 Ω", Label(model, "resistanceText"));
            // V = IR = 0.1 × 200 = 20 V. Unity reports Euler angles from 0 to 360, so 300 is the
            // needle turned 60 degrees the other way.
            Assert.Equal("V = 20.00\\,V", Calc(2, 0.1f, 200f));
            Assert.Equal(300f, needle.localEulerAngles.z, 2);
            Sub(0);
            Assert.Equal(model.definition, s.Definition.text);
            Assert.True(s.DefinitionPanel.activeSelf);
        }

        [Fact]
        public void ElectricCurrentCalculatesAndTheStartStopButtonRunsTheCharges()
        {
            Open(2);
            var charges = s.Sections[2].transform.Find("Wire");
            // I = Q/t = 600 / 300 = 2 A. Before the flow starts, only the first two of the five
            // charges under the wire are active.
            Assert.Equal("I = 2.00\\,A", Calc(0, 600f, 300f));
            Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(i => charges.GetChild(i).gameObject.activeSelf));
            Button("Start").GetButton().onClick.Invoke();
            // Half a second of running moves the first charge a few hundredths along x, and after
            // Stop another half second leaves it exactly where it was.
            Frames(0.5f);
            float x = charges.GetChild(0).localPosition.x;
            Assert.InRange(x, 0.01f, 0.03f);
            Button("Stop").GetButton().onClick.Invoke();
            Frames(0.5f);
            Assert.Equal(x, charges.GetChild(0).localPosition.x);

            // Q = It = 2 × 60 = 120 C, then t = Q/I = 200 / 5 = 40 s.
            Assert.Equal("Q = 120.00\\,C", Calc(1, 2f, 60f));
            Assert.Equal("t = 40.00\\,s", Calc(2, 200f, 5f));
            // Q = ne takes one input: 1.6e-19 × 50e20 = 800 C, so the second slider is disabled.
            Assert.Equal("Q = 800.00\\,C", Calc(3, 50f));
            Assert.Equal("Q= (1.60\\times 10^{-19}) \\times (50.00\\times 10^{20})\\,C", Text(0));
            Assert.False(Slider(1).GetSlider().interactable);
        }

        [Fact]
        public void CircuitCurrentGivesTheEightRearrangementsWithTheModelsCircuit()
        {
            Open(3);
            var model = s.Sections[3].GetComponent<Sec4CircuitElectricCurrentController>();
            // Reports which of the three circuit objects is active, in single, series, parallel
            // order.
            bool[] Circuits() => new[] { "Single", "Series", "Parallel" }.Select(n => s.Sections[3].transform.Find(n + "Circuit").gameObject.activeSelf).ToArray();
            // I = E/(R + r) = 12 / (5 + 1) = 2 A. The next three formulas rearrange it: E = 2 × 6
            // = 12 V, R = 12/2 − 1 = 5 Ω and r = 12/2 − 5 = 1 Ω.
            Assert.Equal("I = 2.00\\,A", Calc(0, 12f, 5f, 1f));
            Assert.Equal("I= \\frac{12.00}{5.00+1.00}\\,A", Text(0));
            Assert.Equal(new[] { "12.00 V", "5.00 Ω", "1.00 Ω" }, new[] { "emfText", "resistorText", "internalResistorText" }.Select(n => Label(model, n)));
            Assert.Equal(new[] { true, false, false }, Circuits());
            Assert.Equal("E = 12.00\\,V", Calc(1, 2f, 5f, 1f));
            Assert.Equal("2.00 A", Label(model, "currentText"));
            Assert.Equal("R = 5.00\\,\\Omega", Calc(2, 12f, 2f, 1f));
            Assert.Equal("r = 1.00\\,\\Omega", Calc(3, 12f, 2f, 5f));
            // Terminal voltage V = IR = 2 × 5 = 10 V and lost voltage V' = Ir = 2 × 1 = 2 V. These
            // take two inputs, so the third slider is disabled.
            Assert.Equal("V = 10.00\\,V", Calc(4, 2f, 5f));
            Assert.Equal("V' = 2.00\\,V", Calc(5, 2f, 1f));
            Assert.False(Slider(2).GetSlider().interactable);
            // Series 10 + 5 = 15 Ω and parallel 10 × 10 / 20 = 5 Ω each switch the model to its
            // own circuit.
            Assert.Equal("R_{S} = 15.00\\,\\Omega", Calc(6, 10f, 5f));
            Assert.Equal(new[] { false, true, false }, Circuits());
            Assert.Equal("R_{P} = 5.00\\,\\Omega", Calc(7, 10f, 10f));
            Assert.Equal(new[] { false, false, true }, Circuits());
            Assert.Equal("10.00 Ω", Label(model, "parallelResistor2Text"));
        }

        [Fact]
        public void ElectricPowerGivesTheFourteenWorkAndPowerFormulas()
        {
            Open(4);
            var model = s.Sections[4].GetComponent<Sec5ElectricPowerController>();
            // Shared inputs, which each Calc call passes in the order its formula's sliders
            // expect.
            const float V = 10f, Q = 5f, I = 2f, t = 3f, R = 4f, P = 20f, W = 60f;
            // Worked results: VQ = 50, VIt = 60, I²Rt = 48, V²t/R = 75, Pt = 60, W/t = 20, VQ/t ≈
            // 16.67, IV = 20, I²R = 16, V²/R = 25, P/V = 2, V²/P = 5 and series 4 + 6 = 10.
            var shown = new[]
            {
                Calc(0, V, Q), Calc(1, V, I, t), Calc(2, I, R, t), Calc(3, V, t, R), Calc(4, P, t), Calc(5, W, t), Calc(6, V, Q, t),
                Calc(7, I, V), Calc(8, I, R), Calc(9, V, R), Calc(10, P, V), Calc(11, V, P), Calc(12, R, 6f),
            };
            Assert.Equal(new[]
            {
                "W = 50.00\\,J", "W = 60.00\\,J", "W = 48.00\\,J", "W = 75.00\\,J", "W = 60.00\\,J", "P = 20.00\\,W", "P = 16.67\\,W",
                "P = 20.00\\,W", "P = 16.00\\,W", "P = 25.00\\,W", "I = 2.00\\,A", "R = 5.00\\,\\Omega", "R_{S} = 10.00\\,\\Omega",
            }, shown);
            Assert.True(s.Sections[4].transform.Find("SeriesCircuit").gameObject.activeSelf);
            // Parallel 4 × 6 / 10 = 2.4 Ω brings up the parallel circuit, with 6 Ω as its second
            // resistor.
            Assert.Equal("R_{P} = 2.40\\,\\Omega", Calc(13, R, 6f));
            Assert.True(s.Sections[4].transform.Find("ParallelCircuit").gameObject.activeSelf);
            Assert.Equal("6.00 Ω", Label(model, "parallelResistor2Text"));
            // Going back to V²/R refreshes the model's voltage and resistor labels.
            Calc(9, V, R);
            Assert.Equal(new[] { "10.00 V", "4.00 Ω" }, new[] { "voltageText", "resistorText" }.Select(n => Label(model, n)));
        }

        /// <summary>
        /// Types a value into the first input field, commits it through the end-of-edit event,
        /// clicks the named add button and returns the total line, Text(2).
        /// </summary>
        private string Add(string value, string button = "Add")
        {
            var input = Pool<UIInputFields>()[0].GetInputField();
            input.text = value;
            input.onEndEdit.Invoke(input.text);
            Button(button).GetButton().onClick.Invoke();
            return Text(2);
        }

        /// <summary>
        /// Counts objects whose names start with Resistor anywhere under a panel, hidden ones
        /// included.
        /// </summary>
        private int Resistors(string panel) => s.Sections[5].transform.Find(panel).GetComponentsInChildren<Transform>(true).Count(c => c.name.StartsWith("Resistor"));

        [Fact]
        public void CombinationPagesAddAndRemoveResistorsAndShowTheEquivalent()
        {
            Open(5);
            var model = s.Sections[5].GetComponent<Sec10CombinationofResistorsController>();
            Sub(0);
            Assert.Equal(model.definition, s.Definition.text);

            Sub(1);
            Assert.True(s.Sections[5].transform.Find("SeriesPanel").gameObject.activeSelf);
            Assert.Equal("R_{s} = 0\\,\\Omega", Text(2));
            // Series 10 + 20 = 30 Ω. Remove then takes away the 20, which leaves one resistor of
            // 10 Ω.
            Add("10");
            Assert.Equal("R_{s} = 30.000\\,\\Omega", Add("20"));
            Assert.Equal("R_{s} = R_{1} + R_{2}", Text(0));
            Assert.Equal(2, Resistors("SeriesPanel"));
            Button("Remove").GetButton().onClick.Invoke();
            // Runs frames so the removal is reflected in the total and the count.
            Frames(0.05f);
            Assert.Equal("R_{s} = 10.000\\,\\Omega", Text(2));
            Assert.Equal(1, Resistors("SeriesPanel"));

            Sub(2);
            Assert.Equal(model.defParallelResistor, s.Definition.text);
            Assert.Equal("R_{p} = 0\\,\\Omega", Text(2));
            // Parallel 10 and 40 gives 1/(1/10 + 1/40) = 1/0.125 = 8 Ω, and the second resistor is
            // placed one unit above the first.
            Add("10");
            Assert.Equal("R_{p} = 8.000\\,\\Omega", Add("40"));
            Assert.Equal("\\frac{1}{R_{p}} = \\frac{1}{R_{1}} + \\frac{1}{R_{2}}", Text(0));
            Assert.Equal(2, Resistors("ParallelPanel"));
            Assert.Equal(new Vector3(0f, 1f, 0f), s.Sections[5].transform.Find("ParallelPanel").GetChild(1).localPosition);

            Sub(3);
            // Combined: 5 Ω in series plus 10 and 10 in parallel gives 5 + 5 = 10 Ω, drawn as
            // three resistors.
            Add("5", "Add Series");
            Add("10", "Add Parallel");
            Assert.Equal("R_{eq} = 10.000\\,\\Omega", Add("10", "Add Parallel"));
            Assert.Equal("R_{s} = R_{1}\n\n\\frac{1}{R_{p}} = \\frac{1}{R_{1}} + \\frac{1}{R_{2}}\n\nR_{eq} = R_{s} + R_{p}", Text(0));
            Assert.EndsWith("\\frac{1}{10.000} + \\frac{1}{10.000}\nR_{p} = 5.000\\,\\Omega", Text(1));
            Assert.Equal(3, Resistors("CombinedPanel"));
        }

        [Fact]
        public void AValueTheModelRefusesIsDroppedAndTheCombinedBranchesStopAtThree()
        {
            Open(5);
            Sub(1);
            // Adding 1 to 7 totals 1 + … + 6 = 21 Ω with six resistors, so the seventh value is
            // refused and dropped.
            for (int i = 1; i <= 7; i++) Add(i.ToString());
            Assert.Equal("R_{s} = 21.000\\,\\Omega", Text(2));
            Assert.Equal(6, Resistors("SeriesPanel"));

            Sub(3);
            // Four series resistors of 2 give 6 Ω with three drawn, so the fourth is refused.
            // Remove Parallel, with no parallel branch present, leaves the count at three.
            for (int i = 0; i < 4; i++) Add("2", "Add Series");
            Assert.Equal("R_{eq} = 6.000\\,\\Omega", Text(2));
            Assert.Equal(3, Resistors("CombinedPanel"));
            Button("Remove Parallel").GetButton().onClick.Invoke();
            Assert.Equal(3, Resistors("CombinedPanel"));
        }
    }
}
