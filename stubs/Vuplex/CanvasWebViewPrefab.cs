// Stand-in for Vuplex.WebView's CanvasWebViewPrefab (Vuplex 3D WebView): it starts its web view a
// frame after it wakes, loading InitialUrl; nothing is rendered.
using System.Threading.Tasks;
using UnityEngine;

namespace Vuplex.WebView
{
    public class CanvasWebViewPrefab : MonoBehaviour
    {
        public string InitialUrl;

        public IWebView WebView { get; private set; }

        private readonly TaskCompletionSource initialized = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        public Task WaitUntilInitialized() => initialized.Task;

        private void Update()
        {
            if (WebView != null) return;
            var view = new PageWebView();
            WebView = view;
            if (!string.IsNullOrEmpty(InitialUrl)) view.LoadUrl(InitialUrl);
            initialized.TrySetResult();
        }
    }
}
