// Stand-in for UnityEngine.Gizmos (Unity's editor drawing): the editor draws gizmos, the player
// never does, so the calls draw nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
