/*
 * A WebViewClient subclass. Its OnPageFinished override only calls the base implementation, so
 * page loads behave as they do with the default client.
 */
using Android.Webkit;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace CynoTo.Platforms.Android.Extensions
{
    public class MyWebViewClient : WebViewClient
    {
        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
                base.OnPageFinished(view, url);
        }
    }
}
