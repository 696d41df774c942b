using _TALTANOR.Script.Physic.Chapter2Motion;
using UnityEngine;
using System; // Cần thiết cho Action

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Solves the average-velocity relation s = (u + v) / 2 * t for whichever of u, v, s or t the
    /// mode leaves locked, then derives a from u, v and t.
    /// </summary>
    public class EducationCarDistanceOptimized : BaseMotionPhysicsOptimized
    {
        // 1. Khai báo 4 thuộc tính vật lý
        // u: Dùng cho Vận tốc đầu
        // v: Dùng cho Vận tốc cuối
        // s: Dùng cho Quãng đường
        // t: Dùng cho Thời gian
        public PhysicsProperty propU;
        public PhysicsProperty propV;
        public PhysicsProperty propS;
        public PhysicsProperty propT;

        // --- Khởi tạo giá trị ban đầu ---
        protected override void InitializeProperties()
        {
            // Khởi tạo u: Default 10, Range 0-50
            propU.Initialize(10f, 0f, 50f, (val) => val_u = val);

            // Khởi tạo v: Default 20, Range 0-50
            propV.Initialize(20f, 0f, 50f, (val) => val_v = val);

            // Khởi tạo s: Default 0, Range 0-500
            propS.Initialize(0f, 0f, 500f, (val) => val_s = val);

            // Khởi tạo t: Default 10, Range 0-30
            propT.Initialize(10f, 0f, 30f, (val) => val_t = val);
        }

        // --- Reset giá trị mặc định ---
        protected override void ResetDefaults()
        {
            // Reset biến back-end
            val_u = 10f;
            // These defaults are consistent with each other: (10 + 20) / 2 * 10 = 150, so s starts
            // matching the mode 0 result.
            val_v = 20f;
            // Mặc định S ban đầu = (10+20)/2 * 10 = 150m
            val_s = 150f;
            val_t = 10f;

            // Reset giao diện UI
            propU.ResetTo(10);
            propV.ResetTo(20);
            // ResetTo passes 150 although InitializeProperties set s to 0, so the displayed s
            // matches the back-end value after a reset.
            propS.ResetTo(150f);
            propT.ResetTo(10f);
        }

        // --- Thiết lập Mode UI (Input phụ thuộc vào Mode) ---
        protected override void SetupUIForMode(int mode)
        {
            // Bật tất cả trước
            propU.SetInteractable(true);
            propV.SetInteractable(true);
            propS.SetInteractable(true);
            propT.SetInteractable(true);

            // The mode number selects both the locked row and the equation index, and these two do
            // not follow the same order. Mode 0 shows equation 3, and modes 1 to 3 show equations
            // 0 to 2.
            switch (mode)
            {
                case 0: // --- MODE MẶC ĐỊNH: TÌM QUÃNG ĐƯỜNG (s) ---
                    // Khóa s + Hiện dấu "?"
                    propS.SetInteractable(false, "?");
                    // Equation index 3
                    ActivateEquation(3);
                    break;

                case 1: // --- MODE A: TÌM VẬN TỐC ĐẦU (u) ---
                    // Khóa u + Hiện dấu "?"
                    propU.SetInteractable(false, "?");
                    // Equation index 0
                    ActivateEquation(0);
                    break;

                case 2: // --- MODE B: TÌM VẬN TỐC CUỐI (v) ---
                    // Khóa v + Hiện dấu "?"
                    propV.SetInteractable(false, "?");
                    // Equation index 1
                    ActivateEquation(1);
                    break;

                case 3: // --- MODE C: TÌM THỜI GIAN (t) ---
                    // Khóa t + Hiện dấu "?"
                    propT.SetInteractable(false, "?");
                    // Equation index 2
                    ActivateEquation(2);
                    break;
            }
        }

        // --- Đăng ký các Solvers (Thuật toán giải) ---
        protected override void RegisterSolvers()
        {
            // Mode 0: Giải tìm Quãng đường S
            // Công thức: s = ((u + v) / 2) * t
            _solvers.Add(0, () =>
            {
                // With the defaults this gives ((10 + 20) / 2) * 10 = 150 m. There is no guard
                // here because nothing is divided.
                val_s = ((val_u + val_v) / 2) * val_t;
                feedbackText.text = $" s: {val_s:F2} m";
                propS.SetCalculatedValue(val_s); // Tự động cập nhật slider
                // CalcAccel must run after the new value is stored, because it reads val_u, val_v
                // and val_t.
                CalcAccel(); // Tính gia tốc dựa trên u, v, t
            });

            // Mode 1: Giải tìm vận tốc đầu u
            _solvers.Add(1, () =>
            {
                // Chống chia cho 0
                if (val_t <= 0) return;

                // Từ: s = (u + v)/2 * t
                // => 2s = (u + v)t
                // => 2s/t = u + v
                // => u = (2s/t) - v
                val_u = ((2 * val_s) / val_t) - val_v;

                // u can come out negative when 2s/t is smaller than v. For example, s = 50, t = 10
                // and v = 20 gives u = -10. SetCalculatedValue then widens the slider below 0.
                feedbackText.text = $"u: {val_u:F2} m/s";
                propU.SetCalculatedValue(val_u);
                CalcAccel();
            });

            // Mode 2: Giải tìm vận tốc cuối v
            _solvers.Add(2, () =>
            {
                if (val_t <= 0) return;

                // Tương tự: v = (2s/t) - u
                val_v = ((2 * val_s) / val_t) - val_u;

                feedbackText.text = $"v: {val_v:F2} m/s";
                propV.SetCalculatedValue(val_v);
                CalcAccel();
            });

            // Mode 3: Giải tìm thời gian t
            _solvers.Add(3, () =>
            {
                // s = (u+v)/2 * t
                // => t = 2s / (u + v)
                float denom = val_u + val_v;

                // When u + v is exactly 0, the solver returns early. val_t, the slider and the
                // feedback text all keep their previous values.
                if (denom == 0)
                {
                    return;
                }

                // With u = 10, v = 20 and s = 150: t = 300 / 30 = 10 s.
                val_t = (2 * val_s) / denom;

                feedbackText.text = $"t: {val_t:F2} s";
                propT.SetCalculatedValue(val_t);
                // A computed t can be negative if u + v is negative. In that case CalcAccel sets a
                // to 0.
                CalcAccel(); // Gia tốc có thể thay đổi tùy vào v và t mới
            });
        }

        // --- Hàm phụ trợ tính gia tốc (cập nhật vào biến a) ---
        void CalcAccel()
        {
            // a = (v - u) / t (nếu t > 0)
            if (val_t > 0)
                val_a = (val_v - val_u) / val_t;
            else
                val_a = 0;
        }
    }
}
