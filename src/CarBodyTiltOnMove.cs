using UnityEngine;
using OurProject._TALTANOR.Scripts.Physics.Chapter4;

/// <summary>
/// Pitches the car body around local X from the simulator's running state: a steady lean while
/// moving and a brief opposite lean when it stops.
/// </summary>
public class CarBodyTiltOnMove : MonoBehaviour
{
    [Header("Refs")]
    [SerializeField] private Transform carBody; // assign “HWR_MarkII” (visual)

    [Header("Tilt Settings (degrees)")]
    // Backward lean (up) is negative X by default. If it leans forward, flip to +.
    [SerializeField] private float movingTiltX = -2f;     // while moving
    [SerializeField] private float stopKickTiltX = 2f;    // opposite lean on start of stop

    /// <summary>
    /// Used as 1 − e^(−smooth·dt), which keeps the easing the same at any frame rate; at 8 and dt =
    /// 0.016, about 12% of the gap closes per frame.
    /// </summary>
    [SerializeField] private float smooth = 8f;           // higher = snappier

    [Header("Stop Kick Timing")]
    [SerializeField] private float stopKickDuration = 0.18f; // how long the opposite lean shows

    [Header("State")]
    public bool isSimulating;

    private Quaternion _baseLocalRot;

    public WorkEnergyPower simulator;

    private bool _prevSimulating;
    private float _stopKickTimer;

    void Awake()
    {
        if (carBody == null) carBody = this.transform;
        // Tilt is applied on top of this captured rotation, so whatever pose the body had at Awake
        // is kept.
        _baseLocalRot = carBody.localRotation;                      // keep yaw/roll from animator
        _prevSimulating = isSimulating;
    }

    void OnEnable()
    {
        _stopKickTimer = 0f;
        _prevSimulating = isSimulating;
    }

    void Update()
    {
        // Polled every frame; simulator must be assigned or this throws.
        isSimulating = simulator._isSimulating;
        // Detect transitions
        if (_prevSimulating && !isSimulating)
        {
            //STOP just pressed → start the short opposite lean
            _stopKickTimer = stopKickDuration;
        }
        // Stored after the check so the stop transition is seen on exactly one frame.
        _prevSimulating = isSimulating;

        float targetPitch;
        if (isSimulating)
        {
            targetPitch = movingTiltX;           // steady lean while moving
        }
        else if (_stopKickTimer > 0f)
        {
            targetPitch = stopKickTiltX;         // opposite lean only at stop
            // Counts down only while stopped; restarting the simulation during the kick switches
            // straight back to the moving tilt.
            _stopKickTimer -= Time.deltaTime;
        }
        else
        {
            targetPitch = 0f;                    // idle → no pitch
        }

        // Build target rotation while keeping base yaw/roll from animator
        Quaternion targetRot = _baseLocalRot * Quaternion.Euler(targetPitch, 0f, 0f);

        // Smoothly rotate
        carBody.localRotation = Quaternion.Slerp(
            carBody.localRotation,
            targetRot,
            1f - Mathf.Exp(-smooth * Time.deltaTime)
        );
    }

    // Optional: call to instantly remove tilt (e.g., when resetting)
    public void ResetTiltInstant()
    {
        _stopKickTimer = 0f;
        // Also clears the kick timer so no stop lean comes back next frame.
        carBody.localRotation = _baseLocalRot;
    }
}
