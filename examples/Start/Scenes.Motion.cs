/*
 * Provides the generic Simulation builder shared by the motion and lab screens, along with graph,
 * dropdown and gravity-choice helpers. Simulation makes a root named after the type and adds the
 * simulation component. Fill then walks its serialized fields, creating a named child for each
 * empty reference and recursing into PhysicsProperty groups. An optional mode list fills the
 * problemMode dropdown, and the caller's callback runs after filling but before the root is woken,
 * so it can use and rearrange the filled objects. CarLesson is one such callback, adding wheels,
 * equations, a camera rig and a scrolling road.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _TALTANOR.Script.Physic.Chapter2Motion;
using _TALTANOR.Script.Physic.Chapter2Motion.DistanceAndTime;
using OurProject._TALTANOR.Scripts.Physics.Chapter2;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The motion chapter's simulation screens. Each field of the simulation gets an object named
    /// after it, as the scene's panels give it; moving bodies stand at z = 2 as authored.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Every Transform field that Fill creates is placed at this world position.
        /// </summary>
        public static readonly Vector3 Authored = new Vector3(0f, 0f, 2f);

        public static T Simulation<T>(Action<T> wire = null, params string[] modes) where T : MonoBehaviour
        {
            var root = Root(typeof(T).Name);
            var sim = root.AddComponent<T>();
            // The empty prefix means top-level fields keep their plain names.
            Fill(sim, root, "");
            // problemMode is read as a TMP_Dropdown, and the modes are appended in the given
            // order.
            if (modes.Length > 0) Dropdown((TMP_Dropdown)Wire.Get(sim, "problemMode"), modes);
            // The callback runs after Fill and before Wake, so it can read filled fields and add
            // to them.
            wire?.Invoke(sim);
            Wake(root);
            return sim;
        }

        public static T CarLesson<T>() where T : BaseMotionPhysicsOptimized => Simulation<T>(lesson =>
        {
            var go = lesson.gameObject;
            // Fill has already created carTransform at Authored, and the wheels are added under
            // it.
            var car = (Transform)Wire.Get(lesson, "carTransform");
            Wire.Set(lesson, "carWheels", new[] { Wire.Child(car.gameObject, "WheelFront").transform, Wire.Child(car.gameObject, "WheelBack").transform });
            Wire.Set(lesson, "equations", Enumerable.Range(0, 4).Select(i => Wire.Child(go, "Equation" + i)).ToArray());
            var rig = go.AddComponent<CarCameraRig>();
            var pivot = Wire.Child(go, "CameraPivot");
            Wire.Set(rig, "pivot", pivot.transform);
            Wire.Set(rig, "target", car);
            // Two Cinemachine cameras are created under the pivot, chase first and side second.
            Wire.Set(rig, "presets", new[] { Wire.Add<CinemachineCamera>(pivot, "ChaseCamera"), Wire.Add<CinemachineCamera>(pivot, "SideCamera") });
            var scenery = Wire.Add<InfiniteRoadController>(go, "Scenery");
            scenery.car = car;
            // Range(-1, 3) yields -1, 0 and 1, so the verges sit at x = -10, 0 and 10, all at z =
            // 4.
            scenery.roadSegments = Enumerable.Range(-1, 3).Select(i =>
            {
                var piece = Wire.Child(scenery.gameObject, "Verge" + i).transform;
                piece.position = new Vector3(10f * i, 0f, 4f);
                return piece;
            }).ToArray();
            ((Button)Wire.Get(lesson, "restartButton")).onClick.AddListener(scenery.ResetRoad);
        }, "Mode 0", "Mode 1", "Mode 2", "Mode 3");

        public static PhysicsLabController GravityChoice()
        {
            var root = Root("Lab");
            var lab = root.AddComponent<PhysicsLabController>();
            Wire.Set(lab, "infoText", Wire.Add<TextMeshProUGUI>(root, "GravityInfo"));
            var dropdown = Wire.Add<TMP_Dropdown>(root, "GravityDropdown");
            Dropdown(dropdown, "Earth (9.8)", "Moon (1.62)", "Mars (3.71)", "Space");
            // The dropdown's own GravityDropdownTMP component is what links it to the lab.
            Wire.Set(dropdown.gameObject.AddComponent<GravityDropdownTMP>(), "physicsLabController", lab);
            Wake(root);
            return lab;
        }

        public static GraphVisualizer DistanceGraph(GameObject parent, string name)
        {
            var graph = Wire.Add<GraphVisualizer>(parent, name);
            var box = (RectTransform)graph.transform;
            // The graph area is 600 by 300, and the same rect serves as its container.
            box.sizeDelta = new Vector2(600f, 300f);
            graph.graphContainer = box;
            graph.curveRenderer = Wire.Add<LineRenderer>(graph.gameObject, "Curve");
            graph.currentPoint = (RectTransform)Wire.Add<Image>(graph.gameObject, "CurrentPoint").transform;
            graph.labelTemplateX = Wire.Add<TextMeshProUGUI>(graph.gameObject, "LabelX").gameObject;
            graph.labelTemplateY = Wire.Add<TextMeshProUGUI>(graph.gameObject, "LabelY").gameObject;
            graph.horizontalLineTemplate = Wire.Add<Image>(graph.gameObject, "GridLine").gameObject;
            graph.verticalTickTemplate = Wire.Add<Image>(graph.gameObject, "Tick").gameObject;
            return graph;
        }

        public static VelocityGraphUI VelocityGraph(GameObject parent, string name)
        {
            var graph = Wire.Add<VelocityGraphUI>(parent, name);
            var box = (RectTransform)graph.transform;
            // The graph uses the same 600 by 300 area as DistanceGraph.
            box.sizeDelta = new Vector2(600f, 300f);
            graph.graphContainer = box;
            graph.labelTemplateX = Wire.Add<TextMeshProUGUI>(graph.gameObject, "LabelX").gameObject;
            graph.labelTemplateY = Wire.Add<TextMeshProUGUI>(graph.gameObject, "LabelY").gameObject;
            graph.horizontalLineTemplate = Wire.Add<Image>(graph.gameObject, "GridLine").gameObject;
            graph.verticalTickTemplate = Wire.Add<Image>(graph.gameObject, "Tick").gameObject;
            graph.mainLine = (RectTransform)Wire.Add<Image>(graph.gameObject, "MainLine").transform;
            graph.currentPoint = (RectTransform)Wire.Add<Image>(graph.gameObject, "CurrentPoint").transform;
            graph.startPoint = (RectTransform)Wire.Add<Image>(graph.gameObject, "StartPoint").transform;
            graph.endPoint = (RectTransform)Wire.Add<Image>(graph.gameObject, "EndPoint").transform;
            return graph;
        }

        public static void Dropdown(TMP_Dropdown dropdown, params string[] options) =>
            dropdown.AddOptions(options.ToList());

        /// <summary>Gives each empty serialized reference an object named after its field.</summary>
        private static void Fill(object target, GameObject root, string prefix)
        {
            // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly
            // at each level means private serialized fields on base classes are reached, each
            // once.
            for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields or those marked SerializeField are filled.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    string name = prefix + f.Name;
                    if (f.FieldType == typeof(PhysicsProperty))
                    {
                        // An existing PhysicsProperty is kept and filled in place. Its fields get
                        // names prefixed with its own, so field slider inside speed becomes
                        // speed.slider.
                        var prop = (PhysicsProperty)f.GetValue(target) ?? new PhysicsProperty();
                        Fill(prop, root, name + ".");
                        f.SetValue(target, prop);
                    }
                    else if (f.GetValue(target) as UnityEngine.Object) continue;
                    else if (f.FieldType == typeof(VelocityGraphUI)) f.SetValue(target, VelocityGraph(root, name));
                    else if (f.FieldType == typeof(Transform))
                    {
                        // Each Transform field gets a bare child placed at Authored in world
                        // space.
                        var body = Wire.Child(root, name);
                        body.transform.position = Authored;
                        f.SetValue(target, body.transform);
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                        f.SetValue(target, Wire.Child(root, name).AddComponent(f.FieldType));
                }
            }
        }
    }
}
