// Stand-in for UnityEngine.Resources (Unity's engine API): nothing is held in memory here, so
// unloading unused assets finishes at once.
namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
