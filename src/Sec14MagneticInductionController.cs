/*
 * Each frame, every soft-iron piece within range is moved towards the magnet, and it stops at the
 * contact distance. Awake records the pieces' world positions, and ResetFerroMagnetPositions
 * writes them back. Awake must have run before a reset, or the saved array will not exist.
 */
using UnityEngine;

/// <summary>
/// Section 14: magnetic induction. Pieces of soft iron near the magnet become magnets themselves
/// and are drawn to it until they touch; Reset puts them back where they started.
/// </summary>
public class Sec14MagneticInductionController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform magnet;
    [SerializeField] private Transform[] ferroMagnets;

    [Header("Attraction")]
    [SerializeField] private float range = 3f;
    [SerializeField] private float contactDistance = 0.5f;
    [SerializeField] private float speed = 2f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Magnetic induction: a piece of magnetic material such as soft iron becomes a magnet when it is brought near a magnet, " +
        "with the opposite pole next to the magnet's pole, so it is attracted. The magnetism induced in soft iron is lost when the magnet is taken away.";

    private Vector3[] startPositions;

    private void Awake()
    {
        startPositions = new Vector3[ferroMagnets.Length];
        for (int i = 0; i < ferroMagnets.Length; i++)
        {
            // World positions are stored, because Update and the reset both move pieces in world
            // space.
            startPositions[i] = ferroMagnets[i].position;
        }
    }

    private void Update()
    {
        foreach (Transform piece in ferroMagnets)
        {
            float distance = Vector3.Distance(piece.position, magnet.position);
            // A piece beyond range stays put. A piece already at or inside the contact distance is
            // left where it is.
            if (distance < range && distance > contactDistance)
            {
                Vector3 towards = (magnet.position - piece.position).normalized;
                // The step is capped at the gap left to the contact distance, so a piece never
                // passes it. With speed 2, a frame of 0.1 s and a distance of 0.6, the step is
                // min(0.2, 0.1) = 0.1, which ends the piece exactly at 0.5.
                piece.position += towards * Mathf.Min(speed * Time.deltaTime, distance - contactDistance);
            }
        }
    }

    public void ResetFerroMagnetPositions()
    {
        for (int i = 0; i < ferroMagnets.Length; i++)
        {
            ferroMagnets[i].position = startPositions[i];
        }
    }
}
