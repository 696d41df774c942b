// Stand-in for Vuplex.WebView's IWebView and its event arguments (Vuplex 3D WebView): the web view
// holds the page it was sent to and raises UrlChanged and TitleChanged; it renders nothing.
using System;

namespace Vuplex.WebView
{
    public interface IWebView
    {
        string Url { get; }

        string Title { get; }

        event EventHandler<UrlChangedEventArgs> UrlChanged;

        event EventHandler<EventArgs<string>> TitleChanged;

        void LoadUrl(string url);
    }

    public class EventArgs<T> : EventArgs
    {
        public readonly T Value;

        public EventArgs(T value)
        {
            Value = value;
        }
    }

    public class UrlChangedEventArgs : EventArgs
    {
        public readonly string Url;

        public UrlChangedEventArgs(string url)
        {
            Url = url;
        }
    }

    /// <summary>The web view a prefab starts: a page load is the URL change, titled by its URL.</summary>
    internal sealed class PageWebView : IWebView
    {
        public string Url { get; private set; }

        public string Title { get; private set; }

        public event EventHandler<UrlChangedEventArgs> UrlChanged;

        public event EventHandler<EventArgs<string>> TitleChanged;

        public void LoadUrl(string url)
        {
            Url = url;
            Title = url;
            TitleChanged?.Invoke(this, new EventArgs<string>(url));
            UrlChanged?.Invoke(this, new UrlChangedEventArgs(url));
        }
    }
}
