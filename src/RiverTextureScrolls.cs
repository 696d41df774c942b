using UnityEngine;

public class RiverTextureScrolls : MonoBehaviour
{
    public float riverSpeed = 1.6f;
    private void Update()
    {
        transform.Translate(Vector2.right * (-riverSpeed * Time.deltaTime));
        // A positive riverSpeed moves it left each frame, and it jumps from x < -10 back to x = 10.
        if (transform.position.x < -10)
        {
            transform.position = new Vector2(10f, transform.position.y);
        }
       
    }
}
