/*
 * Loads the fixed HTML form for the request type received through navigation and shows it in a web
 * view. After the page loads, link taps are sent to the system browser. LoadData fetches the
 * content and sets the bound properties on the main thread. Navigated then sets Loaded, and after
 * that Navigating cancels every navigation inside the view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using CynoTo.ViewModels;
using HybridWebView;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModel.Request;

[QueryProperty(nameof(RequestModel), nameof(RequestModel))]
public partial class RequestContentViewModel : BaseViewModel
{
    [ObservableProperty]
    string contentHtmlText;
    [ObservableProperty]
    string title;
    [ObservableProperty]
    RequestModel requestModel;
    [ObservableProperty]
    HtmlWebViewSource htmlSource;
    bool Loaded;
    public RequestContentViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        
    }

    public async Task LoadData()
    {
        IsBusy = true;
        try
        {
            var requestFormService = new RequestFormService(appConfiguration);
            requestFormService.AddUserHeaders();
            // Fetches the fixed form for the model's type, passing 1 as the second argument. A
            // missing RequestModel throws here and is handled by the catch.
            var response = await requestFormService.GetRequestFixedForm(RequestModel.RequestTypeId, 1);
            // The bound properties and the hud are updated on the main thread. This action may run
            // after finally has already cleared IsBusy.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ContentHtmlText = response.Content;
                HtmlSource = new HtmlWebViewSource {Html = ContentHtmlText};
                Title = RequestModel?.RequestTypeName;
                Controls.UserDialogs.Maui.UserDialogs.Instance.HideHud();
            });
        }
        catch (Exception e)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, e.Message, AlertStrings.DisplayOkButton);
            await ShellNavigationHelper.GoBack();
        }
        finally
        {
            IsBusy = false;
        }
    }
    
    [RelayCommand]
    public async Task Navigating( WebNavigatingEventArgs e)
    {
        // Before the first Navigated event, the initial HTML load passes through unchanged.
        if (Loaded)
        {
            e.Cancel = true;
            // Every later navigation is cancelled. Apart from the two listed addresses, the target
            // then opens outside the app through the Launcher.
            if(e.Url!="about:blank" && e.Url!="https://0.0.0.0/")
                await Launcher.OpenAsync(e.Url);
                
        }
    }
    
    [RelayCommand]
    public async Task Navigated(WebNavigatedEventArgs e)
    {
        Loaded = true;
    }
}
