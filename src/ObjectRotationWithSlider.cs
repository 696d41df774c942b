/*
 * Each frame, sets this object's rotation from two sliders read as x and y Euler angles in
 * degrees, with z held at zero, overwriting any rotation applied elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectRotationWithSlider : MonoBehaviour
{
    public Slider xRotationSlider;
    public Slider yRotationSlider;

    void Update()
    {
        float xRotation = xRotationSlider.value;
        float yRotation = yRotationSlider.value;

       transform.rotation = Quaternion.Euler(xRotation, yRotation,0);
    }
}
