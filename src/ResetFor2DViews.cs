using UnityEngine;

/// <summary>
/// Puts the object back at a position set in the Inspector, typically from a UI event.
/// </summary>
public class ResetFor2DViews : MonoBehaviour
{

    [SerializeField] private Vector3 startPos;

    /// <summary>
    /// Resets the position of the object back to its original starting position.
    /// </summary>
    public void ResetToStartPos()
    {
        this.transform.position = startPos;
    }
}
