/*
 * Shows a web form for a request inside a web view and hands its result back to the request flow.
 * Shell fills RequestModel from the "RequestModel" navigation parameter. GetRequestDynamicForm
 * then fetches the form HTML if the model lacks it, fills the {Extra} placeholder with the stored
 * user's data and the map coordinates, and publishes the result as HtmlSource. SaveForm runs the
 * page's CallForm script. HandleCallback stores the returned string on the same RequestModel and
 * navigates to SaveRequestView with it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace CynoTo.ViewModels.Request
{
    [QueryProperty("RequestModel", "RequestModel")]
    public partial class RequestDynamicFormViewModel : BaseViewModel
    {
        [NotNull]
        [ObservableProperty]
        private RequestModel requestModel;

        [ObservableProperty]
        [NotNull]
        private HtmlWebViewSource htmlSource;

        [ObservableProperty]
        [NotNull]
        private HybridWebView.HybridWebView webView;

        #region Constructors
        public RequestDynamicFormViewModel(IConnectivity connectivity, IConfiguration configuration)
            : base(connectivity, configuration)
        {
        }
        #endregion

        public void AddWebViewCallBack()
        {

        }

        #region Methods
        public async Task GetRequestDynamicForm()
        {
            IsBusy = true;

            try
            {
                // Read from preferences under PreferenceStrings.User; when nothing is stored the
                // user is null and every user-derived value below becomes empty.
                var user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""))!;
                // A request that arrives without its form (the home's preset one) fetches it here.
                RequestModel.HtmlString ??= (await new RequestFormService(appConfiguration).GetRequestDynamicForm(RequestModel.RequestTypeId, "", true)).HtmlForm;


                // An IdUser of 0 or less counts as anonymous and is written into the form as
                // anonimo:1.
                var anonimo = RequestModel.IdUser > 0 ? false : true;

                // The area code and number of the first stored phone are joined with no separator,
                // so 11 and 987654321 give 11987654321; with no phone the result is empty.
                var phone = $"{user?.PhoneNumbers?.FirstOrDefault()?.AreaCode}{user?.PhoneNumbers?.FirstOrDefault()?.PhoneNumber}";
                var birth = "";

                // Coordinates are formatted with the current culture, so commas are swapped for
                // dots to keep them valid JavaScript numbers: -23,55 becomes -23.55, giving
                // "Latitude:-23.55,Longitude:-46.63,". The trailing comma joins this text to the
                // user fields that follow.
                var add = RequestModel.HasMap ?
                    $"Latitude:{RequestModel.Address?.Latitude.ToString().Replace(",", ".")},Longitude:{RequestModel.Address?.Longitude.ToString().Replace(",", ".")}," 
                    : "";

                // HtmlSource and IsLoaded are set on the main thread, where bound UI state is
                // updated.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Values are escaped for the single-quoted literals, so a quote inside a name or
                    // email stays in the string; with no stored user they are empty.
                    var html = $"{RequestModel.HtmlString}".Replace("{Extra}", add + $"documento:'{HttpUtility.JavaScriptStringEncode(user?.CPF)}',nome:'{HttpUtility.JavaScriptStringEncode(user?.Name)}',email:'{HttpUtility.JavaScriptStringEncode(user?.Email)}',telefone:'{phone}',nascimento:'{birth}',anonimo:{(anonimo ? 1 : 0)},isProd:1");

                    HtmlSource = new HtmlWebViewSource
                    {
                        Html = html
                    };
                    IsLoaded = true;
                });
            }
            catch (Exception ex)
            {
                // Any failure, including one from the form service, shows the exception's own
                // message and leaves the page.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
                await ShellNavigationHelper.GoBack();
            }
            finally
            {
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }

        [RelayCommand]
        public async Task SaveForm()
        {
            // Runs CallForm inside the loaded page; no result is read back here.
            await WebView.InvokeJsMethodAsync("CallForm");
        }

        public async Task HandleCallback(string obj)
        {
            // A null or empty result stops here with a generic error and no navigation.
            if (string.IsNullOrEmpty(obj))
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
            }
            else
            {
                IsBusy = true;
                // The result string is kept on the shared RequestModel, so SaveRequestView
                // receives it together with the rest of the request.
                RequestModel.RequestFormUrlResult = obj;

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.Loading(GeneralStrings.Loading);
                    await ShellNavigationHelper.GoTo("SaveRequestView", new Dictionary<string, object>
                            {
                                ["RequestModel"] = RequestModel
                            });
                });
            }
        }
        #endregion
    }
}
