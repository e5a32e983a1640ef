// Stand-in for WebView2.DevTools.Dom (not served): selectors run on the stand-in browser's
// AngleSharp document, scripts run in Jint with the element handed in as the first argument.
using System;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Jint;
using Microsoft.Web.WebView2.Core;

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 browser) => Task.FromResult(new WebView2DevToolsContext(browser));
    }

    public class WebView2DevToolsContext
    {
        private readonly CoreWebView2 browser;

        internal WebView2DevToolsContext(CoreWebView2 browser) => this.browser = browser;

        public Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            var element = browser.Document.QuerySelector(selector);
            return Task.FromResult(element == null ? null : new HtmlElement(element));
        }
    }

    public class HtmlElement
    {
        private readonly IElement element;

        internal HtmlElement(IElement element) => this.element = element;

        /// <summary>
        /// Does nothing in this stub, whereas the library scrolls the element in the page.
        /// </summary>
        public Task ScrollIntoViewIfNeededAsync(bool? centerIfNeeded = null) => Task.CompletedTask;

        public Task EvaluateFunctionAsync(string script, params object[] args) => EvaluateFunctionAsync<object>(script, args);

        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            // Each call gets a fresh Jint engine. The library instead runs the function in the
            // page's own JavaScript context.
            var engine = new Engine();
            var function = engine.Evaluate("(" + script + ")");
            var values = new object[] { element }.Concat(args.Select(x => x is HtmlElement handle ? handle.element : x));
            var result = engine.Invoke(function, values.ToArray()).ToObject();
            return Task.FromResult(result == null || result is T ? (T)result : (T)Convert.ChangeType(result, typeof(T)));
        }
    }
}
