using Drawing;
using Start;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DrawingBoardTests : EngineTest
    {
        private DrawingCanvas canvas;
        private Button pen, clear, red, big;
        private Button[] tools;
        private GameObject[] panels;

        private void Build()
        {
            var root = Scenes.Root("Board");
            var surface = Wire.Add<RawImage>(root, "Surface");
            surface.transform.position = new Vector3(540f, 960f, 0f);
            ((RectTransform)surface.transform).sizeDelta = new Vector2(400f, 400f);
            canvas = root.AddComponent<DrawingCanvas>();
            canvas.textureSize = 64;
            canvas.brushSize = 2;
            canvas.drawSurface = surface;
            canvas.penButton = pen = Wire.Add<Button>(root, "Pen");
            canvas.clearButton = clear = Wire.Add<Button>(root, "Clear");
            canvas.eraseButton = Wire.Add<Button>(root, "Erase");
            canvas._penImage = pen.gameObject.AddComponent<Image>();
            canvas._eraseImageColor = canvas.eraseButton.gameObject.AddComponent<Image>();
            canvas._buttonImageColor = Wire.Add<Image>(root, "ColorIcon");
            panels = new[] { Wire.Child(root, "ColorPanel"), Wire.Child(root, "SizePanel") };
            canvas.panels = panels;
            tools = new[] { Wire.Add<Button>(root, "ColorTool"), Wire.Add<Button>(root, "SizeTool") };
            var toggles = root.AddComponent<ToggleSystem>();
            toggles.buttons = tools;
            toggles.gameObjects = panels;
            var colors = root.AddComponent<ColorManager>();
            colors.drawingCanvas = canvas;
            colors.colorButtons = new[] { red = Wire.Add<Button>(panels[0], "Red") };
            colors.buttonColors = new[] { Color.red };
            var sizes = root.AddComponent<PenSizeController>();
            sizes.drawingCanvas = canvas;
            sizes.brashButtons = new[] { big = Wire.Add<Button>(panels[1], "Big") };
            sizes.brashSizes = new[] { 4 };
            Scenes.Wake(root);
            FrameLoop.Step(0.02f);
        }

        private Texture2D Texture => (Texture2D)canvas.drawSurface.texture;

        // Texture pixel under a screen point of the 400-pixel surface centred at (540, 960).
        private Color PixelAt(float sx, float sy) =>
            Texture.GetPixel((int)((sx - 340f) / 400f * 64f), (int)((sy - 760f) / 400f * 64f));

        [Fact]
        public void AMouseDragPaintsAlongItsPathInTheChosenColourAndClearEmptiesIt()
        {
            Build();
            Assert.False(canvas.drawSurface.gameObject.activeSelf);
            pen.onClick.Invoke();
            Assert.True(canvas.drawSurface.gameObject.activeSelf);
            red.onClick.Invoke();

            Input.MoveMouse(new Vector2(440f, 960f));
            Input.PressMouse();
            FrameLoop.Step(0.02f);
            Input.MoveMouse(new Vector2(640f, 960f));
            FrameLoop.Step(0.02f);
            Input.ReleaseMouse();
            FrameLoop.Step(0.02f);

            foreach (float x in new[] { 440f, 540f, 640f })
            {
                Color c = PixelAt(x, 960f);
                Assert.True(c.a > 0.5f && c.r > 0.9f && c.g < 0.1f, "painted red at x = " + x);
            }
            Assert.Equal(0f, PixelAt(540f, 1100f).a);

            clear.onClick.Invoke();
            Assert.Equal(0f, PixelAt(540f, 960f).a);
        }

        [Fact]
        public void ATouchPaintsWithTheChosenSizeOnlyWhileThePenIsOn()
        {
            Build();
            InputControls.Set("<Touchscreen>/primaryTouch/press", 1f);
            InputControls.Set("<Touchscreen>/primaryTouch/position", new Vector2(540f, 960f));
            FrameLoop.Step(0.02f);
            Assert.Equal(0f, PixelAt(540f, 960f).a);

            pen.onClick.Invoke();
            big.onClick.Invoke();
            FrameLoop.Step(0.02f);
            Assert.True(PixelAt(540f, 960f).a > 0.5f);
            Assert.True(PixelAt(540f + 3f * 400f / 64f, 960f).a > 0f, "the size-4 brush reaches 3 pixels out");
            Assert.Equal(0f, PixelAt(540f + 6f * 400f / 64f, 960f).a);
        }

        [Fact]
        public void ToolPanelsOpenOneAtATimeAndAChoiceClosesThem()
        {
            Build();
            Assert.False(panels[0].activeSelf || panels[1].activeSelf);
            tools[0].onClick.Invoke();
            Assert.True(panels[0].activeSelf);
            tools[1].onClick.Invoke();
            Assert.False(panels[0].activeSelf);
            Assert.True(panels[1].activeSelf);
            tools[1].onClick.Invoke();
            Assert.False(panels[1].activeSelf);

            tools[0].onClick.Invoke();
            red.onClick.Invoke();
            Assert.False(panels[0].activeSelf);
            Assert.Equal(Color.red, canvas._buttonImageColor.color);
        }
    }
}
