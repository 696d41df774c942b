/*
 * Builds the current-electricity chapter screen in code. Chapter supplies the shared scaffolding,
 * and a model controller is then added to each of the six section objects and linked by field name
 * through Wire.Set. Each section also gets its formula options through Formulas. The last
 * section's three resistor panels are gathered into a list that its sub-section info already
 * holds. Wake runs on the root only after all of this wiring is done.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Start
{
    /// <summary>
    /// The current-electricity chapter screen: the chapter scaffolding, the six section models
    /// and each section's formula options and sub-sections.
    /// </summary>
    public static partial class Scenes
    {
        public static ChapterScreen<PhysTALTANORCh11UIDocManager> CurrentElectricity()
        {
            // The sub-section entries below index these names, so the two lists must keep the same
            // order.
            var names = new List<string> { "Resistance", "Ohm's Law", "Electric Current", "Circuit Current", "Electric Power", "Combination of Resistors" };
            var panels = new List<GameObject>();
            var subSections = new List<SubSectionInfo>
            {
                Sub(names[0], "Resistance", "Effect of Temperature", "Model"),
                Sub(names[1], "Ohm's Law"),
                Sub(names[2], "Electric Current"),
                Sub(names[3], "Circuit Current"),
                Sub(names[4], "Electric Power"),
                Sub(names[5], "Combination", "Series", "Parallel", "Combined"),
            };
            // The list is still empty at this point. Resistors later adds the series, parallel and
            // combined panels to this same list object, so the sub-section info ends up holding
            // all three in that order.
            subSections[5].subSectionPanels = panels;
            var screen = Chapter<PhysTALTANORCh11UIDocManager>("Current Electricity", names, subSections);
            Wire.Set(screen.Manager, "uiManagerSubSectionHandler", screen.SubSections);
            var s = screen.Sections;

            var resistance = s[0].AddComponent<Sec1EffectofTemperatureonResistanceController>();
            Wire.Set(resistance, "cable", Wire.Child(s[0], "Cable").transform);
            var heat = Wire.Child(s[0], "HeatSource");
            // The heat source starts hidden, and the button's listener below is what turns it on.
            heat.SetActive(false);
            Wire.Set(resistance, "heatSource", heat);
            Wire.Add<Button>(s[0], "HeatSourceButton").onClick.AddListener(() => resistance.SetHeatsourceActive(true));
            Labels(resistance, "formulaText", "resistivityText", "resistanceText");
            Formulas(s[0], "R = \\rho\\frac{l}{A}", "R = \\rho\\frac{l}{\\pi r^2}", "A = \\frac{\\rho l}{R}", "r = \\sqrt{\\frac{\\rho l}{\\pi R}}", "l = \\frac{RA}{\\rho}", "\\rho = \\frac{RA}{l}");

            var ohm = s[1].AddComponent<Sec8OhmsLawController>();
            Wire.Set(ohm, "needle", Wire.Child(s[1], "VoltmeterNeedle").transform);
            Labels(ohm, "resistanceText");
            Formulas(s[1], "R = \\frac{V}{I}", "I = \\frac{V}{R}", "V = IR");

            var current = s[2].AddComponent<Sec3ElectricCurrentController>();
            var wire = Wire.Child(s[2], "Wire");
            // Five charges sit along the wire 2 units apart in local x, so Charge0 is at 0 and
            // Charge4 is at 8.
            var charges = new Transform[5];
            for (int i = 0; i < charges.Length; i++)
            {
                charges[i] = Wire.Child(wire, "Charge" + i).transform;
                charges[i].localPosition = new Vector3(2f * i, 0f, 0f);
            }
            Wire.Set(current, "charges", charges);
            Formulas(s[2], "I = \\frac{Q}{t}", "Q = It", "t = \\frac{Q}{I}", "Q = ne");

            var circuit = s[3].AddComponent<Sec4CircuitElectricCurrentController>();
            // The circuit and power sections share the same three circuits and labels. Only the
            // voltage label's field name differs: emfText here and voltageText for power.
            Circuits(circuit, "emfText");
            Formulas(s[3], "I = \\frac{E}{R+r}", "E = I(R+r)", "R = \\frac{E}{I} - r", "r = \\frac{E}{I} - R", "V = IR", "V' = Ir", "R_S = R_1 + R_2", "R_P = \\frac{R_1R_2}{R_1+R_2}");

            var power = s[4].AddComponent<Sec5ElectricPowerController>();
            Circuits(power, "voltageText");
            Formulas(s[4], "W = VQ", "W = VIt", "W = I^2Rt", "W = \\frac{V^2t}{R}", "W = Pt", "P = \\frac{W}{t}", "P = \\frac{VQ}{t}",
                "P = VI", "P = I^2R", "P = \\frac{V^2}{R}", "I = \\frac{P}{V}", "R = \\frac{V^2}{P}", "R_S = R_1 + R_2", "R_P = \\frac{R_1R_2}{R_1+R_2}");

            var combination = s[5].AddComponent<Sec10CombinationofResistorsController>();
            // One resistor object serves as the resistorPrefab for all three combination panels.
            var resistor = new GameObject("Resistor");
            FrameLoop.AsPrefab(resistor);
            var series = Resistors<SeriesConnectionsOfResistors>(s[5], panels, "SeriesPanel", resistor);
            var parallel = Resistors<ParallelConnectionsOfResistors>(s[5], panels, "ParallelPanel", resistor);
            var combined = Resistors<ParallelSeriesCombinationResistorController>(s[5], panels, "CombinedPanel", resistor);
            // The combined controller gets no resistorHolder from Resistors, so its series and
            // parallel branch holders are wired here instead.
            Wire.Set(combined, "seriesHolder", Wire.Child(combined.gameObject, "SeriesBranch").transform);
            Wire.Set(combined, "parallelHolder", Wire.Child(combined.gameObject, "ParallelBranch").transform);
            Wire.Set(combination, "seriesConnectionsOfResistors", series);
            Wire.Set(combination, "parallelConnectionsOfResistors", parallel);
            Wire.Set(combination, "parallelSeriesCombinationResistorController", combined);
            Wake(screen.Root);
            return screen;
        }

        /// <summary>
        /// The first name becomes the section, and the rest become its sub-section list in the
        /// given order.
        /// </summary>
        private static SubSectionInfo Sub(string section, params string[] subSections) =>
            new SubSectionInfo { sectionName = section, subSectionNames = subSections.ToList() };

        // Each formula option shows the formula itself as its one step.
        private static void Formulas(GameObject section, params string[] formulas) =>
            AddFormulas(section, formulas, formulas.Select(f => new[] { f }).ToArray());

        // A 3D label on the model for each named field.
        private static void Labels(Component model, params string[] fields)
        {
            // Each field gets a TextMeshPro child named exactly as the field, for example
            // resistanceText, and the label is stored back into that field.
            foreach (var field in fields) Wire.Set(model, field, Wire.Add<TextMeshPro>(model.gameObject, field));
        }

        // The single, series and parallel circuits, and a label per value.
        private static void Circuits(Component model, string voltageField)
        {
            // The children are named SingleCircuit, SeriesCircuit and ParallelCircuit and are
            // stored as the circuits array in that order.
            Wire.Set(model, "circuits", new[] { "Single", "Series", "Parallel" }.Select(n => Wire.Child(model.gameObject, n + "Circuit")).ToArray());
            Labels(model, "resistorText", "seriesResistor2Text", "parallelResistor1Text", "parallelResistor2Text", "internalResistorText", voltageField, "currentText");
        }

        // A sub-page panel, hidden until its sub-button, holding a resistor model.
        private static T Resistors<T>(GameObject section, List<GameObject> panels, string name, GameObject resistor) where T : Component
        {
            var panel = Wire.Child(section, name);
            // Each panel starts inactive.
            panel.SetActive(false);
            // Adding the panel here is what fills the list held by subSections[5]. The call order
            // in CurrentElectricity therefore decides the panel order.
            panels.Add(panel);
            var model = panel.AddComponent<T>();
            Wire.Set(model, "resistorPrefab", resistor);
            // The combined controller is left out here because it holds its resistors under its
            // own two branch holders.
            if (!(model is ParallelSeriesCombinationResistorController)) Wire.Set(model, "resistorHolder", panel.transform);
            return model;
        }
    }
}
