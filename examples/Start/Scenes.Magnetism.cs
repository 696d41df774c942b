/*
 * Builds the magnetism chapter screen by reflection. Each section gets the model type listed at
 * its index, and FillModel then creates a named child for every serialized Unity-object field of
 * that model, recursing into the components it adds. Section names, model types and sub-section
 * keys all share one index order. After filling, a few of the created children are repositioned,
 * rotated, reparented or hidden before the root is woken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Utilities;

namespace Start
{
    /// <summary>
    /// The magnetism chapter screen (HSC Physics part 2, chapter 4): the chapter scaffolding, one
    /// content section per section with its model, and the sub-section buttons each section's
    /// configuration indexes.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The index of each name here is also its key in MagnetismSubSections and its slot in
        /// MagnetismModels.
        /// </summary>
        public static readonly List<string> MagnetismSections = new List<string>
        {
            "Oersted's Experiment", "Magnetic Field", "Direction of the Electromagnetic Force", "Biot-Savart Law",
            "Applications of the Biot-Savart Law", "Ampere's Law", "Lorentz Force", "Hall Effect", "Force on a Conductor",
            "Torque on a Current Loop", "Orbital Motion of the Electron", "Electron Spin", "Magnetic Dipole",
            "Magnetic Induction", "Electromagnetic Induction", "Elements of the Earth's Field", "Magnetic Materials",
            "Magnetic Domains", "Hysteresis", "Electromagnet", "Permanent Magnet"
        };

        /// <summary>
        /// The entry at index 12 (Magnetic Dipole) is null, so that section gets no model.
        /// </summary>
        private static readonly Type[] MagnetismModels =
        {
            typeof(Sec1OerstedExperimentController), typeof(Sec2MagneticFieldController), typeof(Sec3MagnitudeDirectionEMFController),
            typeof(Sec4BiotSavartLawController), typeof(Sec5ApplicationofBiotSavartLawController), typeof(Sec6AmperesLawController),
            typeof(Sec7LorentzForceController), typeof(Sec8HallEffectController), typeof(Sec9ForceonConductorinEMFController),
            typeof(Sec10TorqueonSmallCurrentLoopinMFController), typeof(Sec11MagneticFieldOrbitalMotionElectronController),
            typeof(Sec12ElectronSpinandMagneticFieldController), null, typeof(Sec14MagneticInductionController),
            typeof(Sec15ElectromagneticInductionController), typeof(Sec16ElementsOfEarthsMagneticFieldController),
            typeof(Sec17ClassificationofMagneticMaterialsController), typeof(Sec18MagneticDomainController),
            typeof(Sec19HysteresisLoopController), typeof(Sec20ElectromagnetController), typeof(Sec21PermanentMagnetController)
        };

        /// <summary>
        /// Keys are section indexes, so 3 is Biot-Savart Law. Sections not listed here get a single
        /// Definition sub-section.
        /// </summary>
        private static readonly Dictionary<int, string[]> MagnetismSubSections = new Dictionary<int, string[]>
        {
            [2] = new[] { "Fleming's Left-Hand Rule", "Maxwell's Corkscrew Rule" },
            [3] = new[] { "Definition", "Curved Wire", "Straight Wire", "Round Loop" },
            [4] = new[] { "Straight Wire", "Circular Loop" },
            [15] = new[] { "Definition", "Declination", "Inclination", "Horizontal Component" },
            [16] = new[] { "Definition", "Diamagnetic", "Paramagnetic", "Ferromagnetic", "Antiferromagnetic", "Ferrimagnetic" }
        };

        public static ChapterScreen<PhysHSCPart2Ch4UIDocManager> MagnetismChapter()
        {
            var subSections = MagnetismSections.Select((name, i) => new SubSectionInfo
            {
                sectionName = name,
                subSectionNames = (MagnetismSubSections.TryGetValue(i, out var names) ? names : new[] { "Definition" }).ToList()
            }).ToList();
            var screen = Chapter<PhysHSCPart2Ch4UIDocManager>("Magnetic Effects of Current and Magnetism", MagnetismSections, subSections);
            Wire.Set(screen.Manager, "uiManagerSubSectionHandler", screen.SubSections);

            for (int i = 0; i < MagnetismModels.Length; i++)
            {
                // Null entries are skipped, so that section object is left without a model.
                if (MagnetismModels[i] != null) FillModel(screen.Sections[i].AddComponent(MagnetismModels[i]), screen.Sections[i]);
            }

            // The scene's layout where the models rely on it: iron within the magnet's reach,
            // domains each their own way, magnet and overlays off until asked for.
            var sections = screen.Sections;
            // These lookups use the child names FillModel gave to the model fields. Renaming a
            // model field breaks the Find, and the chained call would then throw.
            sections[13].transform.Find("ferroMagnets1").position = new Vector3(2f, 0f, 0f);
            sections[13].transform.Find("ferroMagnets2").position = new Vector3(6f, 0f, 0f);
            for (int i = 0; i < 3; i++)
                sections[17].transform.Find("domains" + i).localRotation = Quaternion.Euler(0f, 0f, 100f * i + 45f);
            foreach (var (section, arrow, point) in new[] { (5, "fieldArrow", "calculationPoint"), (10, "fieldArrow", "calculationPoint"),
                         (11, "fieldArrow", "calculationPoint"), (15, "EarthMagneticFieldOnSphere/fieldArrow", "EarthMagneticFieldOnSphere/observationPoint") })
                sections[section].transform.Find(arrow).SetParent(sections[section].transform.Find(point), false);
            foreach (var (section, name) in new[] { (7, "magnet"), (17, "magnet"), (18, "vacuumLine"), (20, "fieldLines"), (20, "forceDirections") })
                sections[section].transform.Find(name).gameObject.SetActive(false);

            Wake(screen.Root);
            return screen;
        }

        /// <summary>Gives each object field of a model an object named after it (three for an array), models in turn filled.</summary>
        private static void FillModel(Component model, GameObject parent)
        {
            // Without walking base types, this call returns private fields declared on base
            // classes only if they are visible to the derived type.
            foreach (FieldInfo f in model.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                // For an array field the element type decides what gets made, so a Transform[]
                // becomes three child transforms.
                Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
                // Array fields get three objects named with an index suffix (name0, name1, name2).
                // Other fields get one object named after the field.
                var made = Enumerable.Range(0, f.FieldType.IsArray ? 3 : 1).Select(i =>
                {
                    var go = Wire.Child(parent, f.FieldType.IsArray ? f.Name + i : f.Name);
                    if (type == typeof(GameObject)) return (object)go;
                    if (type == typeof(Transform)) return go.transform;
                    // Any other Unity type is added as a component on the child and filled in
                    // turn, so nested models get their own children.
                    var part = go.AddComponent(type);
                    FillModel(part, go);
                    return part;
                }).ToArray();
                // Unlike Fill, this replaces any value already in the field.
                if (!f.FieldType.IsArray) f.SetValue(model, made[0]);
                else
                {
                    // An object[] cannot be assigned to a typed array field, so the items are
                    // copied into a new array of the element type.
                    var array = Array.CreateInstance(type, made.Length);
                    Array.Copy(made, array, made.Length);
                    f.SetValue(model, array);
                }
            }
        }
    }
}
