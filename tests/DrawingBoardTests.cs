/*
 * Loads the drawing board scene and drives it with buttons and simulated mouse and touch input,
 * then reads the paint back from the surface's 64 by 64 texture. Build finds the canvas and its
 * buttons and steps one frame. PixelAt maps a screen point onto that texture, so the assertions
 * can check which pixels were painted and which were left clear.
 */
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
            canvas = Open<DrawingCanvas>(Scenes.DrawingBoardScene);
            pen = Find<Button>("Pen");
            clear = Find<Button>("Clear");
            red = Find<Button>("Red");
            big = Find<Button>("Big");
            tools = new[] { Find<Button>("ColorTool"), Find<Button>("SizeTool") };
            panels = canvas.panels;
            FrameLoop.Step(0.02f);
        }

        /// <summary>
        /// The surface's texture as the canvas writes it, read after each frame step.
        /// </summary>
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

            // The mouse presses at x = 440 and releases after moving to 640, which map to texture
            // columns 100 / 400 × 64 = 16 and 48. The pixel at 540 is checked too, so the stroke
            // must fill the gap between the two samples.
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
            // y = 1100 maps to texture row 340 / 400 × 64 ≈ 54, well away from the stroke at row
            // 32, so it must stay clear.
            Assert.Equal(0f, PixelAt(540f, 1100f).a);

            clear.onClick.Invoke();
            Assert.Equal(0f, PixelAt(540f, 960f).a);
        }

        [Fact]
        public void ATouchPaintsWithTheChosenSizeOnlyWhileThePenIsOn()
        {
            Build();
            // The touch is held before the pen is turned on, so the first frame paints nothing.
            InputControls.Set("<Touchscreen>/primaryTouch/press", 1f);
            InputControls.Set("<Touchscreen>/primaryTouch/position", new Vector2(540f, 960f));
            FrameLoop.Step(0.02f);
            Assert.Equal(0f, PixelAt(540f, 960f).a);

            pen.onClick.Invoke();
            big.onClick.Invoke();
            FrameLoop.Step(0.02f);
            Assert.True(PixelAt(540f, 960f).a > 0.5f);
            // Three texture pixels are 3 × 400 / 64 = 18.75 screen pixels. The big brush reaches
            // that far but not six pixels out.
            Assert.True(PixelAt(540f + 3f * 400f / 64f, 960f).a > 0f, "the size-4 brush reaches 3 pixels out");
            Assert.Equal(0f, PixelAt(540f + 6f * 400f / 64f, 960f).a);
        }

        [Fact]
        public void ToolPanelsOpenOneAtATimeAndAChoiceClosesThem()
        {
            Build();
            Assert.False(panels[0].activeSelf || panels[1].activeSelf);
            // Opening one tool panel closes the other, and clicking an open tool's button again
            // closes it.
            tools[0].onClick.Invoke();
            Assert.True(panels[0].activeSelf);
            tools[1].onClick.Invoke();
            Assert.False(panels[0].activeSelf);
            Assert.True(panels[1].activeSelf);
            tools[1].onClick.Invoke();
            Assert.False(panels[1].activeSelf);

            tools[0].onClick.Invoke();
            // Choosing a colour closes its panel and tints the button image with that colour.
            red.onClick.Invoke();
            Assert.False(panels[0].activeSelf);
            Assert.Equal(Color.red, canvas._buttonImageColor.color);
        }
    }
}
