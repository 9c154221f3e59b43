/*
 * Exposes an object to page script in an Android WebView. The JavascriptInterface and Export
 * attributes make GET_MAP_POSITION callable from JavaScript with one string argument. Bridge calls
 * arrive on a background thread, so both the normal path and the catch path hand their work to the
 * dispatcher of Shell.Current.
 */
using Android.Webkit;
using Javax.Xml.Transform;
using Java.Interop;
using Microsoft.Maui.ApplicationModel;
using System.Text.Json;
using static Android.Webkit.WebView;
using CynoTo.Pages;
using CynoTo.Strings;
using CynoTo.Messages;
using CynoTo.ViewModels;
using CynoTo.Pages.Request;
using CynoTo.Messages.Request;

namespace CynoTo.Platforms.Android.Extensions;

public class MyJavaScriptInterface : Java.Lang.Object
{
    [global::Android.Webkit.JavascriptInterface]
    [Export]
    public async Task GET_MAP_POSITION(Java.Lang.String value)
    {
        try
        {
            await Shell.Current.Dispatcher.DispatchAsync(async () =>
            {
            });
        }
        catch
        {
            await Shell.Current.Dispatcher.DispatchAsync(async () =>
            {
            });
        }
    }
}
