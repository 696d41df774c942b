// Stand-in for Unity's Addressables package (UnityEngine.AddressableAssets and
// UnityEngine.ResourceManagement): content loaded by key. Every key is content of the build; a
// scene key (its address, "Assets/Scenes/X/Name.unity") loads the scene of that file's name
// through SceneManager, so the host's sceneLoaded handler builds it. Operations finish on the
// frame loop, not at once. Content is cached unless the host gives a key a download size; that
// download then runs over one second of frames and fails while the network is unreachable.
// An auto-released handle is released when its operation finishes: it then reads as done, and
// its status and progress throw, as Addressables' invalid handles do.
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";

        public AssetReference(string guid)
        {
            m_AssetGUID = guid;
        }

        public string AssetGUID => m_AssetGUID;

        public virtual object RuntimeKey => m_AssetGUID;

        /// <summary>
        /// In this stub any non-empty string passes, while Addressables' AssetReference passes only
        /// a key that parses as a GUID.
        /// </summary>
        public virtual bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(m_AssetGUID);
    }

    public static class Addressables
    {
        private const float DownloadSeconds = 1f;

        private static readonly Dictionary<string, long> remoteSizes = new Dictionary<string, long>();
        private static readonly List<Operation> running = new List<Operation>();

        static Addressables()
        {
            FrameLoop.Ticked += Tick;
            FrameLoop.Resetting += () =>
            {
                remoteSizes.Clear();
                running.Clear();
            };
        }

        /// <summary>Host control: content of this key not yet on the device, in bytes.</summary>
        public static void SetDownloadSize(string key, long bytes) => remoteSizes[key] = bytes;

        private static string KeyOf(object key) => key is AssetReference r ? r.RuntimeKey as string : key as string;

        private static long RemoteSize(object key) => remoteSizes.TryGetValue(KeyOf(key) ?? "", out long n) ? n : 0;

        private static Operation Start(System.Func<Operation, bool> step)
        {
            var op = new Operation { step = step };
            running.Add(op);
            return op;
        }

        private static void Tick()
        {
            foreach (var op in running.ToArray())
            {
                if (op.step(op)) running.Remove(op);
            }
        }

        /// <summary>
        /// Returns an untyped handle whose result is null. Addressables instead returns a handle
        /// typed to the content catalog's resource locator.
        /// </summary>
        public static AsyncOperationHandle InitializeAsync(bool autoReleaseHandle = true)
        {
            var handle = new AsyncOperationHandle(Start(op => op.Finish(AsyncOperationStatus.Succeeded, null)));
            handle.op.autoRelease = autoReleaseHandle;
            return handle;
        }

        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            long size = RemoteSize(key);
            return new AsyncOperationHandle<long>(Start(op => op.Finish(AsyncOperationStatus.Succeeded, size)));
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            string k = KeyOf(key) ?? "";
            long size = RemoteSize(key);
            float start = Time.unscaledTime;
            var handle = new AsyncOperationHandle(Start(op =>
            {
                op.totalBytes = size;
                if (size > 0 && Application.internetReachability == NetworkReachability.NotReachable)
                    return op.Finish(AsyncOperationStatus.Failed, null);
                float part = size > 0 ? Mathf.Clamp01((Time.unscaledTime - start) / DownloadSeconds) : 1f;
                op.downloadedBytes = (long)(size * part);
                op.percent = part;
                if (part < 1f) return false;
                remoteSizes.Remove(k);
                return op.Finish(AsyncOperationStatus.Succeeded, null);
            }));
            handle.op.autoRelease = autoReleaseHandle;
            return handle;
        }

        /// <summary>
        /// This stub ignores activateOnLoad and priority, so the scene always activates when
        /// loaded. Addressables holds the scene unactivated when activateOnLoad is false.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string sceneName = Path.GetFileNameWithoutExtension(KeyOf(key) ?? "");
            var op = new Operation();
            AsyncOperation load = SceneManager.LoadSceneAsync(sceneName, loadMode);
            op.progressOf = load;
            load.completed += _ => op.Finish(AsyncOperationStatus.Succeeded, new SceneInstance(sceneName));
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle)
        {
            SceneInstance scene = handle.Result;
            Release(handle);
            return new AsyncOperationHandle<SceneInstance>(Start(op =>
            {
                // The unload is started but not awaited, so the handle reports success before the
                // scene is gone. In Addressables the handle finishes only when the unload
                // completes.
                SceneManager.UnloadSceneAsync(scene.sceneName);
                return op.Finish(AsyncOperationStatus.Succeeded, scene);
            }));
        }

        public static void Release(AsyncOperationHandle handle)
        {
            if (handle.op != null) handle.op.released = true;
        }

        public static void Release<T>(AsyncOperationHandle<T> handle) => Release((AsyncOperationHandle)handle);
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    public struct DownloadStatus
    {
        public long TotalBytes;
        public long DownloadedBytes;
        public bool IsDone;

        public float Percent => TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : (IsDone ? 1f : 0f);
    }

    /// <summary>The state behind a handle; finished on the frame loop.</summary>
    internal sealed class Operation
    {
        public System.Func<Operation, bool> step;
        public AsyncOperationStatus status;
        public float percent;
        public AsyncOperation progressOf;
        public object result;
        public bool released;
        public bool autoRelease;
        public long totalBytes;
        public long downloadedBytes;
        private readonly List<System.Action> waiting = new List<System.Action>();

        public bool IsDone => status != AsyncOperationStatus.None;

        public float Percent => IsDone ? 1f : progressOf != null ? progressOf.progress : percent;

        public bool Finish(AsyncOperationStatus outcome, object value)
        {
            status = outcome;
            result = value;
            released |= autoRelease;
            foreach (var complete in waiting) complete();
            waiting.Clear();
            return true;
        }

        public Task<T> TaskOf<T>()
        {
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            void Complete() => source.SetResult(result is T r ? r : default);
            if (IsDone) Complete();
            else waiting.Add(Complete);
            return source.Task;
        }
    }

    public struct AsyncOperationHandle : IEnumerator
    {
        internal readonly Operation op;

        internal AsyncOperationHandle(Operation op)
        {
            this.op = op;
        }

        public bool IsValid() => op != null && !op.released;

        public bool IsDone => !IsValid() || op.IsDone;

        public AsyncOperationStatus Status => Valid().status;

        public float PercentComplete => Valid().Percent;

        private Operation Valid() => IsValid() ? op : throw new System.Exception("Attempting to use an invalid operation handle");

        public Task<object> Task => op.TaskOf<object>();

        public DownloadStatus GetDownloadStatus() =>
            new DownloadStatus { TotalBytes = op.totalBytes, DownloadedBytes = op.downloadedBytes, IsDone = op.IsDone };

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset() { }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal readonly Operation op;

        internal AsyncOperationHandle(Operation op)
        {
            this.op = op;
        }

        public bool IsValid() => op != null && !op.released;

        public bool IsDone => op == null || op.IsDone;

        /// <summary>
        /// Status and PercentComplete read the operation even after release. They don't throw the
        /// invalid-handle exception that both the non-generic handle here and Addressables throw.
        /// </summary>
        public AsyncOperationStatus Status => op.status;

        public float PercentComplete => op.Percent;

        public TObject Result => op.result is TObject r ? r : default;

        public Task<TObject> Task => op.TaskOf<TObject>();

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle(handle.op);

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        internal readonly string sceneName;

        internal SceneInstance(string sceneName)
        {
            this.sceneName = sceneName;
        }
    }
}
