using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component adds no per-frame behaviour.
/// </summary>
public class RepeatPlane : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
