using UnityEngine;

/// <summary>
/// Section 8: the Hall effect. Charge carriers drift along the strip; with the magnet in place the
/// force q v × B pushes them to one edge, where the Hall voltage builds up.
/// </summary>
public class Sec8HallEffectController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private GameObject magnet;
    [SerializeField] private Transform[] carriers;

    [Header("Strip")]
    [SerializeField] private float driftSpeed = 1f;
    [SerializeField] private float stripLength = 4f;
    [SerializeField] private float stripHalfWidth = 0.5f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Hall effect: when a conductor carrying a current is placed in a magnetic field at right angles to the current, " +
        "the moving charges are pushed to one side and a voltage, the Hall voltage V_H = I B / (n q t), appears across the conductor.";

    private bool magnetOn;
    private float[] laneY;

    private void Awake()
    {
        laneY = new float[carriers.Length];
        for (int i = 0; i < carriers.Length; i++)
        {
            laneY[i] = carriers[i].localPosition.y;
        }
    }

    private void Update()
    {
        float step = driftSpeed * Time.deltaTime;
        for (int i = 0; i < carriers.Length; i++)
        {
            Vector3 p = carriers[i].localPosition;
            p.x += step;
            if (p.x > stripLength / 2f)
                p.x -= stripLength;
            p.y = Mathf.MoveTowards(p.y, magnetOn ? stripHalfWidth : laneY[i], step);
            carriers[i].localPosition = p;
        }
    }

    public void SetWobble(bool on)
    {
        magnetOn = on;
        magnet.SetActive(on);
    }
}
