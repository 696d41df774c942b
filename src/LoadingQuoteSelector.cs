using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Manages the display of random quotes on a loading screen without immediate repetition.
/// Inherits from MonoBehaviour to be attached to a GameObject in the scene.
/// </summary>
public class LoadingQuoteSelector : MonoBehaviour
{
    #region Inspector Variables

    [Header("UI Components")]
    [SerializeField] private TMP_Text quoteText;

    [Header("Quotes Pool")]
    [TextArea(2, 5)]
    [SerializeField] private string[] quotes;

    [Header("Settings")]
    [Tooltip("Time in seconds before changing to a new quote.")]
    [SerializeField] private float changeInterval = 5f;

    #endregion

    #region Private Variables

    // List to hold indices of quotes that haven't been shown recently.
    private List<int> availableIndices = new List<int>();

    // Timer to track how long the current quote has been showing.
    private float timer;

    #endregion

    #region Unity Lifecycle Methods

    /// <summary>
    /// Called when the GameObject becomes active.
    /// Useful for loading screens that are enabled/disabled dynamically.
    /// </summary>
    private void OnEnable()
    {
        // Ensure we have a reference to the text component
        if (quoteText == null)
        {
            quoteText = GetComponent<TMP_Text>();
        }

        // Reset our quote pool and immediately show the first quote
        // so the player doesn't see an empty screen for the first frame.
        ResetAvailableIndices();
        DisplayRandomQuote();
        timer = 0f; // Reset timer on enable
    }

    /// <summary>
    /// Called once per frame.
    /// Handles the timer logic for checking if it's time to change the quote.
    /// </summary>
    private void Update()
    {
        // Only update if we have at least 2 quotes to cycle through
        if (quotes.Length <= 1 || quoteText == null)
        {
            return;
        }

        // Increment timer by delta time (time passed since last frame)
        timer += Time.deltaTime;

        // Time Comparison: Check if elapsed time has exceeded the interval
        if (timer >= changeInterval)
        {
            DisplayRandomQuote();
            timer = 0f; // Reset the timer
        }
    }

    #endregion

    #region Core Methods

    /// <summary>
    /// Selects a random quote from the available pool and displays it.
    /// Ensures the selected quote is removed from the available pool to prevent immediate repetition.
    /// </summary>
    public void DisplayRandomQuote()
    {
        // Safety checks to prevent errors if components are missing or empty
        if (quoteText == null || quotes.Length == 0)
        {
            return;
        }

        // If we have used all quotes, refill the list
        if (availableIndices.Count == 0)
        {
            ResetAvailableIndices();
        }

        // Generate a random index from the *available* list, not the main quotes array
        // This is the key to preventing repetition: we only draw from what we haven't shown yet.
        int randomListIndex = Random.Range(0, availableIndices.Count);
        int quoteIndex = availableIndices[randomListIndex];

        // Update the text
        quoteText.text = quotes[quoteIndex];

        // Remove the used index so it isn't picked again immediately.
        // Since we use RemoveAt on a List (not a Queue), we can access and remove by specific index.
        availableIndices.RemoveAt(randomListIndex);
    }

    /// <summary>
    /// Helper method to fill the 'availableIndices' list with numbers 0 through (quotes.Length - 1).
    /// </summary>
    private void ResetAvailableIndices()
    {
        availableIndices.Clear();
        for (int i = 0; i < quotes.Length; i++)
        {
            availableIndices.Add(i);
        }
    }

    #endregion
}
