/*
 * Shows a request type's HTML content in a WebView and then moves the request on to the map or
 * form page. LoadData copies ContentString and RequestTypeName from RequestModel into bound
 * properties on the main thread. The first completed WebView navigation sets Loaded; after that,
 * Navigating cancels any in-view navigation and opens the target with the system launcher.
 * NavigateToNext passes RequestModel on, choosing the map page when HasMap is set and the form
 * page otherwise.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using CynoTo.Helpers;
using CynoTo.Strings;
using CynoTo.Models.Request;
using Microsoft.Maui.ApplicationModel;
using CynoTo.View.Request;
using CynoTo.ViewModels;

namespace CynoTo.ViewModel.Request
{
    [QueryProperty(nameof(RequestModel), nameof(RequestModel))]
    public partial class RequestServiceContentViewModel : BaseViewModel
    {

        /// <summary>
        /// Raw HTML taken from the request; also wrapped in HtmlSource for the WebView.
        /// </summary>
        [ObservableProperty]
        string contentHtmlText;
        [ObservableProperty]
        string title;

        [ObservableProperty]
        RequestModel requestModel;


        [ObservableProperty]
        HtmlWebViewSource htmlSource;

        /// <summary>
        /// Stays false until the first Navigated event, so the initial HTML load is not cancelled
        /// by Navigating.
        /// </summary>
        bool Loaded;
        public RequestServiceContentViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
        {

        }
        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {

                    // A null RequestModel leaves the content, source HTML and title null instead
                    // of throwing.
                    ContentHtmlText = RequestModel?.ContentString;
                    HtmlSource = new HtmlWebViewSource
                    {
                        Html = ContentHtmlText
                    };
                    Title = RequestModel?.RequestTypeName;
                    // The loading indicator is hidden after the bound properties are updated.
                    UserDialogs.Instance.HideHud();
                });




            }
            catch (Exception ex)
            {

                // On failure the error is shown and the user is taken back a page.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
                await ShellNavigationHelper.GoBack();
                return;

            }
            finally
            {
                IsBusy = false;
            }

        }
        [RelayCommand]
        public async Task Navigating(WebNavigatingEventArgs e)
        {

            if (Loaded)
            {
                // After the first load the WebView never navigates itself, so links cannot replace
                // the content.
                e.Cancel = true;

                // The two exempted URLs are dropped silently; every other URL is opened outside
                // the app.
                if (e.Url != "about:blank" && e.Url!="https://0.0.0.0/")
                {
                    await Launcher.OpenAsync(e.Url);
                }
            }

        }
        [RelayCommand]
        public async Task Navigated(WebNavigatedEventArgs e)
        {
            // Set on every completed navigation, but only its first change matters.
            Loaded = true;
        }
        [RelayCommand]
        public async Task NavigateToNext()
        {
            // HasMap decides whether the request needs an address; both branches pass the same
            // RequestModel as the query parameter.
            if (RequestModel.HasMap)
            {
                await ShellNavigationHelper.GoTo(nameof(RequestMapView), new Dictionary<string, object>()
                {

                    { nameof(RequestModel), RequestModel },

                });
            }
            else
            {
                await ShellNavigationHelper.GoTo(nameof(RequestBaseFormView), new Dictionary<string, object>()
            {

                { nameof(RequestModel), RequestModel },

            });
            }

        }
    }
}
