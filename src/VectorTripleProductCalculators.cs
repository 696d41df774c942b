using UnityEngine;
using TMPro;

/// <summary>
/// Shows A · (B × C) for three vectors with each step written out.
/// </summary>
public class VectorTripleProductCalculators : MonoBehaviour
{
    [Header("References")]
    public LineRendererControllerr vectorA;   // Main world vector A
    public LineRendererControllerr vectorB;   // Main world vector B
    public LineRendererControllerr vectorC;   // Main world vector C
    public TMP_Text tripleProductText;        // Stationary text element for the final result and breakdown

    void Start()
    {
        // Runs once in Start so the text is filled before the first Update.
        UpdateCalculation();
    }

    void Update()
    {
        // Recalculate every frame.
        UpdateCalculation();
    }

    /// <summary>
    /// The value is the signed volume of the box spanned by A, B and C, and is 0 when they lie in
    /// one plane. Example: A=(1,0,0), B=(0,1,0), C=(0,0,1) gives B×C=(0,0,1) and a result of 1.
    /// </summary>
    void UpdateCalculation()
    {
        Vector3 a = vectorA.GetVector();
        Vector3 b = vectorB.GetVector();
        Vector3 c = vectorC.GetVector();

        // Compute cross product of B and C: (B × C)
        Vector3 crossProduct = Vector3.Cross(b, c);

        // Compute triple product: A · (B × C)
        float tripleProduct = Vector3.Dot(a, crossProduct);

        // Update the stationary text element with the final result and a breakdown.
        if (tripleProductText != null)
        {
            // Create a detailed breakdown for the cross product.
            string crossBreakdown = "Vector Triple Product: A · (B × C) =\n" +
                                    "Cross product (B × C) breakdown \n" +
                                    $"= ({a.x:F2}, {a.y:F2}, {a.z:F2}) · \n" +
                                    $"  ( ({b.y:F2} * {c.z:F2} - {b.z:F2} * {c.y:F2}), \n" +
                                    $"    ({b.z:F2} * {c.x:F2} - {b.x:F2} * {c.z:F2}), \n" +
                                    $"    ({b.x:F2} * {c.y:F2} - {b.y:F2} * {c.x:F2}) )\n\n";

            // Create a simplified breakdown for the dot product part.
            string dotBreakdown = "Dot product breakdown\n" +
                                  $"= {a.x:F2} * ({b.y:F2} * {c.z:F2} - {b.z:F2} * {c.y:F2}) + \n" +
                                  $"  {a.y:F2} * ({b.z:F2} * {c.x:F2} - {b.x:F2} * {c.z:F2}) + \n" +
                                  $"  {a.z:F2} * ({b.x:F2} * {c.y:F2} - {b.y:F2} * {c.x:F2})\n\n";

            // The result is computed from the unrounded values, so it can differ slightly from
            // working the F2 figures by hand.
            string finalResult = "Final result of the triple product\n" +
                                 $"= {tripleProduct:F2}";

            // Combine all parts into the final displayed text.
            tripleProductText.text = crossBreakdown + dotBreakdown + finalResult;
        }
    }
}
