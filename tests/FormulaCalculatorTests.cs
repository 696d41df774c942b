/*
 * Drives each formula calculator scene through its controls as a user would and checks the text it
 * shows. OpenCalculator opens the scene named after the calculator class and runs a short frame. A
 * Rig then finds controls by object name: typing sets an input field and fires its end-edit event,
 * sliding sets a slider, and Calc or Reset press a button and return the result text. Each test
 * traces one formula with chosen inputs, then a zero divisor, unreadable text, a clamp or a reset.
 * The last three tests check a velocity graph and two vector scenes through positions, logged
 * lines and a result text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FormulaCalculatorTests : EngineTest
    {
        /// <summary>A calculator's screen: a slider and a field per variable, the result text, Calc and Reset.</summary>
        private sealed class Rig
        {
            /// <summary>
            /// Every accessor looks its control up again by object name, inactive ones included, so
            /// a missing name throws from First instead of giving null.
            /// </summary>
            public TextMeshProUGUI Result => Find<TextMeshProUGUI>("Result");

            /// <summary>
            /// Control names are the variable name plus Input or Slider, so the variable m reads
            /// mInput and mSlider.
            /// </summary>
            public string Text(string var) => Find<TMP_InputField>(var + "Input").text;
            public float Value(string var) => Find<Slider>(var + "Slider").value;
            public void Slide(string var, float x) => Find<Slider>(var + "Slider").value = x;

            public void Type(string var, string text)
            {
                var input = Find<TMP_InputField>(var + "Input");
                // Setting text alone does not run the calculator's end-edit handler, so it is
                // invoked by hand with the text the field now holds; tests read the field back to
                // see how the handler parsed or clamped it.
                input.text = text;
                input.onEndEdit.Invoke(input.text);
            }

            public string Calc()
            {
                // UnityEvent listeners run synchronously inside Invoke, so the result text can be
                // read straight after the press.
                Find<Button>("Calc").onClick.Invoke();
                return Result.text;
            }

            public string Reset()
            {
                Find<Button>("Reset").onClick.Invoke();
                return Result.text;
            }
        }

        private static Rig OpenCalculator<T>() where T : MonoBehaviour
        {
            // The scene is named after the calculator's class.
            Open(typeof(T).Name);
            // The 0.02 s of frames let the scene's components start and write their opening text
            // before the first assertion.
            Frames(0.02f);
            return new Rig();
        }

        [Fact]
        public void AccelerationFromWorkMassAndDistance()
        {
            var rig = OpenCalculator<A_W_div_MS_Calc>();
            Assert.Equal("a = ?", rig.Result.text);
            rig.Type("W", "10");
            rig.Slide("m", 2f);
            rig.Type("s", "5");
            // Sliding m writes its value back into the m field with three decimals.
            Assert.Equal("2.000", rig.Text("m"));
            // W/(m·s) = 10 / (2 · 5) = 1, and the answer is also written into the a field.
            Assert.Equal("a = W/(m·s) = 1.000 ms<sup>-2</sup>", rig.Calc());
            Assert.Equal("1.000", rig.Text("a"));

            rig.Slide("m", 0f);
            // With m at 0 the divisor check reports before dividing.
            Assert.Equal("Cannot compute a: m·s is 0.", rig.Calc());
            // A failed calculation leaves the a field at its last good answer.
            Assert.Equal("1.000", rig.Text("a"));
            Assert.Equal("a = ?", rig.Reset());
            // Reset sets m back to 1 and the a field to 0.
            Assert.Equal(("1.000", "0.000"), (rig.Text("m"), rig.Text("a")));
        }

        [Fact]
        public void PotentialEnergyMgh()
        {
            var rig = OpenCalculator<EP_mgh_Calc>();
            Assert.Equal("EP = m·g·h = 9.800 J", rig.Calc());
            Assert.Equal("9.800", rig.Text("EP"));
            // The comma in 2,5 is read as a decimal point even under the invariant culture: 9.8 ·
            // 2.5 = 24.5, so the defaults give m·g = 9.8 and h = 1.
            rig.Type("h", "2,5");
            Assert.Equal("EP = m·g·h = 24.500 J", rig.Calc());
        }

        [Fact]
        public void ForceFromWorkDistanceAndAngle()
        {
            var rig = OpenCalculator<F_W_div_SCos_Calc>();
            rig.Type("W", "10");
            rig.Type("S", "2");
            rig.Type("thetaDeg", "60");
            // cos 60° = 0.5, so 10 / (2 · 0.5) = 10; this result carries no unit.
            Assert.Equal("F = W/(S·cosθ) = 10.000", rig.Calc());
            Assert.Equal("10.000", rig.Text("F"));

            rig.Type("thetaDeg", "90");
            // At 90° the cosine is only near zero as a floating value, yet the product is treated
            // as zero and no division is made.
            Assert.Equal("Cannot compute F: S·cosθ is 0.", rig.Calc());
            // This calculator's reset text is Ready. rather than a placeholder.
            Assert.Equal("Ready.", rig.Reset());
        }

        [Fact]
        public void ForceFromWorkAndDistance()
        {
            var rig = OpenCalculator<F_W_div_S_Calc>();
            rig.Type("W", "10");
            rig.Type("S", "4");
            Assert.Equal("F = W/S = 2.500 N", rig.Calc());
            // 10 / 4 = 2.5, and the answer also moves F's slider.
            Assert.Equal(2.5f, rig.Value("F"));

            rig.Type("S", "0");
            Assert.Equal("Cannot compute F: S is 0.", rig.Calc());
        }

        [Fact]
        public void MassFromWorkAccelerationAndDistance()
        {
            var rig = OpenCalculator<M_W_div_AS_Calc>();
            rig.Type("W", "12");
            rig.Type("a", "2");
            rig.Type("s", "3");
            // 12 / (2 · 3) = 2.
            Assert.Equal("m = W/(a·s) = 2.000 kg", rig.Calc());
            Assert.Equal("2.000", rig.Text("m"));

            rig.Slide("a", 0f);
            Assert.Equal("Cannot compute m: a·s is 0.", rig.Calc());
        }

        [Fact]
        public void DistanceFromWorkForceAndAngle()
        {
            var rig = OpenCalculator<S_W_div_FCos_Calc>();
            rig.Type("W", "10");
            rig.Type("F", "5");
            // With θ untouched, 10 / (5 · cosθ) = 2, so the default angle has cosine 1.
            Assert.Equal("S = W/(F·cosθ) = 2.000", rig.Calc());
            Assert.Equal("2.000", rig.Text("S"));

            rig.Type("F", "0");
            Assert.Equal("Cannot compute S: F·cosθ is 0.", rig.Calc());
        }

        [Fact]
        public void DistanceFromWorkAndForce()
        {
            var rig = OpenCalculator<S_W_div_F_Calc>();
            rig.Type("W", "10");
            rig.Type("F", "4");
            Assert.Equal("S = W/F = 2.500 m", rig.Calc());

            rig.Slide("F", 0f);
            Assert.Equal("Cannot compute S: F is 0.", rig.Calc());
            // After F goes to 0 the error shows and the S field keeps 2.500.
            Assert.Equal("2.500", rig.Text("S"));
        }

        [Fact]
        public void DistanceFromWorkMassAndAcceleration()
        {
            var rig = OpenCalculator<S_W_div_MA_Calc>();
            rig.Type("W", "20");
            rig.Type("m", "2");
            rig.Type("a", "5");
            // 20 / (2 · 5) = 2.
            Assert.Equal("s = W/(m·a) = 2.000 m", rig.Calc());

            rig.Type("m", "0");
            Assert.Equal("Cannot compute s: m·a is 0.", rig.Calc());
        }

        [Fact]
        public void AngleFromWorkForceAndDistance()
        {
            var rig = OpenCalculator<Theta_Acos_Calc>();
            rig.Type("W", "5");
            rig.Type("F", "10");
            // S is left at its default: 5 / (10 · S) = 0.5 and arccos 0.5 = 60° mean the default S
            // is 1.
            Assert.Equal("θ = arccos(W/(F·S)) = 60.000°", rig.Calc());
            Assert.Equal("60.000", rig.Text("thetaDeg"));

            rig.Type("W", "20");
            // W = 20 makes the ratio 2, outside arccos's domain, so a message replaces the angle.
            Assert.Equal("No real θ: W/(F·S) must be between -1 and 1.", rig.Calc());
            rig.Type("S", "0");
            // With S = 0 the ratio would also be out of range, yet the zero message shows, so the
            // zero check comes first.
            Assert.Equal("Cannot compute θ: F·S is 0.", rig.Calc());
        }

        [Fact]
        public void WorkFromForceDistanceAndAngle()
        {
            var rig = OpenCalculator<W_FSCos_Calc>();
            rig.Type("F", "10");
            rig.Type("S", "2");
            rig.Type("thetaDeg", "60");
            // 10 · 2 · cos 60° = 10.
            Assert.Equal("W = F·S·cosθ = 10.000 J", rig.Calc());
            Assert.Equal("10.000", rig.Text("W"));
        }

        [Fact]
        public void WorkFromForceAndDistanceReadsUnreadableTextAsZero()
        {
            var rig = OpenCalculator<W_FS_Calc>();
            rig.Type("F", "2");
            rig.Type("S", "3.5");
            // 2 · 3.5 = 7.
            Assert.Equal("W = F·S = 7.000 J", rig.Calc());

            rig.Type("F", "abc");
            // Text that does not parse becomes 0 and is written back to the field, then enters the
            // product as 0.
            Assert.Equal("0.000", rig.Text("F"));
            Assert.Equal("W = F·S = 0.000 J", rig.Calc());
        }

        [Fact]
        public void WorkFromMassAccelerationAndDistanceClampsTypedValuesToTheSlider()
        {
            var rig = OpenCalculator<W_MAS_Calc>();
            // The defaults give m·a·s = 1.
            Assert.Equal("W = m·a·s = 1.000 J", rig.Calc());

            rig.Type("m", "500");
            // 500 is past m's slider range, so it is clamped to 100 and the field shows the
            // clamped value.
            Assert.Equal("100.000", rig.Text("m"));
            rig.Type("a", "2");
            Assert.Equal("W = m·a·s = 200.000 J", rig.Calc());
            // 100 · 2 · s = 200 means s is still 1; the result text says 200 while the W field
            // shows 100.000.
            Assert.Equal("100.000", rig.Text("W"));
            Assert.Equal("W = ?", rig.Reset());
            // Reset puts W to 0 and m back to 1.
            Assert.Equal(("0.000", "1.000"), (rig.Text("W"), rig.Text("m")));
        }

        [Fact]
        public void KineticEnergyAfterRisingHeightH()
        {
            var rig = OpenCalculator<EK_half_m_u2_2gh_Calc>();
            Assert.Equal("Ek = ½m(u² − 2gh) = 2.700", rig.Calc());
            rig.Type("h", "2");
            // Raising h to 2 drives u² − 2gh below zero, so the result turns negative.
            Assert.Equal("Ek = ½m(u² − 2gh) = -7.100", rig.Calc());
            // The Ek field stays at 0.000 although the result is negative.
            Assert.Equal("0.000", rig.Text("Ek"));
        }

        [Fact]
        public void KineticEnergyHalfMV2()
        {
            var rig = OpenCalculator<EK_half_m_v2_Calc>();
            Assert.Equal("Ek = ½ m v² = 0.000 J", rig.Calc());
            rig.Slide("v", 4f);
            // ½ · m · 16 = 8, so the default m is 1.
            Assert.Equal("Ek = ½ m v² = 8.000 J", rig.Calc());
        }

        [Fact]
        public void PotentialEnergyHalfMU2()
        {
            var rig = OpenCalculator<EP_half_m_u2_Calc>();
            rig.Type("u", "4");
            rig.Type("m", "3");
            // ½ · 3 · 16 = 24.
            Assert.Equal("EP = ½ m u² = 24.000 J", rig.Calc());
            // This placeholder spells Ep with a lower-case p.
            Assert.Equal("Ep = ?", rig.Reset());
        }

        [Fact]
        public void PotentialEnergyHalfMTimesU2MinusV2()
        {
            var rig = OpenCalculator<EP_m_u2v2_Calc>();
            // g shows 9.800 though this formula has no g.
            Assert.Equal("9.800", rig.Text("g"));
            rig.Type("u", "5");
            rig.Type("v", "3");
            // (m/2)(25 − 9) = 24 holds with a default m of 3.
            Assert.Equal("EP = (m/2)(u²−v²) = 24.000 J", rig.Calc());
        }

        [Fact]
        public void PotentialEnergyMgUtMinusHalfGt2()
        {
            var rig = OpenCalculator<EP_mg_ut_halfgt2_Calc>();
            // The expected text keeps two spaces before J, as the calculator writes it.
            Assert.Equal("EP = mg(ut − ½gt²) = 0.980  J", rig.Calc());
        }

        [Fact]
        public void VelocityGraphLaysOutItsGridAndMovesTheLiveDot()
        {
            var graph = Open<VelocityGraphUI2>(nameof(VelocityGraphUI2));
            var container = (RectTransform)Find<Transform>("Container");
            graph.InitializeGraph(4f, 7f, 10f);
            // Initialized twice before any frame; the labels and the 32 children below are what
            // stand after both calls.
            graph.InitializeGraph(4f, 7f, 10f);
            Frames(0.02f);
            var labels = container.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();
            // Six labels for the speed axis, then six time labels every 2 s from 0 to 10.
            Assert.Equal(new[] { "0", "2", "4", "5", "7", "9", "0.0s", "2.0s", "4.0s", "6.0s", "8.0s", "10.0s" }, labels);
            Assert.Equal(8 + 24, container.childCount);

            var dot = (RectTransform)Wire.Get(graph, "currentPoint");
            var end = (RectTransform)Wire.Get(graph, "endPoint");
            var line = (RectTransform)Wire.Get(graph, "mainLine");
            // Start speed 4 sits at y 88.89 and end speed 7 at 155.56, 22.22 units per unit of
            // speed; the 10 s end sits at x 300, 30 units per second.
            Assert.Equal("(0.00, 88.89)", dot.anchoredPosition.ToString());
            Assert.Equal("(300.00, 155.56)", end.anchoredPosition.ToString());
            // The line's centre is the midpoint of the two end points.
            Assert.Equal("(150.00, 122.22)", line.anchoredPosition.ToString());
            graph.UpdateLivePoint(20f, 5.5f);
            // A time of 20 s lies past the axis and stops at x 300; 5.5 maps to 5.5 · 22.22 =
            // 122.22.
            Assert.Equal("(300.00, 122.22)", dot.anchoredPosition.ToString());
        }

        [Fact]
        public void VectorTriangleLogsTheSumsLengthAndTheAngle()
        {
            Open(nameof(VectorTriangularCalculators));
            Frames(0.02f);
            // The scene prints its results to the log during its first frames.
            Assert.True(Logged("|r1 + r2| = 3.61"));
            Assert.True(Logged("Angle θ = 98.13°"));
        }

        [Fact]
        public void TripleProductShowsTheWorkingForTheLinesVectors()
        {
            Open(nameof(VectorTripleProductCalculators));
            Frames(0.02f);
            var text = Find<TextMeshProUGUI>("Result");
            // The result spells out the cross product term by term before the final value.
            Assert.StartsWith("Vector Triple Product: A · (B × C) =\nCross product (B × C) breakdown \n= (1.00, 0.00, 0.00) · \n  ( (1.00 * 1.00 - 0.00 * 0.00)", text.text);
            Assert.EndsWith("Final result of the triple product\n= 1.00", text.text);

            Find<LineRendererControllerr>("C").SetVector(new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, -2f));
            Frames(0.02f);
            // After line C's vectors change, the next frame redoes the working and gives -3.00.
            Assert.EndsWith("= -3.00", text.text);
        }
    }
}
