using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Logs a missing reference as an error, naming the type expected and the reference missing.
    /// </summary>
    public static class LogX
    {
        public static void Error<T>(string message, string referenceName, Object context = null, string filePath = null)
        {
            string where = string.IsNullOrEmpty(filePath) ? "" : " (" + filePath + ")";
            Debug.LogError($"[{typeof(T).Name}] {referenceName}: {message}{where}", context);
        }
    }
}
