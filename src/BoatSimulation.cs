using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Moves the boat at a constant resultant velocity until elapsedTime reaches timeToCross. The
/// current runs along +X, and the heading is measured from +Z toward +X.
/// </summary>
public class BoatSimulation : MonoBehaviour
{
    public float angleDegrees;
    private Vector3 boatVelocity;
    private Vector3 currentVelocity;
    private Vector3 resultantVelocity;
    private float timeToCross;
    private float elapsedTime;
    private bool isMoving = false;
    private Vector3 startPosition;

    [Header("UI Elements")]
    public TMP_InputField angleIf;
    public TMP_InputField boatSpeedIf;
    public TMP_InputField currentSpeedIf;
    public TMP_InputField currentRiverIf;
    public Button playButton;
    public Button pauseButton;
    public Button resetButton;
    public TMP_Text angleText;
    public TMP_Text currentSpeedText;
    public TMP_Text boatSpeedText;
    public TMP_Text timeToCrossText;
    public TMP_Text riverWridthText;

    [Header("Parameters")]
    public float boatSpeed = 2.0f; 
    public float riverCurrentSpeed = 2.0f;

    [Header("River Properties")]
    public float riverWidth = 20.0f;

    /// <summary>
    /// Must be assigned, because Update writes to it every frame, paused or not.
    /// </summary>
    [SerializeField] private RiverScrollers RiverScroller;

    void Start()
    {
        // Captured once here; ResetBoat always returns the boat to this point.
        startPosition = transform.position;

        // Link button actions
        if (angleIf != null)
            angleIf.onValueChanged.AddListener((string value) => UpdateAngle());
        if (boatSpeedIf != null)
            boatSpeedIf.onValueChanged.AddListener((string value) => UpdateBoatSpeed(boatSpeed)); 
        if (currentSpeedIf != null)
            currentSpeedIf.onValueChanged.AddListener((string value) => UpdateCurrentSpeed(riverCurrentSpeed)); 
        if (currentRiverIf != null)
            currentRiverIf.onValueChanged.AddListener((string value) => UpdateCurrentRiver(riverWidth));

        if (playButton != null)
            playButton.onClick.AddListener(StartBoat);
        if (pauseButton != null)
            pauseButton.onClick.AddListener(PauseBoat);
        if (resetButton != null)
            resetButton.onClick.AddListener(ResetBoat);

        RecalculateVelocities();
        UpdateUIText();
    }

    void Update()
    {
        if (isMoving)
        {
            // Update position based on resultant velocity
            transform.position += resultantVelocity * Time.deltaTime;

            // Track elapsed time
            elapsedTime += Time.deltaTime;

            // The last frame's step is not trimmed, so the boat can pass the far bank by up to one
            // frame of movement. If the Z speed is zero, timeToCross is infinity and only Pause or
            // Reset stops the boat.
            if (elapsedTime >= timeToCross)
            {
                isMoving = false;
                Debug.Log($"Boat has crossed the river in {elapsedTime:F2} seconds");
            }
        }
        // Synced every frame, so the scrolling follows the current even while the boat is paused.
        RiverScroller.scrollSpeed = riverCurrentSpeed;
    }

    // Update the angle of the boat's movement
    public void UpdateAngle()
    {
        // Empty text keeps the previous value. Text such as "-" or "." makes float.Parse throw,
        // leaving the angle, velocities and labels unchanged. Parsing follows the current
        // culture's decimal separator.
        if(angleIf.text != "")
        {
            angleDegrees = float.Parse(angleIf.text);
        }

        RecalculateVelocities();
        UpdateUIText();

        // Rotate the boat GameObject in Unity
        transform.rotation = Quaternion.Euler(0, angleDegrees, 0);

        Debug.Log($"Angle updated to: {angleDegrees} degrees");
    }

    // Update the boat's speed
    public void UpdateBoatSpeed(float newSpeed)
    {
        if (boatSpeedIf.text != "")
        {
            boatSpeed = float.Parse(boatSpeedIf.text);
        }
        RecalculateVelocities();
        UpdateUIText();
        Debug.Log($"Boat speed updated to: {boatSpeed} units/s");
    }

    // Update the river's current speed
    public void UpdateCurrentSpeed(float newSpeed)
    {
        if (currentSpeedIf.text != "")
        {
            riverCurrentSpeed = float.Parse(currentSpeedIf.text);
        }
        RecalculateVelocities();
        UpdateUIText();
        Debug.Log($"Current speed updated to: {riverCurrentSpeed} units/s");
    }
    #region Current River
    public void UpdateCurrentRiver(float newWidth)
    {
        if (currentRiverIf.text != "")
        {
            // A zero or negative width gives a time of zero or less, so a started boat stops after
            // one frame.
            riverWidth = float.Parse(currentRiverIf.text);
        }
        RecalculateVelocities();
        UpdateUIText();
        Debug.Log($"Current speed updated to: {riverCurrentSpeed} units/s");

    }
    #endregion
    // Recalculate the velocities and time to cross the river
    private void RecalculateVelocities()
    {
        // Convert angle to radians
        float angleRadians = Mathf.Deg2Rad * angleDegrees;

        // Recalculate boat velocity relative to the water
        boatVelocity = new Vector3(boatSpeed * Mathf.Sin(angleRadians), 0, boatSpeed * Mathf.Cos(angleRadians));

        // Current velocity runs along the X-axis
        currentVelocity = new Vector3(riverCurrentSpeed, 0, 0);

        // Calculate the resultant velocity by adding boat and current velocities
        resultantVelocity = boatVelocity + currentVelocity;

        // Calculate the time to cross the river based on the new boat speed
        timeToCross = (riverWidth / Mathf.Abs(resultantVelocity.z));

        // Debugging new time to cross
        Debug.Log($"New time to cross the river: {timeToCross} seconds");
    }

    // Update UI text to reflect current values
    private void UpdateUIText()
    {
        if (angleText != null)
            angleText.text = $"Angle: {angleDegrees:F1}°";

        if (currentSpeedText != null)
            currentSpeedText.text = $"Current Speed: {riverCurrentSpeed:F2} units/s";

        if (boatSpeedText != null)
            boatSpeedText.text = $"Boat Speed: {boatSpeed:F2} units/s";

        if (timeToCrossText != null)
            timeToCrossText.text = $"Time to Cross: {timeToCross:F2} s";

        if(riverWridthText != null)
            riverWridthText.text = $"River Width: {riverWidth:F2} m";
    }

    // Start the boat's movement
    public void StartBoat()
    {
        // elapsedTime is kept after arrival. Play then moves the boat for one frame, unless
        // timeToCross has since grown. Only ResetBoat clears it.
        if (!isMoving)
        {
            isMoving = true;
            Debug.Log("Boat started moving!");
        }
    }

    // Pause the boat's movement
    public void PauseBoat()
    {
        // Keeps elapsedTime, so Play resumes with only the remaining crossing time.
        isMoving = false;
        Debug.Log("Boat paused.");
    }

    // Reset the boat to its initial position and time
    public void ResetBoat()
    {
        isMoving = false;
        elapsedTime = 0;
        transform.position = startPosition;

        // These values are written in code, not read from the serialized fields; the width becomes
        // 13 even where the Inspector starts at 20.
        angleDegrees = 45;
        transform.rotation = Quaternion.Euler(0, angleDegrees, 0);
        riverWidth = 13;
        boatSpeed = 2;
        riverCurrentSpeed = 2;

        // Clear any input fields
        angleIf.ReleaseSelection();
        // Values are set before the fields are cleared. Clearing raises onValueChanged when the
        // text actually changes. The listeners see empty text, keep the reset values and
        // recalculate; the boat already faces 45 degrees, even where no field changes.
        angleIf.text = "";
        boatSpeedIf.text = "";
        currentSpeedIf.text = "";
        currentRiverIf.text = "";

        // With the reset values, boat velocity is (1.41, 0, 1.41) and the resultant is (3.41, 0,
        // 1.41). The crossing takes 13 / 1.41 ≈ 9.19 s.
        RecalculateVelocities();
        UpdateUIText();

        Debug.Log("Boat reset to the starting position.");
    }
}
