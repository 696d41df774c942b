// Stand-in for UnityEngine.Application (Unity's engine API). Reachability is read from the
// machine's network interfaces unless the host overrides it; OpenURL and Quit are reported.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform { }

    public static class Application
    {
        static Application()
        {
            FrameLoop.Resetting += () =>
            {
                reachabilityOverride = null;
                persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
            };
        }

        private static NetworkReachability? reachabilityOverride;

        /// <summary>Host control: a fixed reachability, as a device that loses or regains its network; null reads the machine.</summary>
        public static void OverrideReachability(NetworkReachability? value) => reachabilityOverride = value;

        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachabilityOverride.HasValue) return reachabilityOverride.Value;
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static event Action<string, string, LogType> logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static string persistentDataPath { get; private set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string version { get; set; } = "1.0.0";

        public static bool isPlaying => true;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            FrameLoop.Quit();
        }
    }
}
