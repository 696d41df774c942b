/*
 * Rotates the listed objects around the world Y axis while the primary mouse button or touch
 * drags. A drag starts only when the press lands outside UI and ends on release.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateOnDrags : MonoBehaviour
{
    bool _isDragging;
    Vector3 _lastMousePosition;
    public float m_RotationSpeed = 10.0f;
    public List<GameObject> m_TargetObjects;

    void Update()
    {
        // Start rotation only when touching or clicking outside UI
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUI()) // do not rotate when clicking on UI
        {
            _isDragging = true;
            _lastMousePosition = Input.mousePosition;
        }

        // Release ends a drag wherever the pointer is.
        if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
        }

        if (_isDragging && m_TargetObjects != null && m_TargetObjects.Count > 0)
        {
            // The delta is measured per frame: 20 px right at speed 10 and 0.016 s gives 3.2
            // degrees.
            Vector3 delta = Input.mousePosition - _lastMousePosition;
            _lastMousePosition = Input.mousePosition;

            // Only rotate on the Y axis
            float rotationAmount = delta.x * m_RotationSpeed * Time.deltaTime;
            foreach (var obj in m_TargetObjects)
            {
                if (obj != null)
                    obj.transform.Rotate(0, rotationAmount, 0, Space.World);
            }
        }
    }

    public void SetTargetObjects(Transform currentActiveTransform)
    {
        // Appends without a duplicate check, and m_TargetObjects must already exist.
        m_TargetObjects.Add(currentActiveTransform.gameObject);
    }
    
    private bool IsPointerOverUI() 
    {
        // Requires an EventSystem in the scene; otherwise EventSystem.current is null.
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }
}
