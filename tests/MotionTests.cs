/*
 * Opens each physics lab screen, types values into its input fields, starts a run, and checks the
 * solved results and where the animated objects stand after simulated time. Values are typed
 * before the simulate button is clicked, and results are read afterwards. The helpers read world
 * positions, labels, TeX output, input text and the live dot on the run's graph. The worked cases
 * use round answers so the expected text can be written exactly. Each refusal case breaks a single
 * input rule and checks the warning label. Two tests build graph components on a bare root instead
 * of opening a lab screen.
 */
using System.Linq;
using _TALTANOR.Script.Physic.Chapter2Motion;
using _TALTANOR.Script.Physic.Chapter2Motion.DistanceAndTime;
using Unity.Cinemachine;
using OurProject._TALTANOR.Scripts.Physics.Chapter2;
using Start;
using TexDrawLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MotionTests : LabTest
    {
        /// <summary>
        /// Anchored position of the graph's live dot. Finished runs expect (600, 250), which is
        /// also where the velocity graph puts its end point.
        /// </summary>
        private static Vector2 Dot => Find<RectTransform>("CurrentPoint").anchoredPosition;

        private static string Field(string name) => Find<TMP_InputField>(name).text;

        /// <summary>
        /// Setting the dropdown value picks which quantity a screen solves for; the mode numbers
        /// differ per screen.
        /// </summary>
        private static void Choose(int mode) => Find<TMP_Dropdown>("problemMode").value = mode;

        [Fact]
        public void TigerCatchesTheDeerAtTheMeetingPoint()
        {
            Open(nameof(TigerDeerCatchUp));
            Frames(0.1f);
            // The tiger at 4 m/s² covers 4·15²/2 = 450 m in 15 s, while the deer at 28 m/s covers
            // 420 m. The asserted pair therefore fits a deer that starts 30 m ahead.
            Type("deerInputV", "28");
            Type("tigerInputA", "4");
            Click("simulateButton");
            Assert.EndsWith(@"\boxed{t = 15.00\ \text{s}}", Tex("eq1ResultTxt"));
            Assert.EndsWith(@"\boxed{S = 450.0\ \text{m}}", Tex("eq2ResultTxt"));
            // At 7.5 s the deer is still ahead. After 15.1 s in total the tiger has reached the
            // meeting point, drawn one unit below the deer at x = 8.
            Frames(7.5f);
            Assert.True(At("deerTransform").x > At("tigerTransform").x);
            Frames(7.6f);
            Assert.Equal("Tiger caught the Deer!\nTime     = 15.00 s\nDistance = 450.0 m", Text("catchUpLabel"));
            Assert.Equal(new Vector3(8f, -1f, 2f), At("tigerTransform"));
            Assert.Equal(new Vector3(8f, 1f, 2f), At("deerTransform"));
            Near(new Vector2(600f, 250f), Dot);
        }
        [Fact]
        public void TigerWithoutAccelerationIsRefused()
        {
            Open(nameof(TigerDeerCatchUp));
            Frames(0.1f);
            Type("tigerInputA", "0");
            Click("simulateButton");
            Frames(1f);
            Assert.Equal(" Tiger acceleration must be > 0!", Text("catchUpLabel"));
            // A refused run leaves the tiger at its start, x = -8.
            Assert.Equal(-8f, At("tigerTransform").x);
        }

        [Fact]
        public void DeerBehindTheTigerHasNoRealCatchUp()
        {
            Open(nameof(TigerDeerCatchUp));
            Frames(0.1f);
            // A deer 100 m behind turns the meeting into 2t² = 28t − 100, whose discriminant 28² −
            // 8·100 = −16 is negative.
            Type("deerInputD", "-100");
            Click("simulateButton");
            Assert.Equal(" No real solution!", Text("catchUpLabel"));
        }

        [Fact]
        public void CarOvertakesTheTruckThenTheTruckOvertakesTheCar()
        {
            Open(nameof(CarTruckOvertake));
            Frames(0.1f);
            // The car at 21 m/s meets a truck 80 m ahead accelerating at 2 m/s² when t² − 21t + 80
            // = 0. The roots are 5 s and 16 s, at 21·5 = 105 m and 21·16 = 336 m.
            Type("carInputV", "21");
            Type("truckInputA", "2");
            Type("truckInputD", "80");
            Click("simulateButton");
            Assert.EndsWith(@"\boxed{t_2 = 16.00\ \text{s},\quad S_2 = 336.0\ \text{m}}", Tex("eq3ResultTxt"));
            Frames(5.1f);
            Assert.Equal("Car overtook Truck!\nt₁ = 5.00 s   |   S = 105.0 m", Text("eventLabel"));
            // By 16.1 s the time label holds at 16.00 s and both events are listed. The truck ends
            // in front, drawn above the car.
            Frames(11f);
            Assert.Equal("t = 16.00 s", Text("timeLabel"));
            Assert.StartsWith(" Car overtook Truck at  t₁ = 5.00 s,  S = 105.0 m\nTruck overtook Car at  t₂ = 16.00 s,  S = 336.0 m", Text("eventLabel"));
            Assert.Equal(new Vector3(8f, -1f, 2f), At("carTransform"));
            Assert.Equal(new Vector3(8f, 1f, 2f), At("truckTransform"));
        }

        [Fact]
        public void TruckWithoutAccelerationIsRefused()
        {
            Open(nameof(CarTruckOvertake));
            Frames(0.1f);
            Type("truckInputA", "0");
            Click("simulateButton");
            Assert.Equal("Truck acceleration must be > 0!", Text("eventLabel"));
        }

        [Fact]
        public void CarTooSlowNeverCatchesTheTruck()
        {
            Open(nameof(CarTruckOvertake));
            Frames(0.1f);
            // With the truck 200 m ahead, the discriminant is 21² − 4·200 = −359, so the two never
            // meet.
            Type("truckInputD", "200");
            Click("simulateButton");
            Assert.Equal("Car never catches Truck! (disc < 0)", Text("eventLabel"));
        }

        [Fact]
        public void TrainCatchesTheBus()
        {
            Open(nameof(TrainBusCatchUp));
            Frames(0.1f);
            // The train at 10 m/s² meets the bus at 100 m/s when 5t² = 100t, so t = 20 s and S =
            // 2000 m. At 10 s the train has 500 m and 100 m/s and the bus 1000 m. Mapping 0 m to x
            // = −8 and 2000 m to x = 8 places them at −4 and 0.
            Type("busInputV", "100");
            Type("trainInputA", "10");
            Click("simulateButton");
            Frames(10f);
            Assert.Equal("Train  v = 100.0 m/s", Text("trainVelocityLabel"));
            Assert.Equal(-4f, At("trainTransform").x, 1);
            Assert.Equal(0f, At("busTransform").x, 1);
            Frames(10.1f);
            Assert.Equal("Train caught the Bus!\nTime     =  20.00 s\nDistance =  2000.0 m", Text("catchUpLabel"));
            Assert.Equal(new Vector3(8f, 1f, 2f), At("trainTransform"));
            Near(new Vector2(600f, 250f), Dot);
        }

        [Fact]
        public void TrainWithoutAccelerationIsRefused()
        {
            Open(nameof(TrainBusCatchUp));
            Frames(0.1f);
            Type("trainInputA", "0");
            Click("simulateButton");
            Assert.Equal("⚠ Train acceleration must be > 0!", Text("catchUpLabel"));
        }

        [Fact]
        public void FasterAcceleratingBusCatchesTheOther()
        {
            Open(nameof(TwoBusesCatchUp));
            Frames(0.1f);
            // Bus 1 catches bus 2 when 5t + 1.5t² = 10t + t². That reduces to 0.5t² = 5t, so t =
            // 10 s and S = 50 + 150 = 200 m.
            Type("bus1InputU", "5");
            Type("bus1InputA", "3");
            Type("bus2InputU", "10");
            Type("bus2InputA", "2");
            Click("simulateButton");
            Assert.EndsWith(@"\boxed{t = 10.00\ \text{s}}", Tex("eq1ResultTxt"));
            Assert.EndsWith(@"\boxed{S = 200.0\ \text{m}}", Tex("eq2ResultTxt"));
            Frames(10.1f);
            Assert.Equal("Bus 1 caught Bus 2!\nTime     = 10.00 s\nDistance = 200.0 m", Text("catchUpLabel"));
            Assert.Equal(new Vector3(8f, 1f, 2f), At("bus1Transform"));
            Assert.Equal(new Vector3(8f, -1f, 2f), At("bus2Transform"));
        }

        [Fact]
        public void BusThatAcceleratesLessIsRefused()
        {
            Open(nameof(TwoBusesCatchUp));
            Frames(0.1f);
            // Each refusal changes a single bus 1 input from the screen's starting values.
            Type("bus1InputA", "2");
            Click("simulateButton");
            Assert.Equal("Bus 1 acceleration must be > Bus 2", Text("catchUpLabel"));
        }

        [Fact]
        public void BusAlreadyAheadIsRefused()
        {
            Open(nameof(TwoBusesCatchUp));
            Frames(0.1f);
            Type("bus1InputU", "10");
            Click("simulateButton");
            Assert.Equal(" Bus 2 initial velocity must be > Bus 1!", Text("catchUpLabel"));
        }

        /// <summary>
        /// A slider moved to 50 one second into a run leaves the run alone: 20 s later, each label
        /// still shows the value the run started with.
        /// </summary>
        [Theory]
        [InlineData(nameof(CarTruckOvertake), "carSliderV", "carVelocityLabel", "Car    v = 21.0 m/s  (constant)")]
        [InlineData(nameof(TigerDeerCatchUp), "deerSliderV", "deerVelocityLabel", "Deer   v = 28.0 m/s  (constant)")]
        [InlineData(nameof(TrainBusCatchUp), "busSliderV", "busVelocityLabel", "Bus    v = 100.0 m/s  (constant)")]
        [InlineData(nameof(TwoBusesCatchUp), "bus2SliderU", "bus2VelocityLabel", "Bus 2  v = 30.0 m/s")]
        public void SliderMovedDuringARunLeavesTheRunItsValues(string screen, string slider, string label, string shown)
        {
            Open(screen);
            Frames(0.1f);
            Click("simulateButton");
            Frames(1f);
            Find<Slider>(slider).value = 50f;
            Frames(20f);
            Assert.Equal(shown, Text(label));
        }

        [Fact]
        public void ThreePhaseJourneyCoversSixHundredMetres()
        {
            Open(nameof(ThreePhaseMotion));
            Frames(0.1f);
            // Phase 1 accelerates at 4 m/s² for 10 s, reaching 40 m/s over 200 m. Phase 2 holds 40
            // m/s for 5 s, another 200 m. Phase 3 slows to rest over 10 s at an average of 20 m/s,
            // a further 200 m, for 600 m in 25 s.
            Type("p1InputA", "4");
            Type("p1InputT", "10");
            Type("p2InputT", "5");
            Type("p3InputT", "10");
            Click("simulateButton");
            Assert.EndsWith(@"\boxed{S = 600.0\ \text{m}}", Tex("eqTotalResultTxt"));
            // The checks at 5, 12 and 17 s fall inside phases 1, 2 and 3. The last wait passes 25
            // s, so the summary and the final x = 8 appear.
            Frames(5f);
            Assert.Equal("Phase 1: Accelerating", Text("phaseLabel"));
            Frames(7f);
            Assert.Equal("Phase 2: Constant Velocity", Text("phaseLabel"));
            Assert.Equal("v = 40.0 m/s", Text("velocityLabel"));
            Frames(5f);
            Assert.Equal("Phase 3: Decelerating", Text("phaseLabel"));
            Frames(8.1f);
            Assert.Equal("Journey Complete!\nS₁=200m  +  S₂=200m  +  S₃=200m\nTotal S = 600 m", Text("phaseLabel"));
            Assert.Equal("t = 25.0 s", Text("timeLabel"));
            Assert.Equal(new Vector3(8f, 0f, 2f), At("vehicleTransform"));
        }
        [Fact]
        public void ProjectileGivenItsFlightTimeRisesAndFallsBack()
        {
            Open(nameof(UpwardProjectile));
            Frames(0.1f);
            // Mode 1 takes the flight time. Rising for half of 10 s gives u = 9.8·5 = 49 m/s and a
            // height of 49²/(2·9.8) = 122.5 m, both written back into the fields.
            Choose(1);
            Type("inputT", "10");
            Click("simulateButton");
            Assert.Equal("49.00", Field("inputU"));
            Assert.Equal("122.50", Field("inputH"));
            Frames(5f);
            // At 5 s the object is at the top. The next test draws 122.5 m as 7.35 units, which
            // fits this range.
            Assert.InRange(At("objectTransform").y, 7.3f, 7.36f);
            Frames(5.1f);
            Assert.Equal(new Vector3(0f, 0f, 2f), At("objectTransform"));
            Assert.Equal("v = -49.00 m/s", Text("velocityLabel"));
        }

        [Fact]
        public void UpwardThrowGivenTopAndHeightFindsSpeedAndTime()
        {
            Open(nameof(UpwardMoving));
            Frames(0.1f);
            // Mode 2 takes the final speed and the height: u = √(2·9.8·122.5) = 49 m/s and t =
            // 49/9.8 = 5 s. At 2.5 s the height is 49·2.5 − 4.9·2.5² = 91.875 m, about 5.5 units
            // at 0.06 units per metre.
            Choose(2);
            Type("inputV", "0");
            Type("inputH", "122.5");
            Click("simulateButton");
            Assert.Equal("49.00", Field("inputU"));
            Assert.Equal("5.00", Field("inputT"));
            Frames(2.5f);
            Assert.InRange(At("objectTransform").y, 5f, 6f);
            Frames(2.6f);
            Near(new Vector3(0f, 7.35f, 2f), At("objectTransform"));
            Assert.Equal("v = 0.00 m/s", Text("velocity"));
        }

        /// <summary>
        /// Without typing anything, simulating in the given mode must leave the named field showing
        /// this value rather than clearing it.
        /// </summary>
        [Theory]
        [InlineData(nameof(UpwardMoving), 2, "inputU", "49.00")]
        [InlineData(nameof(UpwardProjectile), 1, "inputU", "49.00")]
        [InlineData(nameof(GravityMotionSimulator), 1, "inputU", "-98.00")]
        [InlineData(nameof(GravityMotionSimulators), 1, "inputH", "122.50")]
        public void GivenFieldStillMarkedFromTheLastModeKeepsItsValue(string screen, int mode, string result, string shown)
        {
            Open(screen);
            Frames(0.1f);
            Choose(mode);
            Click("simulateButton");
            Assert.Equal(shown, Field(result));
        }

        [Fact]
        public void BodyFallsFromRestWithVEqualsUPlusGt()
        {
            Open(nameof(GravityMotionSimulator));
            Frames(0.1f);
            // v = 0 + 9.8·2.5 = 24.5 m/s, and the drop is 4.9·2.5² = 30.625 m. A final y of 99.375
            // therefore means a start at 130 with one unit per metre. At 1.25 s the drop is about
            // 7.7 m, putting y near 122.3.
            Type("inputU", "0");
            Type("inputT", "2.5");
            Click("simulateButton");
            Assert.Equal("Result v: 24.50 m/s", Text("feedbackText"));
            Frames(1.25f);
            Assert.InRange(At("objectTransform").y, 122f, 123f);
            Frames(1.3f);
            Near(new Vector3(0f, 99.375f, 2f), At("objectTransform"));
        }

        [Fact]
        public void FreeFallSolvesGivenTimeHeightOrVelocity()
        {
            Open(nameof(GravityMotionSimulators));
            Frames(0.1f);
            // Mode 1 takes the time: h = 4.9·10² = 490 m and v = 98 m/s. At 5 s, 122.5 m have
            // fallen and 367.5 m remain. That fits the 8.9 to 9.1 range if 490 m spans 12 units.
            Choose(1);
            Type("inputT", "10");
            Click("simulateButton");
            Assert.Equal("Result: h = 490.00 m, v = 98.00 m/s", Text("feedbackText"));
            Frames(5f);
            Assert.InRange(At("objectTransform").y, 8.9f, 9.1f);
            Frames(5.1f);
            Assert.Equal("Time t: 10.00 s\nHeight: 0.00 m", Text("liveStatsText"));
            Assert.Equal("Velocity v: 98.00 m/s ", Text("velocityLiveStatsText"));
            Assert.Equal(new Vector3(0f, 0f, 2f), At("objectTransform"));

            // Modes 0 and 2 reuse the values now in the fields, solving from the height and then
            // from the velocity, and arrive back at the same 10 s case.
            Choose(0);
            Click("simulateButton");
            Assert.Equal("Result: t = 10.00 s, v = 98.00 m/s", Text("feedbackText"));
            Choose(2);
            Click("simulateButton");
            Assert.Equal("Result: h = 490.00 m, t = 10.00 s", Text("feedbackText"));
        }
        [Fact]
        public void CarLessonFindsTheFinalSpeedDrivesAndResets()
        {
            Open(nameof(EducationCarVelocitySquaredOptimized));
            Frames(0.1f);
            // v² = 20² + 2·1.5·75 = 625 gives 25 m/s, reached after (25 − 20)/1.5 ≈ 3.3 s. The
            // checks at 3.5 s therefore see the car just past 75 m.
            Type("propU.input", "20");
            Type("propA.input", "1.5");
            Type("propS.input", "75");
            Click("simulateButton");
            Assert.Equal("v: 25.00 m/s", Text("feedbackText"));
            Assert.Equal("25.00", Field("propV.input"));
            // During the run the chase camera outranks the side camera, and the camera pivot
            // follows the car's x.
            Frames(1f);
            Assert.Equal(20, Find<CinemachineCamera>("ChaseCamera").Priority);
            Assert.Equal(0, Find<CinemachineCamera>("SideCamera").Priority);
            Assert.Equal(At("carTransform").x, At("CameraPivot").x, 3);
            Assert.Equal(21.5f, Find<Transform>("CameraPivot").localEulerAngles.y, 0);
            Frames(2.5f);
            float x = At("carTransform").x;
            Assert.InRange(x, 75f, 76.5f);
            Assert.Equal("v: 25.0 m/s", Text("velocityLiveStatsText"));
            Assert.Equal(70f, At("road").x);
            Assert.NotEqual(Quaternion.identity, Find<Transform>("WheelFront").localRotation);
            // Road segments are moved to stay around the car, between 10 units behind it and 20
            // ahead.
            Assert.All(Find<InfiniteRoadController>("Scenery").roadSegments, s => Assert.InRange(s.position.x, x - 10f, x + 20f));
            Near(new Vector2(600f, 250f), Find<RectTransform>("EndPoint").anchoredPosition);
            Assert.Equal(600f, Dot.x, 2);

            // Restart restores the typed inputs and the "?" in the solved field and clears the
            // feedback. It also returns the car, the verge and the side camera to their starting
            // state.
            Click("restartButton");
            Assert.Equal(new[] { "20.00", "?", "1.50", "75.00" }, new[] { "propU", "propV", "propA", "propS" }.Select(p => Field(p + ".input")));
            Assert.Equal("", Text("feedbackText"));
            Assert.Equal("t: 0.0s", Text("liveStatsText"));
            Assert.Equal(Scenes.Authored, At("carTransform"));
            Assert.Equal(-10f, At("Verge-1").x);
            Assert.Equal(20, Find<CinemachineCamera>("SideCamera").Priority);
        }

        [Fact]
        public void CarLessonFindsTheAcceleration()
        {
            Open(nameof(EducationCarMotionOptimized));
            Frames(0.1f);
            Choose(1);
            // a = (20 − 10)/5 = 2 m/s². The distance covered, (10 + 20)/2·5 = 75 m, is where the
            // car stands after the run.
            Type("propU.input", "10");
            Type("propV.input", "20");
            Type("propT.input", "5");
            Click("simulateButton");
            Assert.Equal("a: 2.00 m/s²", Text("feedbackText"));
            Assert.True(Find<Transform>("Equation1").gameObject.activeSelf);
            Frames(5.1f);
            Assert.InRange(At("carTransform").x, 75f, 76.5f);
        }

        [Fact]
        public void CarLessonFindsTheTimeFromTheAverageSpeed()
        {
            Open(nameof(EducationCarDistanceOptimized));
            Frames(0.1f);
            // Mode 3 solves the time from the distance. Here 150 m take 10 s, so the screen's
            // other inputs imply an average of 15 m/s.
            Choose(3);
            Type("propS.input", "150");
            Click("simulateButton");
            Assert.Equal("t: 10.00 s", Text("feedbackText"));
            Frames(10.1f);
            Assert.InRange(At("carTransform").x, 150f, 151f);
        }

        [Fact]
        public void CarLessonFindsTheTimeToCoverADistance()
        {
            Open(nameof(EducationCarDistanceTimeOptimized));
            Frames(0.1f);
            // The same 150 m take 5 s on this screen, which implies 30 m/s.
            Choose(3);
            Type("propS.input", "150");
            Click("simulateButton");
            Assert.Equal("t: 5.00 s", Text("feedbackText"));
            Frames(5.1f);
            Assert.InRange(At("carTransform").x, 150f, 152f);
        }

        [Fact]
        public void VelocityGraphDrawsItsGridLineAndLiveDot()
        {
            var root = Scenes.Root("Screen");
            var graph = Scenes.VelocityGraph(root, "Graph");
            Scenes.Wake(root);
            // Calling it twice checks that the axis labels are rebuilt rather than added again; 13
            // labels remain.
            graph.InitializeGraph(0f, 20f, 10f);
            graph.InitializeGraph(0f, 20f, 10f);
            Frames(0.1f);
            var labels = graph.GetComponentsInChildren<TextMeshProUGUI>().Select(l => l.text).ToArray();
            Assert.Equal(13, labels.Length);
            Assert.Contains("24ms<sup>-1</sup>", labels);
            Assert.Contains("10.0s", labels);
            Near(new Vector2(600f, 250f), graph.endPoint.anchoredPosition);
            Assert.Equal(650f, graph.mainLine.sizeDelta.x, 2);
            // The live point scales linearly: 5 of 10 s gives x = 300 of 600, and 10 of 20 gives y
            // = 125 of 250.
            graph.UpdateLivePoint(5f, 10f);
            Near(new Vector2(300f, 125f), Dot);
        }

        [Fact]
        public void DistanceGraphsPlotTheirPoints()
        {
            var root = Scenes.Root("Screen");
            var graph = Scenes.DistanceGraph(root, "DistanceGraph");
            Scenes.Wake(root);
            graph.SetupGraph(10f, 150f);
            graph.AddDataPoint(0f, 0f);
            graph.AddDataPoint(5f, 75f);
            graph.AddDataPoint(10f, 200f);
            graph.UpdateLivePoint(5f, 75f);
            Assert.Contains("150m", graph.GetComponentsInChildren<TextMeshProUGUI>().Select(l => l.text));
            Assert.Equal(new Vector3(600f, 300f, -1f), graph.curveRenderer.GetPosition(2));
            Assert.Equal(new Vector2(300f, 150f), Dot);

            var board = new GameObject("Board");
            board.transform.position = new Vector3(1f, 2f, 0f);
            // The grapher supplies its own LineRenderer. The point (2, 10) lands at (3, 7, 0),
            // which is the board's position plus x and plus half of y.
            var grapher = board.AddComponent<SimpleGrapher>();
            grapher.AddDataPoint(2f, 10f);
            var line = board.GetComponent<LineRenderer>();
            Assert.Equal(new Vector3(3f, 7f, 0f), line.GetPosition(0));
            grapher.ResetGraph();
            Assert.Equal(0, line.positionCount);
        }
        [Fact]
        public void CarLessonWithNoRealStartingSpeedShowsAnError()
        {
            Open(nameof(EducationCarVelocitySquaredOptimized));
            Frames(0.1f);
            // Mode 1 solves the starting speed. With the screen's starting inputs no real value
            // exists, so the feedback reads Error and the field keeps its "?".
            Choose(1);
            Click("simulateButton");
            Assert.Equal("Error", Text("feedbackText"));
            Assert.Equal("?", Field("propU.input"));
        }

        [Fact]
        public void GravityChoiceSetsTheLabsGravity()
        {
            var lab = Open<PhysicsLabController>(Scenes.GravityChoiceScene);
            Frames(0.1f);
            Assert.Equal("g = 9.8 m/s²", Text("GravityInfo"));
            // Dropdown index 1 sets the lab's gravity to 1.62 and index 3 to zero, and the info
            // label follows each change.
            Find<TMP_Dropdown>("GravityDropdown").value = 1;
            Assert.Equal(1.62f, lab.earthGravity);
            Assert.Equal("g = 1.62 m/s²", Text("GravityInfo"));
            Find<TMP_Dropdown>("GravityDropdown").value = 3;
            Assert.Equal("g = 0 m/s²", Text("GravityInfo"));
        }
    }
}
