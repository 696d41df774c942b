using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combined resistor model: a series branch of resistors along x followed by a parallel group
/// stacked along y, each added or removed one at a time.
/// </summary>
public class ParallelSeriesCombinationResistorController : MonoBehaviour
{
    [Header("Resistors")]
    [SerializeField] private GameObject resistorPrefab;
    [SerializeField] private Transform seriesHolder;
    [SerializeField] private Transform parallelHolder;
    [SerializeField] private float spacing = 1f;
    [SerializeField] private int maxPerBranch = 3;

    private readonly List<GameObject> seriesResistors = new List<GameObject>();
    private readonly List<GameObject> parallelResistors = new List<GameObject>();

    // Returns how many resistors the chosen branch holds now.
    public int AddDiscardCapacitors(int delta, bool isSeries)
    {
        List<GameObject> branch = isSeries ? seriesResistors : parallelResistors;
        if (delta > 0 && branch.Count < maxPerBranch)
        {
            GameObject resistor = Instantiate(resistorPrefab, isSeries ? seriesHolder : parallelHolder);
            float offset = branch.Count * spacing;
            resistor.transform.localPosition = isSeries ? new Vector3(offset, 0f, 0f) : new Vector3(0f, offset, 0f);
            branch.Add(resistor);
        }
        else if (delta < 0 && branch.Count > 0)
        {
            Destroy(branch[branch.Count - 1]);
            branch.RemoveAt(branch.Count - 1);
        }
        return branch.Count;
    }
}
