// Stand-in for UnityEngine.RectTransformUtility (Unity's engine API). With no camera (a screen
// space overlay canvas) world units are screen pixels, so a screen point maps straight into the
// rectangle's local space.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.WorldToScreenPoint(rect.position).z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
