/*
 * Runs a one-dimensional, constant-acceleration car demo that subclasses complete with
 * mode-specific solvers and UI. Start wires up the buttons and dropdown, lets the subclass set its
 * ranges and register solvers, then resets. Simulate runs the solver picked by the dropdown. That
 * solver must leave val_u, val_a and val_t set, plus val_v for the graph. Update then advances
 * time, moves the car by v = u + a·t, recycles the road, spins the wheels and stops once val_t is
 * reached.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    public abstract class BaseMotionPhysicsOptimized : MonoBehaviour
    {
        [Header("--- Core ---")]
        [SerializeField] protected Transform carTransform;
        [SerializeField] protected VelocityGraphUI velocityGraph;
        private ISetableCinemachineCamera _cam;
        [Header("--- Visuals ---")]
        [SerializeField] protected Transform[] carWheels;
        [SerializeField] protected float wheelRadius = 0.35f;
        [SerializeField] protected Transform road;
        [SerializeField] protected float roadSegmentLength = 10f;

        [Header("--- UI Common ---")]
        [SerializeField] protected TMP_Dropdown problemMode;
        [SerializeField] protected Button simulateButton;
        [SerializeField] protected Button restartButton;
        [SerializeField] protected TextMeshProUGUI feedbackText;
        [SerializeField] protected TextMeshProUGUI liveStatsText;
        [SerializeField] protected TextMeshProUGUI velocityLiveStatsText;
        [SerializeField] protected GameObject[] equations;

        // Generic values
        protected float val_u, val_v, val_a, val_t, val_s;

        // Logic State
        protected float currentTime;
        protected bool isSimulating;
        private Vector3 _initialPos;
        private Vector3 _roadInitialPos;
        private bool _hasInitialized;
        
        // Dictionary for Strategy Pattern: Mode -> Solver Action
        protected Dictionary<int, Action> _solvers = new Dictionary<int, Action>();

        // --- Abstract Methods (Must be implemented by child classes) ---

        protected abstract void InitializeProperties();
        /// <summary>
        /// Called once in Start, after InitializeProperties.
        /// </summary>
        protected abstract void RegisterSolvers();
        /// <summary>
        /// Called after every equation object is hidden, so a subclass only has to show the ones
        /// for this mode, for example through ActivateEquation.
        /// </summary>
        protected abstract void SetupUIForMode(int mode);
        protected abstract void ResetDefaults();

        // --- Unity Lifecycle ---

        protected virtual void OnEnable()
        {
            // Unity enables the component before Start runs, so the first enable is skipped until
            // the camera, start positions and solvers are set up.
            if (!_hasInitialized) return;
            OnReset();
        }

        protected virtual void Start()
        {
            _cam = GetComponent<ISetableCinemachineCamera>();
            _initialPos = carTransform.position;
            if (road) _roadInitialPos = road.position;

            simulateButton.onClick.AddListener(OnSimulate);
            restartButton.onClick.AddListener(OnReset);
            problemMode.onValueChanged.AddListener(OnModeChanged);
            
            InitializeProperties(); // Allow child to setup ranges
            RegisterSolvers();      // Allow child to register solver functions
            _hasInitialized = true;
            OnReset();
        }

        // --- Core Logic ---

        private void OnSimulate()
        {
            _cam.SetupCamera(0);
            // Each run restarts from the recorded start, so positions don't build up across runs.
            carTransform.position = _initialPos;
            if (road) road.position = _roadInitialPos;
            currentTime = 0f;

            // Execute the solver for the selected mode
            if (_solvers.TryGetValue(problemMode.value, out var solver))
            {
                solver();
            }

            // Initialize Graph
            if (velocityGraph)
            {
                velocityGraph.InitializeGraph(val_u, val_v, val_t);
            }
            isSimulating = true;
        }

        protected virtual void Update()
        {
            if (!isSimulating) return;

            currentTime += Time.deltaTime;
            // Basic Kinematics
            float currentV = val_u + (val_a * currentTime);
            _cam.CameraRotateController(currentV);
            if (velocityGraph)
                velocityGraph.UpdateLivePoint(currentTime, currentV);
            // The frame's distance uses the velocity at the frame's end time, so the total runs a
            // little ahead of u·t + a·t²/2. With u=0, a=2 and dt=0.5, the frames move 0.5 and 1.0,
            // 1.5 in total against an exact 1.0.
            float moveDist = currentV * Time.deltaTime;
            carTransform.Translate(moveDist, 0, 0);

            // Road Recycling
            if (road)
            {
                // The road jumps one segment toward the car once the car is a full segment away.
                // With 10-unit segments, the car at x 10 and the road at 0, the road moves to 10.
                float diff = carTransform.position.x - road.position.x;
                if (diff >= roadSegmentLength) road.position += Vector3.right * roadSegmentLength;
                else if (diff <= -roadSegmentLength) road.position -= Vector3.right * roadSegmentLength;
            }

            // Wheel Rolling Physics
            float wheelCircumference = 2 * Mathf.PI * wheelRadius;
            // Degrees for rolling without slip: with radius 0.35 the circumference is about 2.2,
            // so a 0.22 move turns each wheel about 36 degrees.
            float rotationAmount = (moveDist / wheelCircumference) * 360f;

            foreach (var wheel in carWheels)
            {
                if (wheel) wheel.Rotate(rotationAmount, 0, 0);
            }

            // TextMeshPro reads {0:1} as one decimal place.
            liveStatsText.SetText("t: {0:1}s", currentTime);
            velocityLiveStatsText.SetText("v: {0:1} m/s", currentV);

            // The check runs after the move, so the last frame can pass val_t by up to one frame's
            // time.
            if (currentTime >= val_t) isSimulating = false;
        }

        private void OnReset()
        {
            isSimulating = false;
            currentTime = 0f;
            _cam.SetupCamera(1);
            carTransform.position = _initialPos;
            if (road) road.position = _roadInitialPos;

            foreach (var wheel in carWheels)
            {
                if (wheel) wheel.localRotation = Quaternion.identity;
            }

            ResetDefaults();
            // Called directly because setting the dropdown to the value it already holds raises no
            // change event.
            OnModeChanged(0);
            problemMode.value = 0;
            
            feedbackText.text = "";
            liveStatsText.SetText("t: 0.0s");
            velocityLiveStatsText.SetText("v: 0.0 m/s");
            if (velocityGraph)
            {
                velocityGraph.InitializeGraph(0, 0, 10);
            }
        }

        private void OnModeChanged(int mode)
        {
            // Generic: Disable all equations and set up new mode
            if (equations != null)
                foreach (var obj in equations)
                    if (obj) obj.SetActive(false);

            SetupUIForMode(mode);
        }

        protected void ActivateEquation(int index)
        {
            // Out-of-range indices and empty slots are ignored.
            if (index >= 0 && index < equations.Length && equations[index])
            {
                equations[index].SetActive(true);
            }
        }
    }
}
