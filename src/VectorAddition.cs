using UnityEngine;

public class VectorAddition : MonoBehaviour
{
    public Transform vectorA; 
    public Transform vectorB; 
    public Transform result;  

    void Start()
    {
        if (vectorA == null || vectorB == null)
        {
            Debug.LogError("Please assign all vector Transforms in the Inspector.");
            return;
        }

        // Places this object at the sum of A and B.
        Vector3 resultingPosition = vectorA.position + vectorB.position;

        transform.position = resultingPosition;

        Debug.Log("Resulting Position: " + resultingPosition);
    }

    void Update()
    {
        // Recomputed every frame so it follows the ends while they are dragged; like Start, it
        // does nothing while a vector is unassigned.
        if (vectorA == null || vectorB == null) return;
        transform.position = vectorA.position + vectorB.position;
    }
}
