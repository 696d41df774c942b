using UnityEngine;

public class RiverTextureScrolls : MonoBehaviour
{
    public float riverSpeed = 1.6f;
    private void Update()
    {
        transform.Translate(Vector2.right * (riverSpeed * Time.deltaTime));
        // Moves right each frame and jumps from x < -10 to x = 10, so it only wraps when
        // riverSpeed is negative or the object faces the other way.
        if (transform.position.x < -10)
        {
            transform.position = new Vector2(10f, transform.position.y);
        }
       
    }
}
