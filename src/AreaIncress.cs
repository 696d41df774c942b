using UnityEngine;

/// <summary>
/// Has no behaviour, so adding it to an object does nothing at runtime.
/// </summary>
public class AreaIncress : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
