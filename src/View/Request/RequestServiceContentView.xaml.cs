using CynoTo.View.CustonViews;
using CynoTo.ViewModel.Request;
using static System.Net.Mime.MediaTypeNames;

namespace CynoTo.View.Request;

public partial class RequestServiceContentView : ContentPage
{
    /// <summary>
    /// Page for the request's service content; the view model supplies title and commands.
    /// </summary>
    RequestServiceContentViewModel vm;
    public RequestServiceContentView(RequestServiceContentViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        this.BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Data loading runs on a worker thread.
        await Task.Run(async () => await vm.LoadData());
    }

    /// <summary>
    /// The native Android WebView exists only once a handler is attached, so its download listener
    /// and settings are set here.
    /// </summary>
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
#if ANDROID
        (webView.Handler.PlatformView as Android.Webkit.WebView).SetDownloadListener(new Platforms.Android.MyDownLoadListener());
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.JavaScriptEnabled = true;
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.DomStorageEnabled = true;
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.SetSupportMultipleWindows(false);
#endif
    }
}
