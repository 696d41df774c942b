using UnityEngine;

/// <summary>
/// Electric current model: charge markers that travel along a wire while the current runs. The
/// charge sets how many markers are shown, the current or the animation time how fast they go.
/// </summary>
public class Sec3ElectricCurrentController : MonoBehaviour
{
    [Header("Charges")]
    [SerializeField] private Transform[] charges;
    [SerializeField] private float chargePerMarker = 400f;

    [Header("Wire")]
    [SerializeField] private float wireLength = 10f;
    [SerializeField] private float speedPerAmpere = 1f;

    private float speed = 1f;
    private bool running;

    public bool StartStopCurrent()
    {
        running = !running;
        return running;
    }

    public void SetCharge(float charge)
    {
        int shown = Mathf.Clamp(Mathf.CeilToInt(charge / chargePerMarker), 1, charges.Length);
        for (int i = 0; i < charges.Length; i++)
        {
            charges[i].gameObject.SetActive(i < shown);
        }
    }

    public void SetCurrentFlow(float current)
    {
        speed = current * speedPerAmpere;
    }

    // The markers go once along the wire in the given time.
    public void SetTimeOfAnimationPlay(float time)
    {
        speed = wireLength / time;
    }

    private void Update()
    {
        if (!running)
            return;
        foreach (Transform charge in charges)
        {
            Vector3 position = charge.localPosition;
            position.x = Mathf.Repeat(position.x + speed * Time.deltaTime, wireLength);
            charge.localPosition = position;
        }
    }
}
