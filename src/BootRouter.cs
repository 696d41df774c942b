/*
 * Picks the first scene to load. If any command-line argument starts with deepLinkPrefix (ignoring
 * case), the viewer scene loads; otherwise the normal start scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootRouter : MonoBehaviour
{
    [Header("Scenes in Build Settings")]
    [SerializeField] private string normalStartScene = "LoadingScene";
    [SerializeField] private string viewerScene = "MasterSab3DViewer";

    [Header("Deep link scheme")]
    [SerializeField] private string deepLinkPrefix = "wellalio3dv:";

    private void Start()
    {
        if (HasDeepLinkArg())
            SceneManager.LoadScene(viewerScene);
        else
            SceneManager.LoadScene(normalStartScene);
    }

    private bool HasDeepLinkArg()
    {
        try
        {
            string[] args = Environment.GetCommandLineArgs();
            if (args == null || args.Length == 0) return false;

            // On Windows the protocol URL is usually passed as one of the args
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // Example: an argument wrapped in double quotes has its whitespace and quotes
                // trimmed before the prefix check.
                if (string.IsNullOrEmpty(arg)) continue;

                // Trim quotes
                arg = arg.Trim().Trim('"');

                // The prefix match ignores case, so "WELLALIO3DV:" matches too.
                if (arg.StartsWith(deepLinkPrefix, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
        }
        catch { }

        // Any exception while reading the arguments is swallowed and ends here, so the normal
        // start scene loads.
        return false;
    }
}
