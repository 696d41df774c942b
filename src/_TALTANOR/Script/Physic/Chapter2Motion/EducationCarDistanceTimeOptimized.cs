using _TALTANOR.Script.Physic.Chapter2Motion;
using UnityEngine;
using System; // Important for Action

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Solves s = u*t + a*t^2/2 for the unknown of the mode: 0 s, 1 u, 2 a, 3 t.
    /// </summary>
    public class EducationCarDistanceTimeOptimized : BaseMotionPhysicsOptimized
    {
        // 4 rows: s, u, a, t 
        public PhysicsProperty propS; // Var Doc
        public PhysicsProperty propU; // Var Van_toc_dau
        public PhysicsProperty propA; // Var Gia_toc
        public PhysicsProperty propT; // Var Thoi_gian

        // --- Initial Values ---
        protected override void InitializeProperties()
        {
            // Init s: Default 0, Range 0-500
            propS.Initialize(0f, 0f, 500f, (val) => val_s = val);

            // Init u: Default 5, Range 0-50
            propU.Initialize(5f, 0f, 50f, (val) => val_u = val);

            // Init a: Default 10, Range -20 - 20
            propA.Initialize(10f, -20f, 20f, (val) => val_a = val);

            // Init t: Default 5, Range 0-30
            propT.Initialize(5f, 0f, 30f, (val) => val_t = val);
        }

        // --- Reset Default Behaviors ---
        protected override void ResetDefaults()
        {
            // 1. Reset BackEnd
            val_u = 5f;
            // Unlike InitializeProperties, this sets a to 10, not 0; the two are consistent here.
            // With these defaults, mode 0 gives s = 5*5 + 0.5*10*25 = 150 m.
            val_a = 10f;
            val_t = 5f;
            val_s = 0f;

            // position mode start 0
            propS.ResetTo(0);

            // 2. Reset UI
            propU.ResetTo(5);
            propA.ResetTo(10);
            propT.ResetTo(5);
        }

        // --- Setup UI interaction according to Mode ---
        protected override void SetupUIForMode(int mode)
        {
            // enable all first 
            propS.SetInteractable(true);
            propU.SetInteractable(true);
            propA.SetInteractable(true);
            propT.SetInteractable(true);

            switch (mode)
            {
                case 0: // --- DEFAULT MODE: FIND DISTANCE (s) ---
                        // Lock s + Override "?"
                    propS.SetInteractable(false, "?");
                    // Equation index 0
                    ActivateEquation(0);
                    break;

                case 1: // --- MODE A: FIND VELOCITY (u) ---
                        // Lock u + Override "?"
                    propU.SetInteractable(false, "?");
                    // Equation index 1
                    ActivateEquation(1);
                    break;

                case 2: // --- MODE B: FIND ACCELERATION (a) ---
                        // Lock a + Override "?"
                    propA.SetInteractable(false, "?");
                    // Equation index 2
                    ActivateEquation(2);
                    break;
                case 3: // --- MODE C: FIND TIME (t) ---
                        // Lock t + Override "?"
                    propT.SetInteractable(false, "?");
                    // Equation index 3
                    ActivateEquation(3);
                    break;
            }
        }

        // --- Register Solvers ---
        protected override void RegisterSolvers()
        {
            // Default Mode 0: Find Distance S
            _solvers.Add(0, () =>
            {
                // Example: u = 5, a = 10, t = 5 gives 25 + 125 = 150 m. A negative a can make s
                // negative, and the slider then widens below 0.
                val_s = (val_u * val_t) + (0.5f * val_a * val_t * val_t);
                feedbackText.text = $"s: {val_s:F2} m";
                propS.SetCalculatedValue(val_s);
                // v is computed after s but is not shown in any row. It is stored only for other
                // code that reads val_v.
                val_v = val_u + (val_a * val_t);
            });

            // Mode 1: Find u = (s - a*t^2/2) / t
            _solvers.Add(1, () =>
            {
                if (val_t <= 0) return;
                val_u = (val_s - 0.5f * val_a * val_t * val_t) / val_t;
                feedbackText.text = $"u: {val_u:F2} m/s";
                propU.SetCalculatedValue(val_u);
                val_v = val_u + (val_a * val_t);
            });

            // Mode 2: Find a = 2(s - u*t) / t^2
            _solvers.Add(2, () =>
            {
                if (val_t <= 0) return;
                val_a = 2f * (val_s - val_u * val_t) / (val_t * val_t);
                feedbackText.text = $"a: {val_a:F2} m/s²";
                propA.SetCalculatedValue(val_a);
                val_v = val_u + (val_a * val_t);
            });

            // Mode 3: Find t, the first time s is reached: t = (sqrt(u^2 + 2as) - u) / a
            _solvers.Add(3, () =>
            {
                float disc = (val_u * val_u) + (2 * val_a * val_s);
                if (disc < 0)
                {
                    feedbackText.text = "Error";
                    return;
                }
                val_t = Mathf.Abs(val_a) > 0.001f ? (Mathf.Sqrt(disc) - val_u) / val_a : (val_u > 0 ? val_s / val_u : 0);
                feedbackText.text = $"t: {val_t:F2} s";
                propT.SetCalculatedValue(val_t);
                val_v = val_u + (val_a * val_t);
            });
        }
    }
}
