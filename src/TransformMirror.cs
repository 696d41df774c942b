/*
 * Each frame, moves this object to the target's negated world position on every enabled axis, plus
 * the offset.
 */
using UnityEngine;

public class TransformMirror : MonoBehaviour
{
    [Header("Target to Mirror")]
    public Transform target;

    [Header("Mirror Axes Toggles")]
    public bool mirrorX = true;
    public bool mirrorY = true;
    public bool mirrorZ = true;

    [Header("Offset from Mirrored Position")]
    public Vector3 offset;

    void Update()
    {
        if (target == null) return;

        // Starting from this object's own position leaves disabled axes unchanged; target x 2 and
        // offset x 1 give x -1.
        Vector3 mirroredPos = transform.position;

        if (mirrorX)
            mirroredPos.x = -target.position.x + offset.x;

        if (mirrorY)
            mirroredPos.y = -target.position.y + offset.y;

        if (mirrorZ)
            mirroredPos.z = -target.position.z + offset.z;

        transform.position = mirroredPos;
    }
}
