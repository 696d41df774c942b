/*
 * Makes each colour button, when clicked, set the drawing canvas colour to the entry at the same
 * index in buttonColors. buttonColors needs at least as many entries as there are buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    public class ColorManager : MonoBehaviour
    {
        public DrawingCanvas drawingCanvas;
        public Button[] colorButtons;
        public Color[] buttonColors;

        void Start()
        {
            for (int i = 0; i < colorButtons.Length; i++)
            {
                // Each listener captures its own copy of the index, not the loop variable, whose
                // final value would otherwise be shared by every listener.
                int index = i; 
                colorButtons[i].onClick.AddListener(() => 
                {
                    drawingCanvas.SetDrawColor(buttonColors[index]);
                });
            }
        }
    }
}
