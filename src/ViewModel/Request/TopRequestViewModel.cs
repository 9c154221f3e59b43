/*
 * Lists the request types offered for the current device platform and starts a request when one is
 * chosen. LoadData fetches the types from RequestTypeServices and fills Model on the main thread.
 * ItemSelected treats an id of 0 as a link to an external website and opens it in the browser once
 * the user confirms. Any other id builds a new RequestModel from the chosen type, the stored user
 * and the server's form data. It then navigates to a content, map or base form view, passing the
 * model under the "RequestModel" query key.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Requests;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using CynoTo.ViewModels;
using Controls.UserDialogs.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Networking;
using System;
using Microsoft.Extensions.Configuration;
using CynoTo.Models.Configuration;
using CynoTo.Strings;

namespace CynoTo.ViewModel.Request
{
    public partial class TopRequestViewModel : BaseViewModel
    {
        #region Bindabale Properties

        [ObservableProperty]
        RequestModel? requestModel;

        [ObservableProperty]
        ObservableCollection<TopRequestModel> model;

        [ObservableProperty]
        TopRequestModel? selectedItem;

        #endregion

        public TopRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
        {
            // An empty collection is in place before LoadData runs, so bindings never see a null
            // list.
            Model = new ObservableCollection<TopRequestModel>();
        }

        #region Commands

        [RelayCommand]
        async Task ItemSelected()
        {
            if (SelectedItem.id == 0) // routing to external website
            {
                var confirmation = await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.RedirectMessage, AlertStrings.DisplayYesButton, AlertStrings.DisplayNoButton);
                if (confirmation)
                {
                    
                    // Nothing opens when the user confirms but the item has no URI; the dialog
                    // simply closes.
                    if (!String.IsNullOrEmpty(SelectedItem.externalUri))
                    {
                        await Browser.OpenAsync(new Uri(SelectedItem.externalUri));
                    }
                    
                }
            }
            else // routing to request service
            {
                try
                {
                    // Assigning the backing field raises no change notification; the RequestModel
                    // property used below reads this same object.
                    requestModel = new RequestModel();
                    requestModel.RequestTypeName = SelectedItem.name;
                    requestModel.RequestTypeId = SelectedItem.id;
                    requestModel.HasDynamicForm = SelectedItem.hasDynamicForm;
                    // The user id comes from the JSON stored in preferences under
                    // PreferenceStrings.User; an empty string is the default when nothing is
                    // stored there.
                    UserModel userModel = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));
                    requestModel.IdUser = userModel.IdUser;
                    var service = new RequestFormService(appConfiguration);
                    service.AddUserHeaders();
                    // The server's answer overrides HasDynamicForm, which was first copied from
                    // the list item, and supplies the form id, HTML, content and flags.
                    var response = await service.GetAllRequestData(SelectedItem.id, 0);
                    RequestModel.IsAllowAnnonymous = response.Anonymous;
                    RequestModel.HasDynamicForm = response.HasDynamicForm;
                    RequestModel.RequestFormId = response.IdDynamicForm;
                    RequestModel.HtmlString = response.HtmlForm;
                    RequestModel.ContentString= response.Content;
                    RequestModel.HasMap = response.HasMap;
                    RequestModel.HasContent = response.HasContent;
                    RequestModel.Sigilous = response.Sigilous;
                    // The loading HUD is hidden in this method only on failure; on success it
                    // stays up while navigation takes place.
                    UserDialogs.Instance.Loading(GeneralStrings.Loading);
                    // Content takes precedence over the map. For example, a type with both
                    // HasContent and HasMap goes to RequestServiceContentView, and one with
                    // neither goes to RequestBaseFormView.
                    if (response.HasContent)
                    {
                        await ShellNavigationHelper.GoTo("RequestServiceContentView", new Dictionary<string, object>
                        {
                            { "RequestModel", RequestModel },
                        });
                    }
                    else if (response.HasMap)
                    {
                        await ShellNavigationHelper.GoTo("RequestMapView", new Dictionary<string, object>
                        {
                            { "RequestModel", RequestModel },
                        });
                    }
                    else
                    {
                        await ShellNavigationHelper.GoTo("RequestBaseFormView", new Dictionary<string, object>
                        {
                            { "RequestModel", RequestModel },
                        });
                    }
                
                
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.HideHud();
                    await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
                }
            }
        }

        #endregion

        #region Methods

        public async Task LoadData()
        {
            IsBusy = true;
            // The platform name, such as the one DeviceInfo reports for Android, is sent so the
            // server can return the request types for this device.
            string platform = DeviceInfo.Current.Platform.ToString();
            try
            {
                var service = new RequestTypeServices(appConfiguration);
                service.AddUserHeaders();
                var response = await service.GetRequestType(platform);

                // The collection is replaced through a queued main-thread call, so IsLoaded can
                // become true just before Model actually changes.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Model = new ObservableCollection<TopRequestModel>(response);
                });
                IsLoaded = true;

            }
            catch (Exception ex)
            {
                // On failure Model keeps its previous contents, and IsLoaded is not set.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            }
            finally
            {
                IsBusy = false;

                UserDialogs.Instance.HideHud();
            }
        }

        #endregion
    }
}
