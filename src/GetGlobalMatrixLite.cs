using UnityEngine;

[ExecuteAlways]
public class GetGlobalMatrixLite : MonoBehaviour
{
    // Mostly for debugging - or if you really need a script written to shaders on the CPU side using the game object transform.
    void Update()
    {
        // Runs every frame, in edit mode too. Only rotation is written. Position and scale do not
        // reach _LightMatrix.
        Shader.SetGlobalMatrix("_LightMatrix", Matrix4x4.Rotate(transform.rotation));
    }
}
