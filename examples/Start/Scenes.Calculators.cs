/*
 * Builds the calculator and drawing screens in code, each under its own root, and returns the main
 * component so a caller can drive it. Calculator<T> finds T's public fields whose type is T's
 * nested Var class by reflection and gives each one a slider and an input field named after the
 * field. The graph, vector and board builders attach fixed children and pass them to named fields
 * through Wire.Set, or assign public members directly. Each screen builder ends with Wake(root).
 */
using System;
using System.Reflection;
using Drawing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The formula calculators, the graph and vector calculators and the drawing board.</summary>
    public static partial class Scenes
    {
        /// <summary>A formula calculator: a slider (0..100) and a field per variable ("mSlider", "mInput"), a result text, Calc and Reset.</summary>
        public static T Calculator<T>() where T : MonoBehaviour
        {
            var root = Root(typeof(T).Name);
            var calc = root.AddComponent<T>();
            // GetNestedType finds only a public nested type named Var. If T has none, var is null,
            // every field fails the test below, and the calculator gets no sliders.
            Type var = typeof(T).GetNestedType("Var");
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                if (f.FieldType != var) continue;
                var slider = Wire.Add<Slider>(root, f.Name + "Slider");
                // The minimum stays at the slider default of 0, so each variable ranges 0 to 100.
                slider.maxValue = 100f;
                // A fresh Var for each field, so no two variables share an input or a slider.
                // Activator requires Var to have a parameterless constructor.
                object v = Activator.CreateInstance(var);
                Wire.Set(v, "input", Wire.Add<TMP_InputField>(root, f.Name + "Input"));
                Wire.Set(v, "slider", slider);
                // The Var is stored only after both members are wired. For example, a field named
                // v yields the objects "vSlider" and "vInput" under the root.
                f.SetValue(calc, v);
            }
            Wire.Set(calc, "result", Wire.Add<TextMeshProUGUI>(root, "Result"));
            Wire.Set(calc, "calcButton", Wire.Add<Button>(root, "Calc"));
            Wire.Set(calc, "resetButton", Wire.Add<Button>(root, "Reset"));
            Wake(root);
            return calc;
        }

        /// <summary>The velocity-time graph in a 300 × 200 container, with its grid templates, line and points.</summary>
        public static VelocityGraphUI2 VelocityGraphScreen()
        {
            var root = Root("Graph");
            var graph = root.AddComponent<VelocityGraphUI2>();
            // The cast throws if the child's transform is not a RectTransform.
            var container = (RectTransform)Wire.Child(root, "Container").transform;
            container.sizeDelta = new Vector2(300f, 200f);
            Wire.Set(graph, "graphContainer", container);
            // The label, line and tick templates are children of the container, not of the root.
            Wire.Set(graph, "labelTemplateX", Wire.Add<TextMeshProUGUI>(container.gameObject, "LabelX").gameObject);
            Wire.Set(graph, "labelTemplateY", Wire.Add<TextMeshProUGUI>(container.gameObject, "LabelY").gameObject);
            Wire.Set(graph, "horizontalLineTemplate", Wire.Child(container.gameObject, "HLine"));
            Wire.Set(graph, "verticalTickTemplate", Wire.Child(container.gameObject, "Tick"));
            // Each string serves as both the child object's name and the field it fills.
            foreach (string name in new[] { "mainLine", "currentPoint", "startPoint", "endPoint" })
                Wire.Set(graph, name, Wire.Child(container.gameObject, name).transform);
            Wake(root);
            return graph;
        }

        /// <summary>
        /// Only the component is added; nothing is wired for the triangle calculator.
        /// </summary>
        public static VectorTriangularCalculators VectorTriangleScreen()
        {
            var root = Root("Triangle");
            var calc = root.AddComponent<VectorTriangularCalculators>();
            Wake(root);
            return calc;
        }

        /// <summary>The triple product A · (B × C) of three lines along x, y and z, with its working in "Result".</summary>
        public static VectorTripleProductCalculators TripleProductScreen()
        {
            var root = Root("Triple");
            var calc = root.AddComponent<VectorTripleProductCalculators>();
            Wire.Set(calc, "vectorA", Line(root, "A", Vector3.right));
            Wire.Set(calc, "vectorB", Line(root, "B", Vector3.up));
            Wire.Set(calc, "vectorC", Line(root, "C", Vector3.forward));
            Wire.Set(calc, "tripleProductText", Wire.Add<TextMeshProUGUI>(root, "Result"));
            Wake(root);
            return calc;
        }

        /// <summary>
        /// One vector for the triple product: a line component with "Start" and "End" marker
        /// children and four texts, each named after the field it fills. No Wake here; the caller's
        /// Wake(root) covers it.
        /// </summary>
        private static LineRendererControllerr Line(GameObject root, string name, Vector3 end)
        {
            var line = Wire.Add<LineRendererControllerr>(root, name);
            Wire.Set(line, "sphere1", Wire.Child(line.gameObject, "Start").transform);
            Wire.Set(line, "sphere2", Wire.Child(line.gameObject, "End").transform);
            foreach (string text in new[] { "coordinateTextA", "coordinateTextB", "startPosText", "endPosText" })
                Wire.Set(line, text, Wire.Add<TextMeshProUGUI>(line.gameObject, text));
            // Only the end marker is moved, so A, B and C differ only in their end points:
            // (1,0,0), (0,1,0) and (0,0,1).
            line.sphere2.position = end;
            return line;
        }

        /// <summary>
        /// The drawing board: a 400-pixel surface centred at (540, 960) painted on a 64-pixel
        /// texture, the pen, eraser and clear buttons, and the colour and size panels that their
        /// tools open one at a time.
        /// </summary>
        public static DrawingCanvas DrawingBoard()
        {
            var root = Root("Board");
            var surface = Wire.Add<RawImage>(root, "Surface");
            surface.transform.position = new Vector3(540f, 960f, 0f);
            ((RectTransform)surface.transform).sizeDelta = new Vector2(400f, 400f);
            // The canvas component is added after the surface exists and then filled through its
            // public fields rather than Wire.Set.
            var canvas = root.AddComponent<DrawingCanvas>();
            canvas.textureSize = 64;
            canvas.brushSize = 2;
            canvas.drawSurface = surface;
            canvas.penButton = Wire.Add<Button>(root, "Pen");
            canvas.clearButton = Wire.Add<Button>(root, "Clear");
            canvas.eraseButton = Wire.Add<Button>(root, "Erase");
            // The pen and erase buttons each carry their own Image, held by the canvas. The colour
            // icon is a separate Image under the root.
            canvas._penImage = canvas.penButton.gameObject.AddComponent<Image>();
            canvas._eraseImageColor = canvas.eraseButton.gameObject.AddComponent<Image>();
            canvas._buttonImageColor = Wire.Add<Image>(root, "ColorIcon");
            // The same array goes to the canvas and the toggle system. The toggle buttons are
            // listed in the same order as the panels: ColorTool then ColorPanel, SizeTool then
            // SizePanel.
            var panels = new[] { Wire.Child(root, "ColorPanel"), Wire.Child(root, "SizePanel") };
            canvas.panels = panels;
            var toggles = root.AddComponent<ToggleSystem>();
            toggles.buttons = new[] { Wire.Add<Button>(root, "ColorTool"), Wire.Add<Button>(root, "SizeTool") };
            toggles.gameObjects = panels;
            var colors = root.AddComponent<ColorManager>();
            colors.drawingCanvas = canvas;
            // Buttons and colours are parallel arrays of equal length. Here there is one red
            // button inside the colour panel.
            colors.colorButtons = new[] { Wire.Add<Button>(panels[0], "Red") };
            colors.buttonColors = new[] { Color.red };
            var sizes = root.AddComponent<PenSizeController>();
            sizes.drawingCanvas = canvas;
            // Likewise one "Big" button in the size panel, paired with brush size 4 against the
            // starting brushSize of 2.
            sizes.brashButtons = new[] { Wire.Add<Button>(panels[1], "Big") };
            sizes.brashSizes = new[] { 4 };
            // Wake runs only after every reference is set, so the components find their fields
            // filled when they wake.
            Wake(root);
            return canvas;
        }
    }
}
