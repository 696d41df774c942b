/*
 * Scrolls this object sideways at a steady speed and jumps it back to startPositionX once its x
 * passes either reset bound, keeping y and z.
 */
using UnityEngine;

public class RiverScrollers : MonoBehaviour
{
    public float scrollSpeed = 2f;
    public float startPositionX = 20f;
    public float PositiveResetPositionX;
    public float negetiveResetPositionX;

    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        // Translate works in the object's own axes, so a rotated object moves along its own right.
        // A negative speed moves it left, which is the case the lower bound catches.
        transform.Translate(Vector3.right * scrollSpeed * Time.deltaTime);

        if (transform.position.x >= PositiveResetPositionX)
        {
            transform.position = new Vector3(startPositionX, transform.position.y, transform.position.z);
        }
        else if(transform.position.x <= negetiveResetPositionX)
        {
            transform.position = new Vector3(startPositionX, transform.position.y, transform.position.z);
        }
    }
}
