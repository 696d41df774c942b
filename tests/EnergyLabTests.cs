/*
 * Exercises the chapter's energy labs: the potential energy scenarios, the four work examples and
 * the boat crossing. Each test opens a lab through the LabTest helpers and sets inputs with Type,
 * Choose and slider values. It reads LaTeX results with Tex and labels with Text, then runs the
 * simulation with Click and Frames and checks model positions with At and Near.
 */
using OurProject._TALTANOR.Scripts.Physics.Chapter4;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnergyLabTests : LabTest
    {
        /// <summary>
        /// Builds the boxed E_p line that the result texts are expected to match.
        /// </summary>
        private static string Boxed(string value) => $@"\quad \boxed{{E_p = {value}\ \text{{J}}}}";

        [Fact]
        public void PotentialEnergyIsMghAtThePointEachScenarioNamesAndTheBallRisesToIt()
        {
            Open(nameof(PotentialEnergyUpwards));
            Frames(0.1f);
            Assert.Equal(Boxed("1183.84"), Tex("eq2ResultTxt"));
            Assert.False(Find<Transform>("RowV").gameObject.activeSelf);
            Choose("modeDropdown", 1);
            Assert.Equal(Boxed("2401"), Tex("eq2ResultTxt"));
            Choose("modeDropdown", 2);
            Assert.Equal(Boxed("1200.5"), Tex("eq2ResultTxt"));
            Choose("modeDropdown", 3);
            Assert.Equal(Boxed("2352"), Tex("eq1ResultTxt"));
            Assert.True(Find<Transform>("RowH").gameObject.activeSelf);
            Choose("modeDropdown", 4);
            Assert.Equal(Boxed("3025.26"), Tex("eq2ResultTxt"));

            Choose("modeDropdown", 1);
            // With m = 5 and u = 49, the peak is h = 49² / (2 × 9.8) = 122.5 m, so E_p = 5 × 9.8 ×
            // 122.5 = 6002.5 J.
            Type("inputM", "5");
            Find<UnityEngine.UI.Slider>("sliderU").value = 49f;
            Assert.Equal(Boxed("6002.5"), Tex("eq2ResultTxt"));
            Click("simulateButton");
            // After 1.25 s of frames the label reads t = 2.5 s, so the run plays at twice real
            // time. Then h = 49 × 2.5 − 4.9 × 2.5² ≈ 91.9 m, three quarters of the peak, which
            // puts the ball at −3 + 6 × 0.75 = 1.5 between its ends at −3 and 3.
            FrameLoop.Step(1.25f);
            Assert.Equal("h = 91.9 m", Text("heightLabel"));
            Assert.Equal("t = 2.5 s", Text("timeLabel"));
            Assert.Equal("", Text("epLabel"));
            Near(1.5f, At("Ball").y);
            // By 2.55 s of frames the run has passed its 5 s peak, so the label shows E_p and the
            // ball sits at the top.
            Frames(1.3f);
            Assert.Equal("E_p = 6002.5 J", Text("epLabel"));
            Near(3f, At("Ball").y);
            // Restart returns the ball to the bottom and empties the labels.
            Click("restartButton");
            Assert.Equal(-3f, At("Ball").y);
            Assert.Equal("", Text("epLabel"));
            Assert.Equal("", Text("heightLabel"));
        }

        [Fact]
        public void AHeightAboveTheTopIsCappedAtTheTopAndWidensItsSlider()
        {
            Open(nameof(PotentialEnergyUpwards));
            Frames(0.1f);
            Choose("modeDropdown", 3);
            // Typing a height beyond the slider's range widens the slider's maximum to that value.
            Type("inputH", "600");
            Assert.Equal(600f, Find<UnityEngine.UI.Slider>("sliderH").maxValue);
            Assert.Equal(Boxed("3601.5"), Tex("eq1ResultTxt"));
            Click("simulateButton");
            Frames(2.6f);
            Assert.Equal("E_p = 3601.5 J", Text("epLabel"));
            Near(3f, At("Ball").y);
        }

        [Fact]
        public void ATimePastThePeakStopsTheBallAtTheTop()
        {
            Open(nameof(PotentialEnergyUpwards));
            Frames(0.1f);
            // A time of 10 s is past the peak, so the ball ends at the top instead of coming back
            // down.
            Type("inputT", "10");
            Click("simulateButton");
            Frames(2.6f);
            Assert.Equal("E_p = 1600 J", Text("epLabel"));
            Near(3f, At("Ball").y);
        }

        /// <summary>
        /// Euler angles are reported from 0 to 360; angles over 180 are made negative, so 358 reads
        /// as −2.
        /// </summary>
        private static float Pitch => Find<Transform>("CarBody").localEulerAngles.x is float x && x > 180f ? x - 360f : Find<Transform>("CarBody").localEulerAngles.x;

        [Fact]
        public void WorkIsWorkedOutForTheFourExamplesAndTheirModelsMove()
        {
            Open(nameof(WorkEnergyPower));
            Frames(0.1f);
            Assert.Equal(@"\quad \Rightarrow \boxed{W = 2000.0\ \text{J}}", Tex("eq2ResultTxt"));
            // While moving, the car pitches about 2 degrees nose down. It ends at x = 8, tips
            // briefly the other way and then settles level.
            Click("simulateButton");
            Frames(2.5f);
            Near(0f, At("Car").x, 0.3f);
            Near(-2f, Pitch, 0.1f);
            Assert.StartsWith("v = ", Text("velocityLabel"));
            Frames(2.6f);
            Assert.Equal("W = 2000.0 J", Text("workLabel"));
            Assert.Equal(8f, At("Car").x);
            Frames(0.1f);
            Assert.True(Pitch > 0f, $"pitch {Pitch}");
            Frames(2f);
            Near(0f, Pitch, 0.05f);

            // Each mode swaps the model shown and its boxed result. The ball, train and box runs
            // each end with the work label set and the model at its final position.
            Choose("modeDropdown", 1);
            Assert.False(Find<Transform>("Car").gameObject.activeSelf);
            Assert.True(Find<Transform>("BallBackground").gameObject.activeSelf);
            Assert.Equal(@"\quad \boxed{W = 300.0\ \text{J}}", Tex("eq2ResultTxt"));
            Click("simulateButton");
            FrameLoop.Step(2.5f / 3f);
            Assert.True(At("Ball").y > 1.9f);
            Frames(4.3f);
            Assert.Equal("W = 300.0 J", Text("workLabel"));

            Choose("modeDropdown", 2);
            Assert.Equal(@"\quad \boxed{W = 4000.0\ \text{J}}", Tex("eq2ResultTxt"));
            Click("simulateButton");
            Frames(2.6f);
            Assert.Equal("W = 4000.0 J", Text("workLabel"));
            Assert.Equal(8f, At("Train").x);

            Choose("modeDropdown", 3);
            Assert.EndsWith(@"\boxed{W = 9800.0\ \text{J}}", Tex("eq2ResultTxt"));
            Assert.Equal(-2f, At("Box").y);
            Click("simulateButton");
            Frames(10.1f);
            Assert.Equal("W = 9800.0 J", Text("workLabel"));
            Assert.Equal(new Vector3(0f, 2f, 0f), At("Box"));
        }

        [Fact]
        public void TheBoatCrossesAtTheResultantVelocityAndStopsOnTheFarBank()
        {
            var boat = Open<BoatSimulation>(nameof(BoatSimulation));
            Frames(0.1f);
            // Crossing time is the river width over the cross-stream speed: 12 / (4 × cos 30°) =
            // 12 / 3.464 ≈ 3.46 s.
            Type("angleIf", "30");
            Type("boatSpeedIf", "4");
            Type("currentSpeedIf", "3");
            Type("currentRiverIf", "12");
            Assert.Equal("Time to Cross: 3.46 s", Text("timeToCrossText"));
            Assert.Equal("Angle: 30.0°", Text("angleText"));
            Near(30f, boat.transform.eulerAngles.y);
            float water = At("RiverScroller").x;
            Click("playButton");
            Frames(1f);
            Click("pauseButton");
            Frames(1f);
            // After 1 s of play the boat is at z = 4 cos 30° ≈ 3.464 and x = 4 sin 30° + 3 = 5,
            // and pausing holds it there.
            Near(new Vector3(5f, 0f, 3.464f), boat.transform.position, 0.15f);
            Click("playButton");
            Frames(3f);
            Assert.True(Logged("Boat has crossed the river in 3.4"));
            // At 3.46 s the boat reaches z = 12 and x = 5 × 3.46 ≈ 17.32, and it stops there.
            Near(new Vector3(17.32f, 0f, 12f), boat.transform.position, 0.15f);
            Near(water + 3f * 5f, At("RiverScroller").x, 0.1f);
            Frames(2f);
            Assert.True(At("RiverScroller").x < 10f, "the water wraps back to its start");

            Click("resetButton");
            // Reset puts the boat back at the origin, clears the angle field and recomputes the
            // crossing time from the default values.
            Assert.Equal(Vector3.zero, boat.transform.position);
            Assert.Equal("Time to Cross: 9.19 s", Text("timeToCrossText"));
            Assert.Equal("", Find<TMPro.TMP_InputField>("angleIf").text);
        }

        [Fact]
        public void AClearedFieldKeepsItsLastValue()
        {
            Open(nameof(BoatSimulation));
            Frames(0.1f);
            Type("boatSpeedIf", "5");
            // Clearing a field does not reset the value it last held.
            Type("boatSpeedIf", "");
            Assert.Equal("Boat Speed: 5.00 units/s", Text("boatSpeedText"));
        }

        [Fact]
        public void ResetWithAnEmptyAngleFieldStillTurnsTheBoatToItsHeading()
        {
            var boat = Open<BoatSimulation>(nameof(BoatSimulation));
            Frames(0.1f);
            // Even with the angle field empty, reset applies the 45 degree default heading to both
            // the label and the boat.
            Click("resetButton");
            Assert.Equal("Angle: 45.0°", Text("angleText"));
            Near(45f, boat.transform.eulerAngles.y);
        }
    }
}
