/*
 * Makes each brush button, when clicked, set the canvas brush size to the value at the same index
 * in brashSizes, which needs at least as many entries as there are buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    public class PenSizeController : MonoBehaviour
    {
        public DrawingCanvas drawingCanvas;
        public Button[] brashButtons;
        public int[] brashSizes;

        void Start()
        {
            for (int i = 0; i < brashButtons.Length; i++)
            {
                // Each listener captures its own index, not the shared loop variable.
                int index = i; 
                brashButtons[i].onClick.AddListener(() => 
                {
                    drawingCanvas.SetSize(brashSizes[index]);
                });
            }
        }
    }
}
