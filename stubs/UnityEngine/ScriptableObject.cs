// Stand-in for UnityEngine.ScriptableObject (Unity's engine API): a data asset.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
