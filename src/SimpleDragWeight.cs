/*
 * Lets a clicked weight be dragged with the mouse at its starting screen depth and shows its mass.
 * On release it invokes an optional callback; ResetPosition moves it back to startPos.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(BoxCollider))] // ต้องมี Collider ถึงจะคลิกได้
public class SimpleDragWeight : MonoBehaviour
{
    public System.Action onDragEnd; // Event เวลาปล่อยเมาส์
    public TextMeshPro weightText;  // Text แสดงมวล
    public Vector3 startPos;        // จุดเริ่มต้น

    private bool isDragging = false;
    private float zDepth;

    void Start()
    {
        // Replaces any Inspector value of startPos with this fixed point.
        startPos = new Vector3(3f, 5.397f, 0f);
    }

    // ฟังก์ชันสำหรับอัปเดตตัวเลข
    public void SetMassDisplay(float massVal)
    {
        // Rounded to whole kilograms, so 12.6 shows as 13 kg.
        if (weightText)
            weightText.text = $"{massVal:F0} kg";
    }

    // ฟังก์ชันลากกลับ (Reset)
    public void ResetPosition()
    {
        // วาร์ปกลับไปจุดเดิมทันที
        transform.position = startPos;
        
        // เลิกสถานะลาก (ถ้าหากยังลากค้างอยู่)
        isDragging = false;
    }

    // --- 1. คลิกลง ---
    void OnMouseDown()
    {
        isDragging = true;
        // เก็บความลึก Z ของวัตถุไว้ (เพื่อให้ลากขยับบนแกนหน้าจอได้ถูกต้อง)
        zDepth = Camera.main.WorldToScreenPoint(transform.position).z;
    }

    // --- 2. ลากเมาส์ ---
    void OnMouseDrag()
    {
        // 1. คำนวณตำแหน่งเมาส์ในจอ
        Vector3 mousePoint = Input.mousePosition;
        // Reusing the depth from mouse down keeps the weight at a constant camera distance while
        // following the cursor.
        mousePoint.z = zDepth; 

        // 2. เปลี่ยนเป็นตำแหน่งใน World Space
        Vector3 newPos = Camera.main.ScreenToWorldPoint(mousePoint);

        // 3. กำหนดตำแหน่งใหม่ให้วัตถุ
        transform.position = newPos;
    }

    // --- 3. ปล่อยเมาส์ ---
    void OnMouseUp()
    {
        isDragging = false;
        onDragEnd?.Invoke(); // สั่งคำนวณ
    }
}
