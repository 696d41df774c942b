using _TALTANOR.Script.Physic.Chapter2Motion;
using UnityEngine;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Solves v = u + a*t for whichever of u, v, a or t the mode leaves locked. Unlike the other
    /// lesson classes, these solvers do not derive a secondary quantity.
    /// </summary>
    public class EducationCarMotionOptimized : BaseMotionPhysicsOptimized
    {
        // 4 rows: u, v, a, t (dependent on the mode)
        [Header("--- Inputs ---")]
        public PhysicsProperty propU;   // Var Van_toc_dau
        public PhysicsProperty propV;   // Result Van_toc_cuoi
        public PhysicsProperty propA;   // Var Gia_toc
        public PhysicsProperty propT;   // Var Thoi_gian
        // --- Initial Values ---
        protected override void InitializeProperties()
        {
            // init u: Default 0, Range 0-100
            propU.Initialize(0f, 0f, 100f, (val) => val_u = val);

            // init v: Default 0, Range 0-100
            propV.Initialize(0f, 0f, 100f, (val) => val_v = val);

            // init a: Default 0, Range -20 - 20
            propA.Initialize(0f, -20f, 20f, (val) => val_a = val);

            // init t: Default 10, Range 0-30
            propT.Initialize(10f, 0f, 30f, (val) => val_t = val);
        }

        // --- Reset Default Behaviors ---
        protected override void ResetDefaults()
        {
            // 1. Reset BackEnd
            val_u = 0f; val_v = 0f; val_a = 0f; val_t = 10f;

            // 2. Reset UI
            propU.ResetTo(0);
            propV.ResetTo(0);
            propA.ResetTo(0);
            propT.ResetTo(10);
        }
        // --- Setup UI interaction according to Mode ---
        protected override void SetupUIForMode(int mode)
        {
            // enable all first 
            propU.SetInteractable(true);
            propV.SetInteractable(true);
            propA.SetInteractable(true);
            propT.SetInteractable(true);
            // Here the mode number and the equation index are the same in every case.
            switch (mode)
            {
                case 0: // --- MODE DEFAULT: FIND VELOCITY (v) ---
                        // lock v + Override "?"
                    propV.SetInteractable(false, "?");
                    // Equation index 0
                    ActivateEquation(0);
                    break;
                case 1: // --- MODE A: FIND ACCELERATION (a) ---
                        // lock a + Override "?"
                    propA.SetInteractable(false, "?");
                    // Equation index 1
                    ActivateEquation(1);
                    break;
                case 2: // --- MODE B: FIND TIME (t) ---
                        // lock t + Override "?"
                    propT.SetInteractable(false, "?");
                    // Equation index 2
                    ActivateEquation(2);
                    break;
                case 3: // --- MODE C: FIND VELOCITY INITIAL (u) ---
                        // lock u + Override "?"
                    propU.SetInteractable(false, "?");
                    // Equation index 3
                    ActivateEquation(3);
                    break;
            }
        }
        // --- Register Solvers ---
        protected override void RegisterSolvers()
        {
            // Default Mode 0: Find v
            _solvers.Add(0, () =>
            {
                // Formula: v = u + a * t
                val_v = val_u + (val_a * val_t);
                // Update UI Result
                feedbackText.text = $"v: {val_v:F2} m/s";
                // Update the slider and input with the result
                propV.SetCalculatedValue(val_v);
            });
            // Mode 1: Find Acceleration (a)
            _solvers.Add(1, () =>
            {
                // Check division by zero
                if (val_t <= 0) return;

                // Formula: a = (v - u) / t
                val_a = (val_v - val_u) / val_t;

                // Example: u = 0, v = 20 and t = 10 gives a = 2 m/s².
                feedbackText.text = $"a: {val_a:F2} m/s²";
                propA.SetCalculatedValue(val_a);
            });
            // Mode 2: Find Time (t)
            _solvers.Add(2, () =>
            {
                // Check division by zero
                if (val_a == 0) return;

                // Formula: t = (v - u) / a
                val_t = (val_v - val_u) / val_a;

                feedbackText.text = $"t: {val_t:F2} s";
                propT.SetCalculatedValue(val_t);
            });
            // Mode 3: Find Initial Velocity (u)
            _solvers.Add(3, () =>
            {
                // Formula: u = v - a * t
                val_u = val_v - (val_a * val_t);

                feedbackText.text = $"u: {val_u:F2} m/s";
                propU.SetCalculatedValue(val_u);
            });
        }
    }
}
