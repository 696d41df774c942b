/*
 * Drives an interactive lesson on vertical launch under gravity. The user picks one of four
 * problem modes and supplies two of u (launch speed), h (height), v (final velocity) and t (time)
 * through paired input fields and sliders. RunSimulation solves the other two with
 * constant-acceleration equations, writes them back into the UI and shows worked LaTeX steps.
 * Update then animates the object up from groundY, mapping physical height to scene height and
 * feeding a velocity graph, until t elapses. The _u, _h, _v and _t fields are shared: the control
 * callbacks write them, and the solver and animation read them, while _isSimulating gates both
 * Update and the live text refresh.
 */
using _TALTANOR.Script.Physic.Chapter2Motion;
using TexDrawLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OurProject._TALTANOR.Scripts.Physics.Chapter2
{
    public class UpwardMoving : MonoBehaviour
    {
        [Header("--- Graph System ---")]
        public VelocityGraphUI velocityGraph;

        [Header("--- Setup References ---")]
        public Transform objectTransform;

        /// <summary>
        /// World Y of the launch point: physical height 0 maps here, and it is the low end of the
        /// lerp in PhysicalToVisualY.
        /// </summary>
        public float groundY;

        [Header("--- Visual Scale ---")]
        public float visualMaxY = 12f;

        /// <summary>
        /// Physical metres that map to visualMaxY. With the defaults and groundY 0, the seeded
        /// 122.5 m gives a fraction of 0.6125 and a scene Y of about 7.35.
        /// </summary>
        public float physicalHeightForMaxY = 200f;

        [Header("--- UI Inputs ---")]
        public TMP_Dropdown problemMode;

        public TMP_InputField inputU;
        public TMP_InputField inputH;
        public TMP_InputField inputV;
        public TMP_InputField inputT;

        [Header("--- UI Inputs (Sliders) ---")]
        public Slider sliderU;

        public Slider sliderH;
        public Slider sliderV;
        public Slider sliderT;


        [SerializeField] private TEXDraw vEquationExplanationTxt;
        [SerializeField] private TEXDraw sEquationExplanationTxt;
        [SerializeField] private TEXDraw v2EquationExplanationTxt;
        [SerializeField] private TEXDraw vResultTxt;
        [SerializeField] private TEXDraw sResultTxt;
        [SerializeField] private TEXDraw v2ResultTxt;
        [SerializeField] private TextMeshProUGUI velocity;

        [Header("--- Simulation Controls ---")]
        public Button simulateButton;

        public Button restartButton;

        // Variables
        private float _h, _v, _u, _t;

        /// <summary>
        /// The literals 4.9f and 19.6f used below are G/2 and 2G, so changing G also means changing
        /// them.
        /// </summary>
        private const float G = 9.8f;
        private float _currentTime;
        /// <summary>
        /// Set only by RunSimulation and cleared when Update reaches _t or on reset; while true,
        /// control callbacks skip the equation text refresh.
        /// </summary>
        private bool _isSimulating = false;

        private Vector3 _initialPosition;

        /// <summary>
        /// Captured once in Awake so the object only ever moves along Y; if objectTransform is
        /// unset these stay 0.
        /// </summary>
        private float _startX;
        private float _startZ;

        private float _visualStartY;
        private float _visualPeakY;
        // ====== Start หรือ OnEnable ======

        private void OnEnable()
        {
            // เมื่อเปิดหน้านี้ => รีเซ็ตทุกอย่างใหม่
            ResetSimulation();
        }

        /// <summary>
        /// Runs before OnEnable, so the X/Z capture is in place before the reset in OnEnable first
        /// moves the object.
        /// </summary>
        void Awake()
        {
            if (objectTransform != null)
            {
                _startX = objectTransform.position.x;
                _startZ = objectTransform.position.z;
            }
        }

        /// <summary>
        /// Listeners must be wired before the seed values below are written, because those writes
        /// reach the fields only through the slider and input callbacks.
        /// </summary>
        void Start()
        {
            // 1. ผูก Event ปุ่ม
            simulateButton.onClick.AddListener(RunSimulation);
            restartButton.onClick.AddListener(ResetSimulation);
            // Switching mode re-locks the controls and redraws the equations but does not solve;
            // solving waits for the simulate button.
            problemMode.onValueChanged.AddListener(OnModeChanged);

            // 2. ตั้งค่า Slider Range และ Bidirectional Binding
            // Slider Range สามารถปรับได้ตามความเหมาะสม
            SetupSliderRange(sliderU, 0, 200);
            // These are only starting ranges. SetInputAndSlider widens them when a computed value
            // falls outside.
            SetupSliderRange(sliderH, 0, 500);
            SetupSliderRange(sliderV, 0, 200);
            SetupSliderRange(sliderT, 0, 30);

            // Setup Input/Slider Binding (ใช้ void delegate ที่รับ float)
            SetupBidirectional(inputU, sliderU, (val) =>
            {
                _u = val;

                // During an animation, edits still update _u, but the text keeps showing the
                // values that were solved.
                if (!_isSimulating) UpdateEquationText(_t, _v, _h, _u);
            });

            SetupBidirectional(inputH, sliderH, (val) =>
            {
                _h = val;
                // Only the height callback snaps the object back to the ground, and not while an
                // animation is running.
                if (_isSimulating) return;
                // SET TO GROUND POSITION
                SetObjectToGroundPosition();
                UpdateEquationText(_t, _v, _h, _u);
            });

            SetupBidirectional(inputV, sliderV, (val) =>
            {
                _v = val;

                if (!_isSimulating) UpdateEquationText(_t, _v, _h, _u);
            });

            SetupBidirectional(inputT, sliderT, (val) =>
            {
                _t = val;
                if (!_isSimulating) UpdateEquationText(_t, _v, _h, _u);
            });

            // The seeds form one consistent problem: u = 49 and t = 5 give v = 49 − 9.8×5 = 0 and
            // h = 245 − 122.5 = 122.5, so every mode starts from matching numbers. Height is
            // written last and snaps the object to the ground.
            SetInputAndSlider(inputU, sliderU, 49f);
            SetInputAndSlider(inputT, sliderT, 5f);
            SetInputAndSlider(inputV, sliderV, 0f);
            SetInputAndSlider(inputH, sliderH, 122.5f);


            // 3. Initialize UI State (เรียก OnModeChanged)
            OnModeChanged(0);
            // ResetSimulation runs OnModeChanged again with the dropdown's current value, so that
            // second pass sets the final UI state.
            ResetSimulation();
        }

        // ฟังก์ชันสำหรับบังคับให้วัตถุค้างอยู่ที่พื้น
        private void SetObjectToGroundPosition()
        {
            if (objectTransform != null)
            {
                objectTransform.position = new Vector3(_startX, groundY, _startZ);
            }
        }

        /// <summary>
        /// Maps a physical height linearly onto groundY to visualMaxY. Negative heights clamp to
        /// the ground and heights over physicalHeightForMaxY clamp to the top.
        /// </summary>
        private float PhysicalToVisualY(float physicalY)
        {
            // ยึดค่าตำแหน่งบนพื้นคงที่ไว้เสมอ
            float fraction = Mathf.Clamp01(physicalY / physicalHeightForMaxY);


            return Mathf.Lerp(groundY, visualMaxY, fraction);
        }

        // --- Logic Functions ---

        void OnModeChanged(int mode)
        {
            // Every group is unlocked first so the previous mode's locks do not carry over; each
            // case then locks its two unknowns.
            SetGroupInteractable(inputU, sliderU, true);
            SetGroupInteractable(inputH, sliderH, true);
            SetGroupInteractable(inputV, sliderV, true);
            SetGroupInteractable(inputT, sliderT, true);
            switch (mode)
            {
                case 0: // Find H, v (Given u, t): **Lock v, h**
                    SetGroupInteractable(inputV, sliderV, false);
                    SetGroupInteractable(inputH, sliderH, false);
                    // Writing "?" fires the input's onValueChanged, but the parse fails there, so
                    // _v and _h keep their previous values.
                    inputV.text = "?";
                    inputH.text = "?";
                    break;
                case 1: // Find t, H (Given u, v): **Lock t, h**
                    SetGroupInteractable(inputT, sliderT, false);
                    SetGroupInteractable(inputH, sliderH, false);
                    inputT.text = "?";
                    inputH.text = "?";
                    break;
                case 2: // Find u, t (Given v, H): **Lock u, t**
                    SetGroupInteractable(inputU, sliderU, false);
                    SetGroupInteractable(inputT, sliderT, false);
                    inputU.text = "?";
                    inputT.text = "?";
                    break;
                case 3: // Find u, v (Given H, t): **Lock u, v**
                    SetGroupInteractable(inputU, sliderU, false);
                    SetGroupInteractable(inputV, sliderV, false);
                    inputU.text = "?";
                    inputV.text = "?";
                    break;
            }

            // Redraws with the stored fields, so the text reflects the last known values even for
            // the unknowns shown as "?".
            UpdateEquationText(_t, _v, _h, _u);
        }

        void RunSimulation()
        {
            // The dropdown value is read again here rather than trusted from OnModeChanged, so the
            // solved pair always matches the current selection.
            int mode = problemMode.value;

            // 1. ดึงค่า 'ความรู้' จาก Input Field ที่ปลดล็อค
            if (inputU.interactable && float.TryParse(inputU.text, out float u)) _u = u;
            // Only unlocked fields are read; a field that fails to parse leaves its backing value
            // as it was.
            if (inputH.interactable && float.TryParse(inputH.text, out float h)) _h = h;
            if (inputV.interactable && float.TryParse(inputV.text, out float v)) _v = v;
            if (inputT.interactable && float.TryParse(inputT.text, out float t)) _t = t;


            // 2. คำนวณค่าที่เหลือ
            /* Mode 0: Given u, t (Unknown v, s) */

            switch (mode)
            {
                case 0:
                    // v = u − gt and h = ut − gt²/2. For u = 49 and t = 5: v = 0 and h = 122.5.
                    _v = _u - G * _t;
                    _h = (_u * _t) - (4.9f * _t * _t);

                    // Writing back goes through the bound controls, so their callbacks set _v and
                    // _h again and may widen the slider ranges.
                    SetInputAndSlider(inputV, sliderV, _v);
                    SetInputAndSlider(inputH, sliderH, _h);
                    break;

                /* Mode 1: Given u, v (Unknown t, s) */
                case 1:
                    // t = (u − v)/g and h = (u² − v²)/2g. For u = 49 and v = 0: t = 5 and h =
                    // 2401/19.6 = 122.5.
                    _t = (_u - _v) / G;
                    _h = (_u * _u - _v * _v) / (2 * G);

                    SetInputAndSlider(inputT, sliderT, _t);
                    SetInputAndSlider(inputH, sliderH, _h);
                    break;

                /* Mode 2: Given v, s (Unknown u, t) */
                case 2:
                {
                    // u² = v² + 2gh (19.6 = 2G), and the positive root is taken. For v = 0 and h =
                    // 122.5: u² = 2401, so u = 49 and then t = 5.
                    float uSquared = _v * _v + 19.6f * _h;

                    _u = Mathf.Sqrt(uSquared);

                    _t = (_u - _v) / G;
                    SetInputAndSlider(inputU, sliderU, _u);
                    SetInputAndSlider(inputT, sliderT, _t);
                }
                    break;

                /* Mode 3: Given s, t (Unknown u, v) */
                case 3:
                    // Solves h = ut − gt²/2 for u. For h = 122.5 and t = 5: u = 24.5 + 24.5 = 49,
                    // and then v = 0.
                    _u = (_h / _t) + (G * _t / 2);
                    _v = _u - G * _t;
                    SetInputAndSlider(inputU, sliderU, _u);
                    SetInputAndSlider(inputV, sliderV, _v);
                    break;
            }

            // 3. อัปเดท UI และเริ่มจำลอง
            UpdateEquationText(_t, _v, _h, _u);

            // The graph gets the same solved u, v and t that the animation below will follow.
            if (velocityGraph != null)
            {
                // กำหนดค่าเริ่มต้น (u, v * sign, t)
                velocityGraph.InitializeGraph(_u, _v, _t);
            }

            _visualStartY = groundY;
            _visualPeakY = PhysicalToVisualY(_h);

            // The object is put back at the ground before the clock restarts, so each run begins
            // at height 0.
            SetObjectToGroundPosition();

            _currentTime = 0f;
            _isSimulating = true; // เริ่มจำลอง
        }

        /// <summary>
        /// Advances the launch clock each frame while a run is active, then moves the object,
        /// updates the graph point and sets the live velocity label.
        /// </summary>
        void Update()
        {
            if (!_isSimulating) return;

            _currentTime += Time.deltaTime;

            // Height is recomputed from _u and the elapsed time rather than taken from _h. Max
            // with 0 keeps the object from sinking below ground once it has fallen back.
            float physicalY = (_u * _currentTime) - (0.5f * G * _currentTime * _currentTime);
            physicalY = Mathf.Max(0f, physicalY);

            // 2. แปลงค่าให้สัมพันธ์กับความสูงในโลก 3 มิติ
            float visualY = PhysicalToVisualY(physicalY);

            // 3. อัปเดทตำแหน่งก้อนกลมในฉาก
            if (objectTransform)
            {
                objectTransform.position = new Vector3(_startX, visualY, _startZ);
            }

            // Velocity goes negative after the top of the flight; for u = 49 it crosses zero at 5
            // s.
            float liveV = _u - (G * _currentTime);

            // 4. อัปเดทกราฟ (ถ้ามี)
            if (velocityGraph)
            {
                velocityGraph.UpdateLivePoint(_currentTime, liveV);
            }

            if (velocity) velocity.text = $"v = {liveV:F2} m/s";

            // 5. จำลองจบเมื่อเวลาถึง T วินาที
            if (_currentTime >= _t)
            {
                _isSimulating = false;

                // บังคับยิงค่าสุดท้าย ณ เวลา T พอดี
                float finalPhysicalY = (_u * _t) - (0.5f * G * _t * _t);
                finalPhysicalY = Mathf.Max(0f, finalPhysicalY);
                if (objectTransform)
                {
                    objectTransform.position = new Vector3(_startX, PhysicalToVisualY(finalPhysicalY), _startZ);
                }

                if (velocity) velocity.text = $"v = {_v:F2} m/s";
            }
        }

        /// <summary>
        /// Stops the run, grounds the object and clears the live label, but keeps the user's
        /// entered values.
        /// </summary>
        void ResetSimulation()
        {
            _isSimulating = false;
            // The first text render uses t = 0 and v = 0, and the OnModeChanged call below then
            // redraws with the stored _t and _v, so that later text is what stays on screen.
            _currentTime = 0f;

            // Reset Object Position
            SetObjectToGroundPosition();

            // Reset Text UI
            UpdateEquationText(0f, 0f, _h, _u);

            // Reset UI State (Lock/Unlock sliders based on mode)
            OnModeChanged(problemMode.value);

            if (velocity) velocity.text = "";

            // With t = 0 the graph is reset to show only the launch speed until the next run.
            if (velocityGraph != null)
            {
                // วาดกราฟโชว์ค่า Theory ทันที
                velocityGraph.InitializeGraph(_u, 0, 0);
            }
        }

        /// <summary>
        /// Recomputes each mode's unknowns from its parameters independently of RunSimulation and
        /// fills three explanation/result pairs. Only the first text field is checked for presence,
        /// and the others are assumed to be assigned.
        /// </summary>
        private void UpdateEquationText(float t, float v, float h, float u)
        {
            if (!vEquationExplanationTxt) return;

            int mode = problemMode.value;

            switch (mode)
            {
                // --- [กลุ่ม 1: ต้องการหา h, v] ---
                case 0: // Given u, t
                {
                    // คำนวณ v และ h สำหรับสมการ
                    float finalV = u - (G * t);
                    float currentH = (u * t) - (4.9f * t * t);
                    // Third line cross-checks the height through v²: with u = 49, t = 5 and v = 0,
                    // both give 122.5.
                    float hFromVSquared = (u * u - finalV * finalV) / (2 * G);
                    // 1. v = u - gt
                    vEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{v = u - gt}} \\\quad \Rightarrow \; v = {u.ToString("F1")} - {G.ToString("F1")} \times {t.ToString("F2")}";
                    vResultTxt.text = $@"\quad \Rightarrow \; v = {finalV.ToString("F2")}\ \text{{m/s}}";


                    // 2. s = ut - 1/2gt^2
                    sEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{h = ut - \frac{{1}}{{2}}gt^2}} \\\quad \Rightarrow \; h = {u.ToString("F1")} \times {t.ToString("F2")} - \frac{{1}}{{2}} \times {G.ToString("F1")} \times {t.ToString("F2")}^2";
                    sResultTxt.text =
                        $@"\quad \Rightarrow \; h = {currentH.ToString("F2")}\ \text{{m}}";
                    // 3. h = (u^2 - v^2) / 2g
                    v2EquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{h = \frac{{u^2 - v^2}}{{2g}}}} \\\quad \Rightarrow \; h = \frac{{{u.ToString("F1")}^2 - {finalV.ToString("F2")}^2}}{{2 \times {G.ToString("F1")}}}";
                    v2ResultTxt.text = $@"\quad \Rightarrow \; h = {hFromVSquared.ToString("F2")}\ \text{{m}}";
                    break;
                }

                case 1: // Given u, v
                {
                    // คำนวณ t, h สำหรับสมการ
                    float currentT = (u - v) / G;
                    // Height comes from the derived time, so it should match hFromVSquared (u =
                    // 49, v = 0: t = 5 and both heights are 122.5).
                    float currentH = (u * currentT) - (4.9f * currentT * currentT);
                    float hFromVSquared = (u * u - v * v) / (2 * G);
                    // 1. t = (u - v) / g
                    vEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{t = \frac{{u - v}}{{g}}}} \\\quad \Rightarrow \; t = \frac{{{u.ToString("F1")} - {v.ToString("F1")}}}{{{G.ToString("F1")}}}";
                    vResultTxt.text =
                        $@"\quad \Rightarrow \; t = {currentT.ToString("F2")}\ \text{{s}}";

                    // 2. s = ut - 1/2gt^2
                    sEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{h = ut - \frac{{1}}{{2}}gt^2}} \\\quad \Rightarrow \; h = {u.ToString("F1")} \times {currentT.ToString("F2")} - \frac{{1}}{{2}} \times {G.ToString("F1")} \times {currentT.ToString("F2")}^2";
                    sResultTxt.text = $@"\quad \Rightarrow \; h = {currentH.ToString("F2")}\ \text{{m}}";

                    // 3. h = (u^2 - v^2) / 2g
                    v2EquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{h = \frac{{u^2 - v^2}}{{2g}}}} \\\quad \Rightarrow \; h = \frac{{{u.ToString("F1")}^2 - {v.ToString("F1")}^2}}{{2 \times {G.ToString("F1")}}}";
                    v2ResultTxt.text = $@"\quad \Rightarrow \; h = {hFromVSquared.ToString("F2")}\ \text{{m}}";
                    break;
                }

                // --- [กลุ่ม 3: ต้องการหา u, t] ---
                case 2: // Given v, h
                {
                    // คำนวณ u และ t จาก v, h ที่ให้มา
                    float calculatedU = Mathf.Sqrt(v * v + 2 * G * h);
                    // Same solve as in RunSimulation; the height re-derived from u and t should
                    // reproduce h, which gives the student a consistency check.
                    float calculatedT = (calculatedU - v) / G;
                    float height = calculatedU * calculatedT - 4.9f * calculatedT * calculatedT;
                    // 1. u = sqrt(v^2 + 2gh)
                    vEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{u = \sqrt{{v^2 + 2gh}}}} \\\quad \Rightarrow \; u = \sqrt{{{v.ToString("F1")}^2 + 2 \times {G.ToString("F1")} \times {h.ToString("F2")}}}";
                    vResultTxt.text =
                        $@"\quad \Rightarrow \; u = {calculatedU.ToString("F2")}\ \text{{m/s}}";


                    // 2. t = (u - v) / g
                    sEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{t = \frac{{u - v}}{{g}}}} \\\quad \Rightarrow \; t = \frac{{{calculatedU.ToString("F2")} - {v.ToString("F1")}}}{{{G.ToString("F1")}}}";
                    sResultTxt.text = $@"\quad \Rightarrow \; t = {calculatedT.ToString("F2")}\ \text{{s}}";

                    // 3. s = ut - 1/2gt^2 (Display final H)
                    v2EquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{h = ut - \frac{{1}}{{2}}gt^2}} \\\quad \Rightarrow \; h = {calculatedU.ToString("F2")} \times {calculatedT.ToString("F2")} - \frac{{1}}{{2}} \times {G.ToString("F1")} \times {calculatedT.ToString("F2")}^2";
                    v2ResultTxt.text = $@"\quad \Rightarrow \; h = {height.ToString("F2")}\ \text{{m}}";
                    break;
                }

                // --- [กลุ่ม 4: ต้องการหา u, v] ---
                case 3: // Given h, t
                {
                    // คำนวณ u และ v จาก h, t ที่ให้มา
                    float calculatedU = (h / t) + (G * t / 2);
                    // With h = 122.5 and t = 5: calculatedU = 49 and calculatedV = 0.
                    float calculatedV = calculatedU - G * t;

                    // Recomputes u from v² + 2gh as an independent check; it equals calculatedU
                    // when the given values are consistent (sqrt(0 + 2401) = 49).
                    float calculatedU2 = Mathf.Sqrt(calculatedV * calculatedV + 2 * G * h);
                    // 1. v = u - gt
                    vEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{v = u - gt}} \\\quad \Rightarrow \; v = {calculatedU.ToString("F2")} - {G.ToString("F1")} \times {t.ToString("F2")}";
                    vResultTxt.text =
                        $@"\quad \Rightarrow \; v = {calculatedV.ToString("F2")}\ \text{{m/s}}";


                    // 2. u = (h/t) + (gt/2)
                    sEquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{u = \frac{{h}}{{t}} + \frac{{gt}}{{2}}}} \\\quad \Rightarrow \; u = \frac{{{h.ToString("F2")}}}{{{t.ToString("F2")}}} + \frac{{{G.ToString("F1")} \times {t.ToString("F2")}}}{{2}}";
                    sResultTxt.text = $@"\quad \Rightarrow \; u = {calculatedU.ToString("F2")}\ \text{{m/s}}";

                    // 3. u = sqrt(v^2 + 2gh) (Check/Re-display for v^2 formula, result is u)
                    v2EquationExplanationTxt.text =
                        $@"\quad \Rightarrow \; \mathbf{{u = \sqrt{{v^2 + 2gh}}}} \\\quad \Rightarrow \; u = \sqrt{{{calculatedV.ToString("F2")}^2 + 2 \times {G.ToString("F1")} \times {h.ToString("F2")}}}";
                    v2ResultTxt.text = $@"\quad \Rightarrow \; u = {calculatedU2.ToString("F2")}\ \text{{m/s}}";
                    break;
                }
            }
        }

        // --- Helper Functions ---

        /// <summary> UI FUNCTION: Sets both input field and slider interactability. </summary>
        static void SetGroupInteractable(TMP_InputField input, Slider slider, bool state)
        {
            // Locks or unlocks both controls of a pair together; a null member is skipped.
            if (input) input.interactable = state;
            if (slider) slider.interactable = state;
        }

        /// <summary> UI FUNCTION: Sets input field text and expands slider range if needed. </summary>
        static void SetInputAndSlider(TMP_InputField input, Slider slider, float value)
        {
            // Setting text fires the field's onValueChanged, so for a bound pair the value
            // callback runs from here as well.
            if (input) input.text = value.ToString("F2"); // แสดงทศนิยม 2 ตำแหน่ง

            if (slider)
            {
                // ขยาย Range ของ Slider หากค่าคำนวณได้อยู่นอกเหนือ Range เดิม
                if (value > slider.maxValue) slider.maxValue = value;
                if (value < slider.minValue) slider.minValue = value; // ครอบคลุมค่าลบ

                // Changing the value fires the slider's onValueChanged, which reaches the bound
                // callback again.
                slider.value = value;
            }
        }

        /// <summary> UI FUNCTION: ตั้งค่า Range เริ่มต้นของ Slider </summary>
        static void SetupSliderRange(Slider s, float min, float max)
        {
            if (!s) return;
            s.minValue = min;
            s.maxValue = max;
        }

        /// <summary> UI FUNCTION: ตั้งค่าการเชื่อมโยง Two-Way ระหว่าง Slider และ InputField </summary>
        static void SetupBidirectional(TMP_InputField input, Slider slider, System.Action<float> onValueChange)
        {
            // A pair missing either control gets no binding at all, and its backing field then
            // changes only through RunSimulation.
            if (!slider || !input) return;

            // 1. Slider/Code -> Input: อัปเดต Input Field และ Member Variable เมื่อ Slider เปลี่ยน
            slider.onValueChanged.AddListener((float val) =>
            {
                onValueChange(val); // อัปเดตตัวแปรใน Class

                // อัปเดต Input Field หากผู้ใช้ไม่ได้กำลังพิมพ์อยู่
                if (!input.isFocused) input.text = val.ToString("F2");
            });

            // 2. Input -> Slider/Code: อัปเดต Slider และ Member Variable เมื่อ Input Field เปลี่ยน
            input.onValueChanged.AddListener((string text) =>
            {
                // Partial or placeholder text such as "-" or "?" does not parse and leaves the
                // state unchanged.
                if (!float.TryParse(text, out float val)) return;

                onValueChange(val); // อัปเดตตัวแปรใน Class
                // Passing null as the input while the field is focused updates only the slider.
                // The slider's own listener then runs onValueChange a second time with the same
                // value.
                SetInputAndSlider(input.isFocused ? null : input, slider, val); // อัปเดต Slider (และขยาย Range)
            });

            // 3. จัดรูปแบบเมื่อแก้ไขเสร็จ
            input.onEndEdit.AddListener((string text) =>
            {
                // Formats to two decimals once editing ends; assigning the text fires
                // onValueChanged again with the same value.
                if (float.TryParse(text, out float val)) input.text = val.ToString("F2");
            });
        }
    }
}
