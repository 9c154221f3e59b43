/*
 * Passes WebView downloads to Android's system DownloadManager. For each download that starts, the
 * URL is wrapped in a DownloadManager request and queued. The request shows a notification that
 * stays visible after the download completes.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using CynoTo.Strings;
using Microsoft.Maui.ApplicationModel;

namespace CynoTo.Platforms.Android;
public class MyDownLoadListener : Java.Lang.Object, IDownloadListener
{
    public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
    {
        DownloadManager downloadmanager = null;

        // The service is looked up through Platform.CurrentActivity on every download, so a
        // current activity must exist at that moment.
        downloadmanager = (DownloadManager)Platform.CurrentActivity.GetSystemService(Context.DownloadService);
        var request = new DownloadManager.Request(global::Android.Net.Uri.Parse(url));
        request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
        downloadmanager.Enqueue(request);
    }
}
