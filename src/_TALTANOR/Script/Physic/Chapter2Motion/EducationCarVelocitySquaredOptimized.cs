using _TALTANOR.Script.Physic.Chapter2Motion;
using UnityEngine;
using System; // Vital for Action

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Solves v^2 = u^2 + 2as for whichever of u, v, a or s the mode leaves locked. After each
    /// solve it derives t through CalcTime.
    /// </summary>
    public class EducationCarVelocitySquaredOptimized : BaseMotionPhysicsOptimized
    {
        // 4 rows: u (initial speed), v (final speed), a (acceleration), s (distance)
        public PhysicsProperty propU;
        public PhysicsProperty propV;
        public PhysicsProperty propA;
        public PhysicsProperty propS;

        // --- Initial Values ---
        protected override void InitializeProperties()
        {
            // init u: Default 20, Range 0-50
            propU.Initialize(20f, 0f, 50f, (val) => val_u = val);

            // init v: Default 0, Range 0-60
            propV.Initialize(0f, 0f, 60f, (val) => val_v = val);

            // init a: Default 1.5 (m/s²), Range -20 to 20
            // The negative range is important for stop calculations.
            propA.Initialize(1.5f, -20f, 20f, (val) => val_a = val);

            // init s: Default 75, Range 0-500
            propS.Initialize(75f, 0f, 500f, (val) => val_s = val);
        }

        // --- Reset Default Behaviors ---
        protected override void ResetDefaults()
        {
            // 1. Reset BackEnd
            // Set default values in back-end fields
            val_u = 20f;
            val_v = 0f;
            val_a = 1.5f;
            val_s = 75f;

            // 2. Reset UI
            // Call ResetTo for each property so the UI Slider/Text shows correctly
            propU.ResetTo(20);
            propV.ResetTo(0);
            propA.ResetTo(1.5f);
            propS.ResetTo(75);
        }

        // --- Setup UI interaction according to Mode ---
        protected override void SetupUIForMode(int mode)
        {
            // enable all first 
            propU.SetInteractable(true);
            propV.SetInteractable(true);
            propA.SetInteractable(true);
            propS.SetInteractable(true);

            switch (mode)
            {
                case 0: // --- BASIC MODE: Find Final Speed (v) ---
                        // lock v + Override "?"
                    propV.SetInteractable(false, "?");
                    // Equation index 0
                    ActivateEquation(0);
                    break;
                case 1: // --- MODE A: Find Initial Speed (u) ---
                        // lock u + Override "?"
                    propU.SetInteractable(false, "?");
                    // Equation index 1
                    ActivateEquation(1);
                    break;
                case 2: // --- MODE B: Find Acceleration (a) ---
                        // lock a + Override "?"
                    propA.SetInteractable(false, "?");
                    // Equation index 2
                    ActivateEquation(2);
                    break;
                case 3: // --- MODE C: Find Distance (s) ---
                        // lock s + Override "?"
                    propS.SetInteractable(false, "?");
                    // Equation index 3
                    ActivateEquation(3);
                    break;
            }
        }

        // --- Register Solvers ---
        protected override void RegisterSolvers()
        {
            // Mode 0: Solve final speed (v)
            _solvers.Add(0, () =>
            {
                // Formula: v = sqrt(u^2 + 2*a*s)
                float valUnderRoot = (val_u * val_u) + (2 * val_a * val_s);

                // Error check: a negative value has no real root
                if (valUnderRoot < 0)
                {
                    // On this error path, val_v and the slider keep their previous values, and
                    // CalcTime is not called.
                    feedbackText.text = "Error";
                    return;
                }
                val_v = Mathf.Sqrt(valUnderRoot);

                // Update results
                feedbackText.text = $"v: {val_v:F2} m/s";
                propV.SetCalculatedValue(val_v);

                // Update time
                CalcTime();
            });

            // Mode 1: Solve initial speed (u)
            _solvers.Add(1, () =>
            {
                // Formula: u = sqrt(v^2 - 2*a*s)
                float valUnderRoot = (val_v * val_v) - (2 * val_a * val_s);

                // Error check
                if (valUnderRoot < 0)
                {
                    feedbackText.text = "Error";
                    return;
                }
                // The square root always returns the non-negative root, so a computed u is never
                // negative.
                val_u = Mathf.Sqrt(valUnderRoot);

                // Update results
                feedbackText.text = $"u: {val_u:F2} m/s";
                propU.SetCalculatedValue(val_u);

                // Update time
                CalcTime();
            });

            // Mode 2: Solve for Acceleration (a)
            _solvers.Add(2, () =>
            {
                // Avoid division by zero
                if (val_s == 0)
                {
                    return;
                }
                // Formula: a = (v^2 - u^2) / (2*s)
                val_a = ((val_v * val_v) - (val_u * val_u)) / (2 * val_s);

                // Update results
                feedbackText.text = $"a: {val_a:F2} m/s²";
                propA.SetCalculatedValue(val_a);

                // Update time
                CalcTime();
            });

            // Mode 3: Find distance (s)
            _solvers.Add(3, () =>
            {
                // Avoid division by zero
                if (val_a == 0)
                {
                    return;
                }
                // Formula: s = (v^2 - u^2) / (2*a)
                val_s = ((val_v * val_v) - (val_u * val_u)) / (2 * val_a);

                // Update results
                feedbackText.text = $"s: {val_s:F2} m";
                propS.SetCalculatedValue(val_s);

                // Update time
                CalcTime();
            });
        }

        // --- Auxiliary function to calculate time t ---
        void CalcTime()
        {
            // If the acceleration is different from 0 (accelerating or decelerating)
            if (Mathf.Abs(val_a) > 0.001f)
            {
                // Apply: t = |(v - u) / a|
                val_t = Mathf.Abs((val_v - val_u) / val_a);
            }
            // Special case: If acceleration = 0 (constant speed) => t = s / u
            else
            {
                // When a is about 0 and u is 0, the car never moves, so t is set to 0 instead of
                // dividing by zero.
                val_t = (val_u > 0) ? val_s / val_u : 0;
            }
        }
    }
}
