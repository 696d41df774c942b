/*
 * Empty ScriptableObject type with no fields; both its methods do nothing.
 */
using UnityEngine;

public class NavBarIconsSO : ScriptableObject
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
