using UnityEngine;

/// <summary>
/// The Earth as a sphere with an observation point at a latitude and longitude. The field arrow
/// there points north turned east by the declination D and dips below the horizontal by the
/// inclination I; its components are H = B cos I and Z = B sin I.
/// </summary>
public class EarthFieldSphere : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private float radius = 1f;
    [Tooltip("Point on the surface; its forward is the local vertical and its up the local north")]
    [SerializeField] private Transform observationPoint;
    [Tooltip("Child of the observation point; its length follows B")]
    [SerializeField] private Transform fieldArrow;
    [SerializeField] private float arrowLengthPerMicroTesla = 0.01f;

    [Header("Field")]
    [SerializeField] private float latitude;
    [SerializeField] private float longitude;
    [SerializeField] private float declination;
    [SerializeField] private float inclination;
    [Tooltip("Total field B, in μT")]
    [SerializeField] private float magneticFieldStrength = 50f;

    /// <summary>
    /// Sets the values given, keeps the others, and returns H, Z and B in μT.
    /// </summary>
    public (float h, float z, float b) SetSliderValues(float? latitude = null, float? longitude = null, float? declination = null,
        float? inclination = null, float? magneticFieldStrengthReference = null)
    {
        this.latitude = latitude ?? this.latitude;
        this.longitude = longitude ?? this.longitude;
        this.declination = declination ?? this.declination;
        this.inclination = inclination ?? this.inclination;
        magneticFieldStrength = magneticFieldStrengthReference ?? magneticFieldStrength;

        Quaternion surface = Quaternion.Euler(-this.latitude, this.longitude, 0f);
        observationPoint.localRotation = surface;
        observationPoint.localPosition = surface * Vector3.forward * radius;
        fieldArrow.localRotation = Quaternion.AngleAxis(-this.declination, Vector3.forward)
                                   * Quaternion.AngleAxis(-this.inclination, Vector3.right)
                                   * Quaternion.Euler(-90f, 0f, 0f);
        fieldArrow.localScale = new Vector3(1f, 1f, magneticFieldStrength * arrowLengthPerMicroTesla);

        float h = magneticFieldStrength * Mathf.Cos(this.inclination * Mathf.Deg2Rad);
        float z = magneticFieldStrength * Mathf.Sin(this.inclination * Mathf.Deg2Rad);
        return (h, z, Mathf.Sqrt(h * h + z * z));
    }
}
