/*
 * Drives the vector calculator and the vector lab scene with typed values, clicks, mouse drags and
 * touches. It checks result text, line positions, labels, colours and camera sizes. The Drag
 * helper turns world points into screen points through the main camera and holds the drag long
 * enough for the dragged end to follow. The last test wakes parts that have nothing assigned and
 * checks the messages they log.
 */
using System;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class VectorLabTests : LabTest
    {
        private static void Drag(Vector3 from, Vector3 to)
        {
            Input.MoveMouse(Camera.main.WorldToScreenPoint(from));
            Input.PressMouse();
            Frames(0.05f);
            Input.MoveMouse(Camera.main.WorldToScreenPoint(to));
            // Holding a full second at the target lets the dragged end reach it before release.
            Frames(1f);
            Input.ReleaseMouse();
            Frames(0.05f);
        }

        /// <summary>
        /// These are legacy UI InputFields, not TMP ones.
        /// </summary>
        private static void TypeIn(string field, string text) => Find<InputField>(field).text = text;

        [Fact]
        public void TheCalculatorAddsSubtractsAndMultipliesTheTypedVectors()
        {
            var calc = Open<GraphSystems>(nameof(GraphSystems));
            Frames(0.1f);
            TypeIn("Vector1X", "2");
            TypeIn("Vector1Y", "3");
            TypeIn("Vector2X", "1");
            TypeIn("Vector2Y", "-2");
            // (2, 3) + (1, -2) = (3, 1). The result line and the second vector's line end at those
            // points.
            Click("AddButton");
            Assert.Equal("Addition Result: (3, 1)", Find<Text>("ResultText").text);
            Assert.Equal(new Vector3(3f, 1f, 0f), calc.ResultLineRenderer.GetPosition(1));
            Assert.Equal(new Vector3(1f, -2f, 0f), calc.LineRenderer2.GetPosition(1));
            Click("SubtractButton");
            Assert.Equal("Subtraction Result: (1, 5)", Find<Text>("ResultText").text);
            // Dot: 2·1 + 3·(-2) = -4. The cross product of the planar vectors has only a z part:
            // 2·(-2) - 3·1 = -7.
            Click("DotButton");
            Assert.Equal("Dot Product Result: -4", Find<Text>("ResultText").text);
            Click("CrossButton");
            Assert.Equal("Cross Product Result: (0, 0, -7)", Find<Text>("ResultText").text);

            // Drags the first vector's tip from (2, 3) to (-1, 2).
            Drag(new Vector3(2f, 3f, 0f), new Vector3(-1f, 2f, 0f));
            Near(new Vector3(-1f, 2f, 0f), calc.LineRenderer1.GetPosition(1));
            // Position minus delta gives earlier finger positions of 400 and 680, so the fingers
            // spread from 280 to 480 pixels apart and the size drops to 5. The second pair closes
            // them from 480 back to 280, and the size rises to 20.
            Input.SetTouches(
                new Touch { fingerId = 0, position = new Vector2(300f, 960f), deltaPosition = new Vector2(-100f, 0f) },
                new Touch { fingerId = 1, position = new Vector2(780f, 960f), deltaPosition = new Vector2(100f, 0f) });
            Frames(0.05f);
            Assert.Equal(5f, calc.MainCamera.orthographicSize);
            Input.SetTouches(
                new Touch { fingerId = 0, position = new Vector2(400f, 960f), deltaPosition = new Vector2(100f, 0f) },
                new Touch { fingerId = 1, position = new Vector2(680f, 960f), deltaPosition = new Vector2(-100f, 0f) });
            Frames(0.05f);
            Assert.Equal(20f, calc.MainCamera.orthographicSize);
        }

        [Fact]
        public void AnEmptyComponentIsRefusedAndTheLastResultKept()
        {
            Open(nameof(GraphSystems));
            Frames(0.1f);
            TypeIn("Vector1X", "2");
            TypeIn("Vector1Y", "3");
            TypeIn("Vector2X", "1");
            TypeIn("Vector2Y", "1");
            Click("AddButton");
            TypeIn("Vector2Y", "");
            // Parsing the empty component throws out of the click, so the earlier result (2, 3) +
            // (1, 1) = (3, 4) stays shown.
            Assert.Throws<FormatException>(() => Click("DotButton"));
            Assert.Equal("Addition Result: (3, 4)", Find<Text>("ResultText").text);
        }

        [Fact]
        public void AVectorIsDraggedByItsEndAndItsLabelsFollowTheDimension()
        {
            Open(Scenes.VectorLabScene);
            Frames(0.1f);
            var a = Find<LineRendererControllerr>("VectorA");
            Assert.Equal("A", Text("VectorA.EndName"));
            // In 2D the end label shows two components to one place, the choice is stored in
            // PlayerPrefs as 2, and z editing is off.
            Click("2D");
            Assert.Equal("(2.0, 1.0)", Text("VectorA.LabelB"));
            Assert.Equal(2, PlayerPrefs.GetInt("DisplayDimension"));
            Assert.False(a.allowZ);
            Drag(new Vector3(2f, 1f, 0f), new Vector3(1f, 2f, 0f));
            Near(new Vector3(1f, 2f, 0f), a.lineRenderer.GetPosition(1));
            Assert.Equal("(1.0, 2.0)", Text("VectorA.LabelB"));
            // 1D shows only x for both ends, with the start at the origin.
            Click("1D");
            Assert.Equal("(1.0)", Text("VectorA.LabelB"));
            Assert.Equal("(0.0)", Text("VectorA.LabelA"));
            // 3D allows z, but a drag in the view plane leaves z at 0.
            Click("3D");
            Assert.True(a.allowZ);
            Drag(new Vector3(1f, 2f, 0f), new Vector3(2f, 2f, 0f));
            Assert.Equal("(2.0, 2.0, 0.0)", Text("VectorA.LabelB"));
            Assert.Equal(Color.red, a.lineRenderer.startColor);
        }

        [Fact]
        public void LinesAndArrowHeadsFollowTheirPoints()
        {
            Open(Scenes.VectorLabScene);
            Frames(0.1f);
            // Moves A's end straight up. After a frame its single arrow head sits on that end and
            // points up.
            Find<Transform>("VectorA.End").position = new Vector3(0f, 3f, 0f);
            Frames(0.05f);
            var arrows = Find<Transform>("VectorA").GetComponentsInChildren<SpriteRenderer>().Select(s => s.transform.parent).ToArray();
            var head = Assert.Single(arrows);
            Near(new Vector3(0f, 3f, 0f), head.position);
            Near(Vector3.up, head.rotation * Vector3.up);
            Assert.Equal(Color.red, head.GetComponentInChildren<SpriteRenderer>().color);
            Assert.Equal(Color.blue, Find<Transform>("VectorB").GetComponentInChildren<SpriteRenderer>().color);
            Near(new Vector3(1.75f, 3.5f, 1f), At("VectorA.Canvas"));

            var connector = Find<LineRenderer>("Connector");
            Assert.Equal(new[] { Vector3.zero, new Vector3(0f, 3f, 0f), new Vector3(-1f, 3f, 0f), new Vector3(0f, 3f, 0f) },
                Enumerable.Range(0, 4).Select(connector.GetPosition).ToArray());
            Assert.Equal(Color.green, connector.startColor);
            // Reads the material on both sides of a frame to check it is not replaced each frame.
            var material = connector.material;
            Frames(0.05f);
            Assert.Same(material, connector.material);

            var line = Find<LineRenderer>("Line3D");
            Assert.Equal(new Vector3(-1f, 3f, 0f), line.GetPosition(1));
            Near(0.05f, line.startWidth);
            // (-1, 6, 0) is the sum of A's end (0, 3, 0) and (-1, 3, 0).
            Near(new Vector3(-1f, 6f, 0f), At("APlusB"));
        }

        [Fact]
        public void TheVectorPointsTakeTheirColoursAndTheGridZooms()
        {
            Open(Scenes.VectorLabScene);
            Frames(0.1f);
            var points = Find<Transform>("VectorPoints").GetComponentsInChildren<VectorPoint>();
            // The points take red, blue and green in child order.
            Assert.Equal(new[] { Color.red, Color.blue, Color.green }, points.Select(p => p.GetComponent<SpriteRenderer>().material.color).ToArray());
            Click("Dim2");
            Assert.All(points, p => Assert.True(p.gameObject.activeInHierarchy));

            var lens = Find<Unity.Cinemachine.CinemachineCamera>("VirtualCamera");
            // Two zoom-in clicks give a zoom of 1.2, and the lens size is 5 divided by the grid's
            // zoom. Twenty zoom-out clicks stop between 0.4 and 0.5, and reset returns the size to
            // 5.
            Click("ZoomIn");
            Click("ZoomIn");
            Near(5f / 1.2f, lens.Lens.OrthographicSize);
            for (int i = 0; i < 20; i++) Click("ZoomOut");
            var grid = Find<InfiniteZoomGrids>("Grid");
            Assert.InRange(grid.currentZoom, 0.4f, 0.5f);
            Near(5f / grid.currentZoom, lens.Lens.OrthographicSize);
            Click("ZoomReset");
            Assert.Equal(5f, lens.Lens.OrthographicSize);
        }

        [Fact]
        public void UnwiredPartsOfTheVectorScreenSayWhatIsMissing()
        {
            // Components added to a bare root with nothing assigned log a request for their
            // references once woken.
            var root = Scenes.Root("Unwired");
            Wire.Add<ConnectPointsWithLineRenderer>(root, "Connector");
            Wire.Add<VectorAddition>(root, "Sum");
            Scenes.Wake(root);
            Frames(0.05f);
            Assert.True(Logged("Please assign a target point and points to connect."));
            Assert.True(Logged("Please assign all vector Transforms in the Inspector."));
        }
    }
}
