/*
 * Builds several stand-alone lab screens on top of Simulation, which creates each lab's root and
 * its named field objects before the per-lab callback runs. The callbacks then rearrange or add
 * what each lab needs: EnergyLab regroups inputs and sliders into rows and fills the mode
 * dropdown, and PressureLab gathers controls into group objects. The other labs set meshes,
 * cameras, buttons and dropdown options. VectorLab is built by hand instead, from a root, an
 * orthographic camera and two vectors made by Vector, with several helper components pointed at
 * those vectors' spheres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OurProject._TALTANOR.Scripts.Physics.Chapter4;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The energy, pressure, river-crossing and vector labs. As in the motion screens, each field
    /// gets an object named after it.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>A lab whose inputs and sliders sit in rows ("RowM" holds inputM and sliderM), as its panel groups them.</summary>
        public static T EnergyLab<T>(Action<T> wire, params string[] modes) where T : MonoBehaviour => Simulation<T>(lab =>
        {
            var root = lab.gameObject;
            foreach (Transform c in root.transform)
            {
                // The key is the part of the name after the prefix, so inputMass and sliderMass
                // both give Mass. Children with any other name are left where they are.
                string key = c.name.StartsWith("input") ? c.name.Substring(5) : c.name.StartsWith("slider") ? c.name.Substring(6) : null;
                if (key == null) continue;
                // Looking the row up first means an input and a slider with the same key share one
                // RowMass object rather than making two.
                Transform row = root.transform.Find("Row" + key) ?? Wire.Child(root, "Row" + key).transform;
                // Passing false keeps the control's local position, rotation and scale instead of
                // its world placement.
                c.SetParent(row, false);
            }
            // The modes go to modeDropdown here, not through Simulation's modes parameter, which
            // fills problemMode.
            Dropdown((TMP_Dropdown)Wire.Get(lab, "modeDropdown"), modes);
            // The lab-specific callback runs after the rows exist, so it sees the regrouped
            // hierarchy.
            wire?.Invoke(lab);
        });

        public static PotentialEnergyUpwards PotentialEnergyLab() => EnergyLab<PotentialEnergyUpwards>(
            lab => lab.ballObject = Wire.Child(lab.gameObject, "Ball"),
            "At time t", "At max height", "At half height", "At height h", "At speed v");

        /// <summary>The work lab: a model and background per example; the car's body leans as it moves.</summary>
        public static WorkEnergyPower WorkLab() => EnergyLab<WorkEnergyPower>(lab =>
        {
            var root = lab.gameObject;
            // Each example pairs a model child with a background child named after it, for example
            // Car and CarBackground.
            WorkEnergyPower.ModeScene Pair(string name) => new WorkEnergyPower.ModeScene { model = Wire.Child(root, name), background = Wire.Child(root, name + "Background") };
            lab.carScene = Pair("Car");
            lab.ballScene = Pair("Ball");
            lab.trainScene = Pair("Train");
            lab.boxScene = Pair("Box");
            // Only the car's model gets the lean component. Its CarBody child is the transform it
            // is given, and the lab itself is set as its simulator.
            var tilt = lab.carScene.model.AddComponent<CarBodyTiltOnMove>();
            Wire.Set(tilt, "carBody", Wire.Child(lab.carScene.model, "CarBody").transform);
            tilt.simulator = lab;
        }, "Car", "Ball", "Train", "Box");

        /// <summary>The boat on the near bank; the river's water scrolls on its own between x = 0 and 40.</summary>
        public static BoatSimulation RiverCrossing() => Simulation<BoatSimulation>(boat =>
        {
            var water = (RiverScrollers)Wire.Get(boat, "RiverScroller");
            // The water is detached from the boat's root before its world position is set, so it
            // no longer moves with the boat's object.
            water.transform.SetParent(null);
            // An x of 20 places the water midway between its start at 0 and its positive reset at
            // 40.
            water.transform.position = new Vector3(20f, -0.5f, 6f);
            water.startPositionX = 0f;
            water.PositiveResetPositionX = 40f;
            water.negetiveResetPositionX = -1f;
        });

        /// <summary>A block on a platform (PressureSim or PressureSim1): the controls in their groups, three shapes, three unknowns.</summary>
        public static T PressureLab<T>() where T : MonoBehaviour => Simulation<T>(lab =>
        {
            var root = lab.gameObject;
            void Group(string group, params string[] members)
            {
                var g = Wire.Child(root, group);
                // Each member is looked up by field name on the lab and moved under the group,
                // keeping its local layout.
                foreach (string m in members) ((Component)Wire.Get(lab, m)).transform.SetParent(g.transform, false);
                // The group object is stored back into the lab field that has the same name as the
                // group, for example groupDim1.
                Wire.Set(lab, group, g);
            }
            Group("groupMassForce", "inputMass", "sliderMass", "inputForce", "sliderForce");
            Group("groupDim1", "labelDim1", "inputDim1", "sliderDim1");
            Group("groupDim2", "labelDim2", "inputDim2", "sliderDim2");
            Group("groupPressure", "inputPressure", "sliderPressure");
            // These meshes carry only a name and no geometry.
            Wire.Set(lab, "meshCube", new Mesh { name = "Cube" });
            Wire.Set(lab, "meshCylinder", new Mesh { name = "Cylinder" });
            Dropdown((TMP_Dropdown)Wire.Get(lab, "shapeDropdown"), "Square", "Rectangle", "Cylinder");
            Dropdown((TMP_Dropdown)Wire.Get(lab, "calcModeDropdown"), "Pressure", "Force", "Dimension");
        });

        public static LiquidPressure LiquidLab() => Simulation<LiquidPressure>(lab =>
        {
            // As in PressureLab, these meshes are empty apart from their names.
            lab.meshCube = new Mesh { name = "Cube" };
            lab.meshCylinder = new Mesh { name = "Cylinder" };
            lab.waterPourSpriteObj = Wire.Child(lab.gameObject, "WaterPour");
            Dropdown(lab.calcModeDropdown, "Pressure", "Height", "Density");
        });

        /// <summary>The camera tagged MainCamera, at z = -10 looking along +z.</summary>
        public static Camera MainCamera(GameObject parent, bool orthographic)
        {
            var cam = Wire.Add<Camera>(parent, "Main Camera");
            // The MainCamera tag is what Camera.main looks up.
            cam.gameObject.tag = "MainCamera";
            cam.orthographic = orthographic;
            cam.transform.position = new Vector3(0f, 0f, -10f);
            return cam;
        }

        /// <summary>A weight that the mouse drags (with a camera to see it).</summary>
        public static SimpleDragWeight DragWeightLab() => Simulation<SimpleDragWeight>(w => MainCamera(w.gameObject, false).transform.SetParent(null));

        /// <summary>TMP's dropdown sample: one dropdown starts on its first option, the other on its placeholder.</summary>
        public static DropdownSample DropdownSampleScreen() => Simulation<DropdownSample>(d =>
        {
            var plain = (TMP_Dropdown)Wire.Get(d, "dropdownWithoutPlaceholder");
            var picked = (TMP_Dropdown)Wire.Get(d, "dropdownWithPlaceholder");
            Dropdown(plain, "Option A", "Option B", "Option C");
            Dropdown(picked, "Option A", "Option B", "Option C");
            // Only the second dropdown gets a placeholder text, and the first has none.
            picked.placeholder = Wire.Add<TextMeshProUGUI>(picked.gameObject, "Placeholder");
            // A value of -1 selects no option, so the placeholder shows. SetValueWithoutNotify
            // keeps onValueChanged from firing during setup.
            picked.SetValueWithoutNotify(-1);
            Wire.Add<Button>(d.gameObject, "SubmitButton").onClick.AddListener(d.OnButtonClick);
        });

        /// <summary>The 2D vector calculator: four typed components, four operation buttons.</summary>
        public static GraphSystems VectorCalculator() => Simulation<GraphSystems>(g =>
        {
            // Applies the same setup as MainCamera to the calculator's own camera: tagged,
            // orthographic and at z = -10.
            g.MainCamera.gameObject.tag = "MainCamera";
            g.MainCamera.orthographic = true;
            g.MainCamera.transform.position = new Vector3(0f, 0f, -10f);
            Wire.Add<Button>(g.gameObject, "AddButton").onClick.AddListener(g.OnAddButtonClicked);
            Wire.Add<Button>(g.gameObject, "SubtractButton").onClick.AddListener(g.OnSubtractButtonClicked);
            Wire.Add<Button>(g.gameObject, "DotButton").onClick.AddListener(g.OnDotProductButtonClicked);
            Wire.Add<Button>(g.gameObject, "CrossButton").onClick.AddListener(g.OnCrossProductButtonClicked);
        });

        /// <summary>
        /// The vector screen: two draggable vectors A (0,0)→(2,1) and B (0,0)→(-1,3) with arrow
        /// heads and labels, the dimension buttons, three coloured vector points, a connector, a 3D
        /// line, the A − B marker and the zooming grid.
        /// </summary>
        public static GameObject VectorLab()
        {
            var root = Root("VectorLab");
            MainCamera(root, true);
            // One arrow-head object serves as the arrowPrefab for both vectors.
            var arrow = FrameLoop.AsPrefab(new GameObject("ArrowHead"));
            Wire.Add<SpriteRenderer>(arrow, "Sprite");
            // Both vectors start at their own local origin, and their end spheres sit at (2, 1)
            // and (-1, 3).
            var a = Vector(root, "VectorA", new Vector3(2f, 1f, 0f), Color.red, arrow);
            var b = Vector(root, "VectorB", new Vector3(-1f, 3f, 0f), Color.blue, arrow);

            var display = root.AddComponent<CoordinateDisplayManager>();
            display.button1D = Wire.Add<Button>(root, "1D");
            display.button2D = Wire.Add<Button>(root, "2D");
            display.button3D = Wire.Add<Button>(root, "3D");

            var point = FrameLoop.AsPrefab(new GameObject("VectorPoint"));
            // The point prefab carries a VectorPoint and a SpriteRenderer for the VectorManager to
            // use.
            point.AddComponent<VectorPoint>();
            point.AddComponent<SpriteRenderer>();
            var manager = Wire.Add<VectorManager>(root, "VectorPoints");
            manager.vectorPointPrefab = point;
            manager.dimension1Button = Wire.Add<Button>(root, "Dim1");
            manager.dimension2Button = Wire.Add<Button>(root, "Dim2");
            manager.dimension3Button = Wire.Add<Button>(root, "Dim3");

            var connector = Wire.Add<ConnectPointsWithLineRenderer>(root, "Connector");
            // The connector and the 3D line both reach from A's start sphere to B's end sphere, so
            // they depend on those two spheres.
            connector.targetPoint = a.sphere2;
            connector.pointsToConnect = new List<Transform> { a.sphere1, b.sphere2 };
            connector.vectorColor = Color.green;

            var line3d = Wire.Add<Linerender3d>(root, "Line3D");
            line3d.startPoint = a.sphere1;
            line3d.endPoint = b.sphere2;
            // The 3D line takes a Cinemachine camera as its mainCamera, sized to 5 units and
            // placed at z = -10 like the main camera.
            line3d.mainCamera = Wire.Add<CinemachineCamera>(root, "VirtualCamera");
            line3d.mainCamera.Lens.OrthographicSize = 5f;
            line3d.mainCamera.transform.position = new Vector3(0f, 0f, -10f);

            var sum = Wire.Add<VectorAddition>(root, "APlusB");
            sum.vectorA = a.sphere2;
            sum.vectorB = b.sphere2;

            var grid = Wire.Add<InfiniteZoomGrids>(root, "Grid");
            grid.zoomInButton = Wire.Add<Button>(root, "ZoomIn");
            grid.zoomOutButton = Wire.Add<Button>(root, "ZoomOut");
            grid.resetButton = Wire.Add<Button>(root, "ZoomReset");
            // Wake runs only after every field above has been set.
            return Wake(root);
        }

        /// <summary>
        /// Builds one vector on a single object: a LineRendererControllerr with start and end
        /// spheres, four text labels and a LineWithArrows that shares the arrow prefab.
        /// </summary>
        private static LineRendererControllerr Vector(GameObject root, string name, Vector3 end, Color color, GameObject arrow)
        {
            var v = Wire.Add<LineRendererControllerr>(root, name);
            var go = v.gameObject;
            v.vectorColor = color;
            v.sphere1 = Sphere(go, name + ".Start", Vector3.zero);
            v.sphere2 = Sphere(go, name + ".End", end);
            v.coordinateTextA = Wire.Add<TextMeshProUGUI>(go, name + ".LabelA");
            v.coordinateTextB = Wire.Add<TextMeshProUGUI>(go, name + ".LabelB");
            v.startPosText = Wire.Add<TextMeshProUGUI>(go, name + ".StartName");
            v.endPosText = Wire.Add<TextMeshProUGUI>(go, name + ".EndName");
            v.startposString = "O";
            // The end label is the last character of the name, so VectorA gives A and VectorB
            // gives B. The start label is always O.
            v.endposString = name.Substring(name.Length - 1);
            var arrows = Wire.Add<LineWithArrows>(go, name + ".Arrow");
            // The arrow drawer takes whatever LineRenderer is on the vector's object at this
            // point.
            arrows.lineRenderer = go.GetComponent<LineRenderer>();
            arrows.arrowPrefab = arrow;
            arrows._canvas = Wire.Child(go, name + ".Canvas");
            return v;
        }

        private static Transform Sphere(GameObject parent, string name, Vector3 at)
        {
            // Each sphere is a child carrying a SphereCollider, positioned relative to the
            // vector's object.
            var s = Wire.Add<SphereCollider>(parent, name).transform;
            s.localPosition = at;
            return s;
        }
    }
}
