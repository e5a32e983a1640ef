/*
 * Wraps a WebView2 control for scraping. Browser starts a navigation and waits for it to finish or
 * time out. Driver queries the loaded page through a DevTools context, which it creates on the
 * first query and reuses after that. Both Driver methods return null instead of throwing when a
 * lookup fails or finds nothing. FrmMenu sends account-tagged messages to the console log.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using WebView2.DevTools.Dom;

namespace Obsalin.Base
{
    public class Browser
    {
        public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; }

        public Browser(Microsoft.Web.WebView2.WinForms.WebView2 webView) => WebView = webView;

        public async Task NavigateAndWaitAsync(string url, int timeout)
        {
            // Completes with the navigation's IsSuccess. TrySetResult ignores any later event.
            var completed = new TaskCompletionSource<bool>();
            EventHandler<CoreWebView2NavigationCompletedEventArgs> handler = (sender, e) => completed.TrySetResult(e.IsSuccess);
            WebView.CoreWebView2.NavigationCompleted += handler;
            try
            {
                WebView.CoreWebView2.Navigate(url);
                // Returns when the page completes or after timeout milliseconds, whichever comes
                // first. The outcome is dropped, so a failed, successful or late navigation all
                // look alike to the caller.
                await Task.WhenAny(completed.Task, Task.Delay(timeout));
            }
            finally
            {
                // Unhooking in finally stops handlers from piling up over repeated navigations.
                WebView.CoreWebView2.NavigationCompleted -= handler;
            }
        }
    }

    public class Driver
    {
        private readonly Browser browser;
        private WebView2DevToolsContext context;

        public Driver(Browser browser) => this.browser = browser;

        public async Task<HtmlElement> FindElementSafe(string selector, bool silent)
        {
            try
            {
                // Bound to the CoreWebView2 present on the first call and kept for the Driver's
                // lifetime.
                context ??= await browser.WebView.CoreWebView2.CreateDevToolsContextAsync();
                return await context.QuerySelectorAsync(selector);
            }
            catch (Exception ex)
            {
                if (!silent) App.Debug(selector + ": " + ex.Message, "Error");
                return null;
            }
        }

        public async Task<HtmlElement> WaitElementSafe(string selector, bool silent, int timeout)
        {
            // Polls every 500 ms. With timeout 2000 it tries at waited 0, 500, 1000, 1500 and
            // 2000, five finds, and returns the last result, which is null if nothing matched.
            for (var waited = 0; ; waited += 500)
            {
                var element = await FindElementSafe(selector, silent);
                if (element != null || waited >= timeout) return element;
                await Task.Delay(500);
            }
        }
    }

    public static class FrmMenu
    {
        public static void AddLog(string account, string text) => App.Debug(account + ": " + text, "Info");
    }
}
