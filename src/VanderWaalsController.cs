/*
 * Declares the Unity Start and Update callbacks with empty bodies.
 */
using UnityEngine;

public class VanderWaalsController : MonoBehaviour
{
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }
}
