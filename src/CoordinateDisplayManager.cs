/*
 * Wires three buttons to change the shared coordinate display dimension and to lock or free depth
 * dragging on every vector controller found at the moment of the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoordinateDisplayManager : MonoBehaviour
{
    public Button button1D, button2D, button3D;

    void Start()
    {
        button1D.onClick.AddListener(() => SetDimension(1));
        button2D.onClick.AddListener(() => SetDimension(2));
        button3D.onClick.AddListener(() => SetDimension(3));

        // Each button gets a second listener. Both 1D and 2D lock z, so only the 3D button lets
        // spheres be dragged in depth.
        button1D.onClick.AddListener(() => FreezeZ());
        button2D.onClick.AddListener(() => FreezeZ());
        button3D.onClick.AddListener(() => UnfreezeZ());
    }

    void SetDimension(int dimension)
    {
        // The static value is set before the texts are refreshed, so each vector redraws with the
        // new dimension.
        LineRendererControllerr.SetGlobalDisplayDimension(dimension);

        // Update all existing vectors
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.UpdateCoordinateText();
        }
    }


    void FreezeZ()
    {
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.allowZ = false;
        }
    }

    void UnfreezeZ()
    {
        
        foreach (var vector in FindObjectsOfType<LineRendererControllerr>())
        {
            vector.allowZ = true;
        }
    }
}
