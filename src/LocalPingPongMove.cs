/*
 * Swings the object's local position and rotation back and forth between its starting pose and
 * that pose plus the offsets, each at its own speed.
 */
using UnityEngine;

public class LocalPingPongMove : MonoBehaviour
{
    [Header("Movement")]
    public Vector3 localMoveOffset = new Vector3(2f, 1f, 0f);
    public float moveSpeed = 1f;

    [Header("Rotation")]
    public Vector3 localRotationOffset = new Vector3(0f, 180f, 0f);
    public float rotationSpeed = 1f;

    private Vector3 startLocalPos;
    private Quaternion startLocalRot;

    /// <summary>
    /// The start pose is captured once, so both offsets stay relative to where the object sat at
    /// Start.
    /// </summary>
    void Start()
    {
        startLocalPos = transform.localPosition;
        startLocalRot = transform.localRotation;
    }

    void Update()
    {
        // PingPong bounces between 0 and 1; with moveSpeed 1, one full out-and-back cycle takes 2
        // seconds of Time.time.
        float lerpT = Mathf.PingPong(Time.time * moveSpeed, 1f);   // 0..1
        float rotT = Mathf.PingPong(Time.time * rotationSpeed, 1f);

        // Position: from startLocalPos to startLocalPos + localMoveOffset
        transform.localPosition = Vector3.Lerp(
            startLocalPos,
            startLocalPos + localMoveOffset,
            lerpT
        );

        // Rotation: from startLocalRot to startLocalRot * offset
        transform.localRotation = Quaternion.Lerp(
            startLocalRot,
            startLocalRot * Quaternion.Euler(localRotationOffset),
            rotT
        );
    }
}
