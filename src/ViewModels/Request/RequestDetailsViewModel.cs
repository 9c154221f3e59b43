/*
 * Loads and shows the details of one request, chosen by IdRequest, which Shell navigation sets
 * through ApplyQueryAttributes before GetRequestDetails runs. GetRequestDetails calls the details
 * service with the stored user's id. It then sets the breadcrumb image and the cancel, HTML,
 * IsComp, history and rating flags from the returned RequestDetailsModel. The complement and
 * cancel commands pass that same model on to other routes, and the rate command opens its survey
 * link, so all three need a load to have succeeded first. If loading fails, the page shows an
 * alert and navigates back.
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
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace CynoTo.ViewModels.Request
{
    public partial class RequestDetailsViewModel : BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Read once in the constructor from preferences, and null when nothing is stored; the
        /// details call then sends user id 0.
        /// </summary>
        private UserModel? user;

        [ObservableProperty]
        private bool rateRequest;

        [ObservableProperty]
        private bool htmlVisibility;

        [ObservableProperty]
        [NotNull]
        private string stringHtml = "";

        [ObservableProperty]
        [NotNull]
        private RequestDetailsModel requestDetailsModel;

        [ObservableProperty]
        private int idRequest;
        
        [ObservableProperty]
        private bool isComp;

        [ObservableProperty]
        private bool hasStatus;

        [ObservableProperty]
        private bool isCancel;

        [ObservableProperty]
        [NotNull]
        private ImageSource bread;

        public Command ComplementRequestCommand { get; set; }

        public Command GoToHistoricList { get; set; }

        public Command CancelRequestCommand { get; set; }

        public Command RateRequestCommand { get; set; }

        public Label LabelStatus { get; set; }

        public Label LabelData { get; set; }

        public RequestDetailsViewModel(IConnectivity connectivity, IConfiguration configuration)
            : base(connectivity, configuration)
        {
            // Starts hidden, and GetRequestDetails only ever turns it on, when the loaded model
            // has a survey link.
            RateRequest = false;

            //getting user
            user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(GeneralStrings.User, ""))!;

            // Both navigation commands pass the currently loaded model under the "RequestDetails"
            // key and show a loading dialog before navigating; the command itself does not dismiss
            // that dialog.
            ComplementRequestCommand = new Command(async () =>
            {
                var navigationParameter = new Dictionary<string, object>
                    {
                        { "RequestDetails", RequestDetailsModel }
                    };

                UserDialogs.Instance.Loading(GeneralStrings.Loading);
                await ShellNavigationHelper.GoTo("ComplementRequest", navigationParameter);
            });

            CancelRequestCommand = new Command(async () =>
            {
                var navigationParameter = new Dictionary<string, object>
                    {
                        { "RequestDetails", RequestDetailsModel }
                    };

                UserDialogs.Instance.Loading(GeneralStrings.Loading);
                await ShellNavigationHelper.GoTo("CancelRequest", navigationParameter);
            });

            RateRequestCommand = new Command(() =>
            {
                OpenRateRequest();
            });
        }

        public void OpenRateRequest()
        {
            try
            {
                // new Uri throws on a null or malformed link, and the catch below ignores that
                // exception, so the command does nothing without a usable link.
                Launcher.OpenAsync(new Uri(requestDetailsModel.pesquisaSatisfacao));
            }
            catch (Exception)
            {
            }
        }

        public async Task GetRequestDetails()
        {
            // The finally block clears IsBusy and hides any loading dialog, whether the load
            // succeeds or fails.
            IsBusy = true;
            try
            {
                RequestDetailsService _service = new RequestDetailsService(appConfiguration);
                _service.AddUserHeaders();
                // Assigning through the generated property raises change notification; the lines
                // below read the backing field, which holds the same object.
                RequestDetailsModel = await _service.GetRequestDetails(IdRequest, user != null ? user.IdUser : 0);
                // Only steps 1 to 4 map to breadcrumb images, so any other value leaves Bread
                // unchanged, which is null before the first load that succeeds.
                switch (requestDetailsModel.steps)
                {
                    case 1:
                        Bread = ResourceHelper.GetImageSource("Breadcrumb1");
                        break;
                    case 2:
                        Bread = ResourceHelper.GetImageSource("Breadcrumb2");
                        break;
                    case 3:
                        Bread = ResourceHelper.GetImageSource("Breadcrumb3");
                        break;
                    case 4:
                        Bread = ResourceHelper.GetImageSource("Breadcrumb4");
                        break;
                }

                IsCancel = requestDetailsModel.isCancel;

                if (string.IsNullOrEmpty(requestDetailsModel.stringHtml))
                {
                    HtmlVisibility = false;
                }
                else
                {
                    HtmlVisibility = true;
                }

                StringHtml = requestDetailsModel.stringHtml;

                // A status color of green or gold sets IsComp, and any other color, for example
                // red, clears it.
                if (RequestDetailsModel.ColorByStatus == Colors.Green ||
                    RequestDetailsModel.ColorByStatus == Colors.Gold)
                {
                    IsComp = true;
                }
                else
                {
                    IsComp = false;
                }

                // True only when a historic text came back, and false for null or empty.
                HasStatus = string.IsNullOrEmpty(RequestDetailsModel.historic) ? false : true;

                IsLoaded = true;

                if (!String.IsNullOrEmpty(requestDetailsModel.pesquisaSatisfacao))
                {
                    RateRequest = true;
                }
                
            }
            catch (ExceptionHelper)
            {
                // ExceptionHelper failures get the request-specific message and any other
                // exception gets the generic service message; both paths then leave the page.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.RequestDetailError, AlertStrings.DisplayOkButton);
                await ShellNavigationHelper.GoBack();
            }
            catch (Exception)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
                await ShellNavigationHelper.GoBack();
            }
            finally
            {
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }

        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // Throws if the idRequest key is missing or its value is not a boxed int, so a value
            // passed as a string fails the cast.
            IdRequest = (int)query["idRequest"];
        }
    }
}
