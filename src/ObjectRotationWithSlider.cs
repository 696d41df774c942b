using UnityEngine;
using UnityEngine.UI;

public class ObjectRotationWithSlider : MonoBehaviour
{
    public Slider xRotationSlider;
    public Slider yRotationSlider;

    void Update()
    {
        // The X slider drives the rotation about X, despite the variable name.
        float zRotation = xRotationSlider.value;
        float yRotation = yRotationSlider.value;

       // Euler angles are in degrees and this replaces the whole rotation every frame, so other
       // rotations of the object are lost.
       transform.rotation = Quaternion.Euler(zRotation, yRotation,0);
    }
}
