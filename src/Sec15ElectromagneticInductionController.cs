using UnityEngine;

/// <summary>
/// Section 15: electromagnetic induction. The magnet moves in and out of the coil; the flux
/// through the coil changes and the galvanometer needle turns with the induced emf,
/// ε = −N dΦ/dt.
/// </summary>
public class Sec15ElectromagneticInductionController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform magnet;
    [SerializeField] private Transform galvanometerNeedle;

    [Header("Motion")]
    [SerializeField] private float amplitude = 2f;
    [SerializeField] private float period = 4f;
    [Tooltip("Distance at which the flux through the coil has fallen off")]
    [SerializeField] private float coilSize = 1f;
    [SerializeField] private int turns = 100;
    [SerializeField] private float needleDegreesPerVolt = 100f;
    [SerializeField] private float maxDeflection = 60f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Electromagnetic induction: when the magnetic flux through a coil changes, an emf is induced in it, ε = −N dΦ/dt (Faraday's law). " +
        "The induced current flows so as to oppose the change that causes it (Lenz's law).";

    private float time;
    private float lastFlux = float.NaN;

    private void Update()
    {
        float dt = Time.deltaTime;
        time += dt;
        float x = amplitude * Mathf.Sin(2f * Mathf.PI * time / period);
        magnet.localPosition = new Vector3(x, magnet.localPosition.y, magnet.localPosition.z);

        // Flux of a small magnet on the coil's axis, in webers for a 1 mT·m² magnet.
        float s = x / coilSize;
        float flux = 1e-3f / Mathf.Pow(1f + s * s, 1.5f);
        float emf = float.IsNaN(lastFlux) || dt <= 0f ? 0f : -turns * (flux - lastFlux) / dt;
        lastFlux = flux;
        galvanometerNeedle.localRotation = Quaternion.Euler(0f, 0f, Mathf.Clamp(emf * needleDegreesPerVolt, -maxDeflection, maxDeflection));
    }
}
