// Stand-in for UnityEngine.RectTransform (Unity's engine API). Every GameObject here carries one
// as its transform; anchors are not laid out, so the anchored position is the local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 size = new Vector2(100f, 100f);

        internal void CopyRect(RectTransform from)
        {
            size = from.size;
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }

        public Rect rect => new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
    }
}
