using UnityEngine;

/// <summary>
/// A charged particle in a uniform magnetic field along the local x axis. The Lorentz force
/// F = q v × B turns its velocity at ω = qB/m, so it runs on a helix about the field.
/// </summary>
public class ChargedParticle : MonoBehaviour
{
    [Header("Particle")]
    [SerializeField] private float charge = 1f;
    [SerializeField] private float velocity = 2f;
    [SerializeField] private float magneticField = 1f;
    [Tooltip("Angle between the velocity and the field, in degrees")]
    [SerializeField] private float angle = 90f;
    [SerializeField] private float mass = 1f;

    private Vector3 startPosition;
    private Vector3 currentVelocity;

    private void Awake()
    {
        startPosition = transform.localPosition;
        ResetSimulation();
    }

    private void Update()
    {
        float omega = charge * magneticField / mass;
        currentVelocity = Quaternion.AngleAxis(-omega * Time.deltaTime * Mathf.Rad2Deg, Vector3.right) * currentVelocity;
        transform.localPosition += currentVelocity * Time.deltaTime;
    }

    /// <summary>
    /// Sets the values given, keeps the others, and starts the particle again.
    /// </summary>
    public void SetValues(float? charge = null, float? velocity = null, float? field = null, float? angle = null)
    {
        this.charge = charge ?? this.charge;
        this.velocity = velocity ?? this.velocity;
        magneticField = field ?? magneticField;
        this.angle = angle ?? this.angle;
        ResetSimulation();
    }

    public void ResetSimulation()
    {
        transform.localPosition = startPosition;
        float a = angle * Mathf.Deg2Rad;
        currentVelocity = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f) * velocity;
    }
}
