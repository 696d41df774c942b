using UnityEngine;

/// <summary>
/// Section 10: the torque τ = N I A B sin θ on a current loop in a magnetic field, θ being the
/// angle between the loop's normal and the field. The loop swings towards θ = 0 and settles there.
/// </summary>
public class Sec10TorqueonSmallCurrentLoopinMFController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform coil;

    [Header("Loop")]
    [SerializeField] private float current;
    [SerializeField] private float magneticField;
    [SerializeField] private int turns = 1;
    [SerializeField] private float area = 1f;
    [SerializeField] private float momentOfInertia = 1f;
    [SerializeField] private float damping = 0.5f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Torque on a current loop: a loop of N turns and area A carrying current I in a field B feels a torque τ = N I A B sin θ, " +
        "where θ is the angle between the loop's normal and the field. It turns the loop until its plane is at right angles to the field.";

    private float theta = 90f;
    private float angularVelocity;

    private void Update()
    {
        float dt = Time.deltaTime;
        float torque = turns * current * area * magneticField * Mathf.Sin(theta * Mathf.Deg2Rad);
        angularVelocity += (-torque / momentOfInertia - damping * angularVelocity) * dt;
        theta += angularVelocity * dt * Mathf.Rad2Deg;
        coil.localRotation = Quaternion.Euler(0f, theta, 0f);
    }

    public void SetCurrentFlow(float value)
    {
        current = value;
    }

    public void SetMagneticFieldStrength(float value)
    {
        magneticField = value;
    }
}
