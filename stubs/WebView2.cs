// Stand-in for the WebView2 browser control (it needs the Edge runtime): Navigate loads the page
// over http or from a file URL and parses it with AngleSharp; nothing is rendered.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp;
using AngleSharp.Dom;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public Core.CoreWebView2 CoreWebView2 { get; private set; }

        /// <summary>
        /// Creates the core at once and completes synchronously. WebView2 starts a browser process
        /// and completes the task later.
        /// </summary>
        public Task EnsureCoreWebView2Async()
        {
            CoreWebView2 ??= new Core.CoreWebView2();
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; internal set; }
    }

    public class CoreWebView2
    {
        internal IDocument Document { get; private set; }
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public void Navigate(string uri)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out var address)) throw new ArgumentException("Value does not fall within the expected range.", nameof(uri));
            Load(address);
        }

        /// <summary>
        /// Raises NavigationCompleted only after downloading and parsing. The real control also
        /// raises NavigationStarting and other events, which this stub lacks.
        /// </summary>
        private async void Load(Uri address)
        {
            var args = new CoreWebView2NavigationCompletedEventArgs { IsSuccess = true };
            try
            {
                var html = await new WebClient { Encoding = Encoding.UTF8 }.DownloadStringTaskAsync(address);
                Document = await BrowsingContext.New().OpenAsync(response => response.Content(html).Address(address));
            }
            catch (WebException)
            {
                Document = null;
                args.IsSuccess = false;
            }
            NavigationCompleted?.Invoke(this, args);
        }
    }
}
