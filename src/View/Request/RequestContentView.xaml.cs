using CynoTo.ViewModel.Request;

namespace CynoTo.View.Request;

public partial class RequestContentView : ContentPage
{
    RequestContentViewModel vm;
    public RequestContentView(RequestContentViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }


	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
        await Task.Run(async() => await vm.LoadData());
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
#if ANDROID
        (webView.Handler.PlatformView as Android.Webkit.WebView).SetDownloadListener(new CynoTo.Platforms.Android.MyDownLoadListener());
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.JavaScriptEnabled = true;
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.DomStorageEnabled = true;
        (webView.Handler.PlatformView as Android.Webkit.WebView).Settings.SetSupportMultipleWindows(false);
#endif
    }
}
