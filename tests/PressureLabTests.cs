/*
 * Drives the pressure, liquid-pressure, drag-weight, table-row and dropdown scenes through their
 * UI and checks the numbers each one shows. Each test opens a scene and lets a short span of
 * frames pass so it can set up. It then types, chooses or clicks, and reads back text, input
 * fields, transforms and colours. After a change the scenes recompute the linked quantities and
 * write them back into the other fields, so the expected strings are worked results such as force
 * from mass with g = 9.81.
 */
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PressureLabTests : LabTest
    {
        /// <summary>
        /// Reads the CanvasGroup on the named object. A group that is not interactable is how the
        /// scenes lock the inputs of the quantity being solved for, and an object without a
        /// CanvasGroup makes this throw.
        /// </summary>
        private static bool Usable(string group) => Find<Transform>(group).GetComponent<CanvasGroup>().interactable;

        [Fact]
        public void PressureIsForceOverTheBaseAreaForEachShapeAndEachUnknown()
        {
            // The square default of 10 kg on a 1 m side gives F = 98.10 N and A = 1 m², so P =
            // 98.10 Pa, and the gauge shows it to whole pascals.
            var lab = Open<PressureSim>(nameof(PressureSim));
            Frames(0.1f);
            Assert.Equal("A = d² = 1.00² = 1.00 m²\nP = F / A = 98.10 / 1.00 = 98.10 Pa", Text("formulaText"));
            Assert.Equal("98 Pa", Text("gaugeText"));
            // In the default mode pressure is the result, so its own input group is locked.
            Assert.False(Usable("groupPressure"));
            // 20 kg × 9.81 = 196.20 N, which the scene writes back into the force field at once.
            Type("inputMass", "20");
            Assert.Equal("196.20", Find<TMP_InputField>("inputForce").text);
            // A 2 m side gives 4 m², so 196.20 / 4 = 49.05 Pa. The slider change needs frames
            // before the feedback text and the object's scale catch up.
            Find<Slider>("sliderDim1").value = 2f;
            Frames(0.1f);
            Assert.Equal("Pressure (P) = 49.05 Pa", Text("feedbackText"));
            Near(new Vector3(2f, 1f, 2f), lab.physicsObject.localScale);
            // The platform colour moves from green towards red as pressure rises, with 500 Pa or
            // more fully red because Lerp clamps its factor.
            Near(Color.Lerp(Color.green, Color.red, 49.05f / 500f), lab.platformRenderer.material.color);

            // Index 1 is a rectangle: the first dimension becomes a length and the width input
            // opens, and 2 m × 0.5 m = 1 m² gives 196.20 Pa.
            Choose("shapeDropdown", 1);
            Assert.Equal("Length", Text("labelDim1"));
            Assert.True(Usable("groupDim2"));
            Type("inputDim2", "0.5");
            Assert.Equal("Pressure (P) = 196.20 Pa", Text("feedbackText"));

            // Index 2 is a circle with the first dimension read as a radius: π × 2² ≈ 12.57 m²,
            // and 196.20 / 12.57 ≈ 15.61 Pa.
            Choose("shapeDropdown", 2);
            Assert.Equal("Radius", Text("labelDim1"));
            Assert.Equal("Pressure (P) = 15.61 Pa", Text("feedbackText"));
            Frames(0.1f);
            Assert.Equal("Cylinder", lab.objMeshFilter.mesh.name);
            Assert.Equal("Area: 12.57 m²", Text("areaTextDisplay"));

            // Mode 1 solves for force, so mass and force are locked. 100 Pa × 12.57 m² = 1256.64
            // N, and 1256.64 / 9.81 = 128.10 kg.
            Choose("calcModeDropdown", 1);
            Assert.False(Usable("groupMassForce"));
            Type("inputPressure", "100");
            Assert.Equal("Force (F) = 1256.64 N", Text("feedbackText"));
            Assert.Equal("128.10", Find<TMP_InputField>("inputMass").text);

            // Mode 2 solves for area: 1256.64 N / 400 Pa ≈ 3.14 m², which the circle turns back
            // into a 1.00 m radius.
            Choose("calcModeDropdown", 2);
            Assert.False(Usable("groupDim1"));
            Type("inputPressure", "400");
            Assert.Equal("Area (A) = 3.14 m²", Text("feedbackText"));
            Assert.Equal("1.00", Find<TMP_InputField>("inputDim1").text);
            Frames(0.1f);
            Assert.Equal("400 Pa", Text("gaugeText"));
            // Euler angles read back in 0 to 360, so subtracting 360 compares the needle against a
            // tilt of -54 degrees.
            Near(-54f, lab.gaugeNeedle.localEulerAngles.z - 360f);
            // Switching to the rectangle while area is the unknown keeps the width locked as well.
            Choose("shapeDropdown", 1);
            Assert.False(Usable("groupDim2"));
        }

        [Fact]
        public void NoPressureLeavesTheAreaUnknown()
        {
            // At zero pressure the area would need a division by zero, so the scene reports it and
            // leaves the side at 1.00.
            Open(nameof(PressureSim));
            Frames(0.1f);
            Choose("calcModeDropdown", 2);
            Type("inputPressure", "0");
            Assert.Equal("Pressure is too small to calculate area.", Text("feedbackText"));
            Assert.Equal("1.00", Find<TMP_InputField>("inputDim1").text);
        }

        /// <summary>
        /// In the PressureSim case, 300 kg × 9.81 = 2943.00 N on 1 m². In the PressureSim1 case,
        /// 3000 N / 9.81 ≈ 305.81 kg, and the pressure uses the typed 3000 N.
        /// </summary>
        [Theory]
        [InlineData(nameof(PressureSim), "inputMass", "300", "inputForce", "2943.00", "2943.00 Pa")]
        [InlineData(nameof(PressureSim1), "inputForce", "3000", "inputMass", "305.81", "3000.00 Pa")]
        public void AValueTypedBeyondItsSliderIsUsedAsTyped(string lab, string field, string typed, string other, string shown, string pressure)
        {
            Open(lab);
            Frames(0.1f);
            Type(field, typed);
            Assert.Equal(shown, Find<TMP_InputField>(other).text);
            Assert.Equal("Pressure (P) = " + pressure, Text("feedbackText"));
        }

        [Fact]
        public void TheSecondBlockLabShowsEachStepOfTheWorking()
        {
            Open(nameof(PressureSim1));
            Frames(0.1f);
            // The working text uses wide spacing and box characters, so only fragments of it are
            // matched.
            Assert.Contains("<b>Find the Pressure</b>", Text("derivationFallback"));
            Assert.Contains("P  =  (98.1 N)/(1 m²)", Text("derivationFallback"));
            Assert.Contains("┃  P  =  98.1 Pa  ┃", Text("derivationFallback"));
            Choose("shapeDropdown", 1);
            Type("inputDim1", "2");
            Choose("calcModeDropdown", 2);
            // 98.1 N / 24.525 Pa = 4 m². The rectangle takes that area as a square, so both sides
            // become √4 = 2 m, and the formula line shows the pressure to two places as 24.52.
            Type("inputPressure", "24.525");
            Assert.Equal("Area (A) = 4.00 m²", Text("feedbackText"));
            Assert.Equal("2.00", Find<TMP_InputField>("inputDim2").text);
            Assert.Contains("L = W  =  √(4)  =  2 m", Text("derivationFallback"));
            Assert.Equal("A = F / P = 98.10 / 24.52 = 4.00 m²\nA = L×W = 2.00×2.00 = 4.00 m²", Text("formulaText"));
            Assert.False(Usable("groupDim2"));
            // Switching to force mode rewrites the working with the force result and its mass of
            // about 10 kg.
            Choose("calcModeDropdown", 1);
            Assert.Contains("┃  F  =  98.1 N     ( m ≈ 10 kg )  ┃", Text("derivationFallback"));
        }

        [Fact]
        public void LiquidPressureIsRhoGHAndPouringOrDrainingMovesTheLevel()
        {
            // Pouring and draining run only while the pointer is held, so each test holds for a
            // set span of frames between the down and up calls.
            var lab = Open<LiquidPressure>(nameof(LiquidPressure));
            Frames(0.1f);
            lab.OnPourPointerDown();
            Assert.True(lab.pourStream.enabled);
            // One second of pouring raises the level by about 0.8 m.
            Frames(1f);
            lab.OnPourPointerUp();
            Assert.False(lab.waterPourSpriteObj.activeSelf);
            float h = float.Parse(Find<TMP_InputField>("inputLiquidHeight").text);
            Near(0.8f, h, 0.02f);
            // P = ρgh with 1000 kg/m³. The tolerance covers the rounding of the shown height, and
            // the level marker sits 0.05 above the liquid height.
            Near(1000f * 9.81f * h, float.Parse(Find<TMP_InputField>("inputPressure").text), 50f);
            Near(0.05f + h, At("waterLevelIndicator").y);
            lab.OnDrainPointerDown();
            Frames(0.5f);
            lab.OnDrainPointerUp();
            // Half a second of draining removes about 0.4 m, the same rate as pouring.
            Near(0.4f, float.Parse(Find<TMP_InputField>("inputLiquidHeight").text), 0.03f);

            // Mode 1 solves for height, which disables the pour button: 19620 / (1000 × 9.81) =
            // 2.00 m.
            Choose("calcModeDropdown", 1);
            Assert.False(lab.btnPour.interactable);
            Type("inputPressure", "19620");
            Assert.Equal("2.00", Find<TMP_InputField>("inputLiquidHeight").text);
            // Mode 2 solves for density at that 2 m height: 29430 / (9.81 × 2) = 1500 kg/m³. The
            // liquid colour sits two thirds of the way from the low-density colour to the
            // high-density one.
            Choose("calcModeDropdown", 2);
            Type("inputPressure", "29430");
            Assert.Equal("1500", Find<TMP_InputField>("inputDensity").text);
            Assert.Contains("P = 29430.00 Pa", Text("mathPanelPart2"));
            Near(Color.Lerp(lab.colorLowDensity, lab.colorHighDensity, 2f / 3f), lab.liquidRenderer.material.color);
            Click("btnCyl");
            Frames(0.1f);
            Assert.Equal("Area (A)\n0.79 m²", Text("area3DText"));
        }

        [Fact]
        public void TheLevelNeverRisesAboveTheJar()
        {
            // Five seconds of pouring would pass the 3 m jar, and 90000 Pa would need about 9.17 m
            // of water. Both stop at 3.00.
            var lab = Open<LiquidPressure>(nameof(LiquidPressure));
            Frames(0.1f);
            lab.OnPourPointerDown();
            Frames(5f);
            Assert.Equal("3.00", Find<TMP_InputField>("inputLiquidHeight").text);
            lab.OnPourPointerUp();
            Choose("calcModeDropdown", 1);
            Type("inputPressure", "90000");
            Assert.Equal("3.00", Find<TMP_InputField>("inputLiquidHeight").text);
        }

        [Fact]
        public void TheWeightIsDraggedWithTheMouseAndReportsTheDrop()
        {
            var weight = Open<SimpleDragWeight>(nameof(SimpleDragWeight));
            int drops = 0;
            // Counts drag-end events, so the test can tell a move from a drop.
            weight.onDragEnd += () => drops++;
            Frames(0.1f);
            // Presses over the world origin and moves to (2, 1). The weight follows the held mouse
            // and reports a drop only on release.
            Input.MoveMouse(Camera.main.WorldToScreenPoint(Vector3.zero));
            Input.PressMouse();
            Frames(0.1f);
            Input.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(2f, 1f, 0f)));
            Frames(0.1f);
            Near(new Vector3(2f, 1f, 0f), weight.transform.position);
            Assert.Equal(0, drops);
            Input.ReleaseMouse();
            Frames(0.1f);
            Assert.Equal(1, drops);
            // The mass label is rounded to whole kilograms, so 12.4 shows as 12 kg.
            weight.SetMassDisplay(12.4f);
            Assert.Equal("12 kg", Text("weightText"));
            weight.ResetPosition();
            Assert.Equal(new Vector3(3f, 5.397f, 0f), weight.transform.position);
        }

        [Fact]
        public void ATableRowShowsItsValuesToTheirPlaces()
        {
            var row = Scenes.Simulation<DataRow>();
            // The row number shows as an integer, t1 and t2 to two places, l1 to one place, and l2
            // and dL to four: 0.12345 gives 0.1235 and 0.00012 gives 0.0001.
            row.SetRow(3, 1.234f, 2.5f, 100.04f, 0.12345f, 0.00012f);
            Assert.Equal(new[] { "3", "1.23", "2.50", "100.0", "0.1235", "0.0001" },
                new[] { row.no.text, row.t1.text, row.t2.text, row.l1.text, row.l2.text, row.dL.text });
        }

        [Fact]
        public void TheDropdownSampleAsksForASelectionUntilOneIsMade()
        {
            // Submitting before the dropdowns have a selection shows an error. After that, the two
            // chosen indexes are listed.
            Open(nameof(DropdownSample));
            Frames(0.1f);
            Click("SubmitButton");
            Assert.Equal("Error: Please make a selection", Text("text"));
            Choose("dropdownWithoutPlaceholder", 1);
            Choose("dropdownWithPlaceholder", 2);
            Click("SubmitButton");
            Assert.Equal("Selected values:\n1 - 2", Text("text"));
        }
    }
}
