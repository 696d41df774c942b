using UnityEngine;

/// <summary>
/// Section 21: the permanent magnet, with its field lines and the force directions around it shown
/// on demand.
/// </summary>
public class Sec21PermanentMagnetController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private GameObject fieldLines;
    [SerializeField] private GameObject forceDirections;

    [Header("Definition")]
    [TextArea] public string definition =
        "Permanent magnet: a magnet that keeps its magnetism without a current, made of hard ferromagnetic materials such as steel, alnico or neodymium alloys. " +
        "Its field lines leave the north pole and enter the south pole; like poles repel and unlike poles attract.";

    public void ShowFieldLines(bool show)
    {
        fieldLines.SetActive(show);
    }

    public void ShowForceDirection(bool show)
    {
        forceDirections.SetActive(show);
    }
}
