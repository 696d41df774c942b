using UnityEngine;

/// <summary>
/// One vector point of the vector lab: shows the colour its manager gives it on its renderers.
/// </summary>
public class VectorPoint : MonoBehaviour
{
    [Header("Look")]
    public Color vectorColor = Color.white;

    void Start()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.material.color = vectorColor;
        }
    }
}
