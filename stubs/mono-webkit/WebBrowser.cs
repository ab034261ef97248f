// Stand-in for Mono's browser engine: fetches pages, raises load events, draws nothing.
// Mono's WinForms loads it when MONO_BROWSER_ENGINE=webkit and mono-webkit.dll sits beside the exe.
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public sealed class WebBrowser : IWebBrowser, INavigation
    {
        // Created by WebBrowserBase's constructor, so this is the UI thread's context.
        readonly SynchronizationContext ui = SynchronizationContext.Current ?? new SynchronizationContext();
        int load; // number of the newest load; an older one that ends later is dropped

        internal string Html = "";
        internal string Url;

        public WebBrowser()
        {
            Document = Dom.Create<IDocument>(this);
            Window = Dom.Create<IWindow>(this);
        }

        public bool Initialized => true;
        public IDocument Document { get; }
        public IWindow Window { get; }
        public INavigation Navigation => this;
        public bool Offline { get; set; }

        /// <summary>
        /// Nothing is drawn here: Load only reports success, and no view is made for the handle.
        /// </summary>
        public bool Load(IntPtr handle, int width, int height) => true;
        public void Shutdown() => load++;
        /// <summary>
        /// Render only keeps the markup as the page text (the uri and content type are dropped),
        /// whereas a real browser engine would display the page.
        /// </summary>
        public void Render(byte[] data) => Html = Encoding.UTF8.GetString(data);
        public void Render(string html) => Html = html;
        public void Render(string html, string uri, string contentType) => Html = html;
        /// <summary>
        /// No script runs here, unlike a real browser engine, which runs it in the page.
        /// </summary>
        public void ExecuteScript(string script) { }
        public void Activate() { }
        public void Deactivate() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Resize(int width, int height) { }

        void Go(string url)
        {
            if (!Regex.IsMatch(url, @"^[a-zA-Z][a-zA-Z0-9+.-]*:(?!\d)")) url = "http://" + url;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri _)) url = "about:blank"; // Mono's WebBrowser would throw on it
            int id = ++load;
            ui.Post(_ => LoadStarted?.Invoke(this, new LoadStartedEventArgs(url, "")), null);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string text = "";
                try
                {
                    if (!url.StartsWith("about:"))
                        using (var client = new WebClient { Encoding = Encoding.UTF8 })
                            text = client.DownloadString(url);
                }
                catch (System.Exception) { } // a failed fetch still ends the load, with an empty page
                ui.Post(__ => Finish(id, url, text), null);
            });
        }

        void Finish(int id, string url, string text)
        {
            if (id != load) return;
            Html = text;
            Url = url;
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(text.Length, text.Length));
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
        }

        void INavigation.Go(string url) => Go(url);
        void INavigation.Go(string url, LoadFlags flags) => Go(url);
        void INavigation.Go(int index) { }
        void INavigation.Go(int index, bool relative) { }
        void INavigation.Reload() { if (Url != null) Go(Url); }
        void INavigation.Reload(ReloadOption option) { if (Url != null) Go(Url); }
        void INavigation.Stop() => load++;
        void INavigation.Home() { }
        /// <summary>
        /// No history is kept, so Back and Forward always give false and HistoryCount is zero,
        /// where a real browser steps through its visited pages.
        /// </summary>
        bool INavigation.Back() => false;
        bool INavigation.Forward() => false;
        bool INavigation.CanGoBack => false;
        bool INavigation.CanGoForward => false;
        int INavigation.HistoryCount => 0;

        public event LoadStartedEventHandler LoadStarted;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
#pragma warning disable 67 // never raised
        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp;
        public event NodeEventHandler MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
#pragma warning restore 67
    }
}
