/*
 * Lets the user pick the address for a request on a map, then hands the request on to the form
 * page. The page passes its Map control to StartMap, which centres it on a default location.
 * LoadMap then asks for location permission and re-centres on the request's stored address or on
 * the device position. The user can take the point under the map centre (SelectAddress) or search
 * by text in a popup (SearchAddress); both geocode through AddressServices into Model and Address.
 * Continue checks Model with LocationHelper and opens a completion or confirmation popup, which on
 * success stores the address on RequestModel and navigates on.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Maps;
using Controls.UserDialogs.Maui;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Strings;
using CynoTo.Models.Address;
using CynoTo.View.Popups;
using CynoTo.Strings.Request;
using CynoTo.View.Request;
using CynoTo.ViewModels;
using Microsoft.Maui.Devices.Sensors;
using CynoTo.Services.Address;

namespace CynoTo.ViewModel.Request
{

    [QueryProperty(nameof(RequestModel), nameof(RequestModel))]

    public partial class RequestMapViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled by Shell navigation from the query parameter of the same name; its Address seeds
        /// Model in LoadMap and receives the chosen address before moving to the form.
        /// </summary>
        [ObservableProperty]
        RequestModel requestModel;

        /// <summary>
        /// Current address candidate; stays null until the request brings one or a geocoding call
        /// succeeds.
        /// </summary>
        [ObservableProperty]
        AddressModel model;


        /// <summary>
        /// Text shown for the chosen address; it holds the temporary text until a geocoding call
        /// returns a formatted address.
        /// </summary>
        [ObservableProperty]
        string address;

        /// <summary>
        /// Becomes true only after a geocoding call has succeeded.
        /// </summary>
        [ObservableProperty]
        bool isAddressSelected;

        /// <summary>
        /// Host page used to show every popup, so it must be set before any command runs.
        /// </summary>
        public RequestMapView view;
        /// <summary>
        /// Set by StartMap; LoadMap, SelectAddress and GetByAddress all move or read this control.
        /// </summary>
        public Map map;
        public RequestMapViewModel(IConnectivity connectivity,
                                  IConfiguration configuration) : base(connectivity, configuration)
        {
            Address = RequestMapStrings.TempAddressText;
            IsAddressSelected = false;

        }

        /// <summary>
        /// Must run before LoadMap and the commands, since they use the stored map; the span is
        /// 0.01 degrees of latitude and longitude.
        /// </summary>
        public void StartMap(Map map)
        {
            this.map = map;
            MapSpan mapSpan = new MapSpan(LocationHelper.GetDefaultLocation(), 0.01, 0.01);
            map.MoveToRegion(mapSpan);
        }
        public async Task LoadMap()
        {
            try
            {
                // Reads the backing field directly; when the request has no address, the previous
                // Model is kept.
                Model = requestModel.Address ?? Model;
                // A flag is needed because returning inside the lambda would only end the lambda,
                // not LoadMap.
                bool hasPermission = true;
                // The permission prompt, alert and navigation run on the main thread, and LoadMap
                // waits for them to finish.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    var status = await PermissionHelper.CheckAndRequestLocationPermission();
                    if (!status.Equals(PermissionStatus.Granted))
                    {
                        hasPermission = false;
                        await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.AskingLocationPermission, AlertStrings.DisplayOkButton);
                        // After the alert the user is sent back to the root page, and the check
                        // below stops any map loading.
                        await ShellNavigationHelper.GoBackToRoot();
                    }
                 });

                if (!hasPermission)
                {
                    return;
                }
                // The loading dialog is disposed when this block ends; HideHud in finally also
                // clears it if an exception escapes first.
                using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
                {
                    Microsoft.Maui.Devices.Sensors.Location location;
                    // An address already on the request takes priority, so the device location is
                    // not queried.
                    if (Model != null)
                    {
                        location = new Microsoft.Maui.Devices.Sensors.Location(Model.Latitude, Model.Longitude);
                        MapSpan mapSpan = new MapSpan(location, 0.01, 0.01);
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            map.MoveToRegion(mapSpan);
                        });

                    }
                    else
                    {


                        // Falls back to the default location when the device gives no position, so
                        // the map is always moved somewhere.
                        location = await LocationHelper.GetLocation();
                        if (location == null)
                        {
                            location = LocationHelper.GetDefaultLocation();
                        }
                        MapSpan mapSpan = new MapSpan(location, 0.01, 0.01);
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            map.MoveToRegion(mapSpan);
                        });
                    }

                  
 
                }



            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs on every path, including the permission return, so no loading indicator is
                // left on screen.
                UserDialogs.Instance.HideHud();
            }

        }
        [RelayCommand]
        public async Task SelectAddress()
        {

            // Geocodes the coordinate at the centre of the visible region, i.e. the point under
            // the middle of the map.
            await GetAddressByLatLong(map.VisibleRegion.Center);

        }
        [RelayCommand]
        public async Task SearchAddress()
        {
            // An empty model is passed when nothing is selected yet, so the popup always gets a
            // non-null model.
            var model = Model ?? new AddressModel();
            var popup = new RequestMapAddressPopupView(connectivity,appConfiguration, model);
       
          
            // A non-string result becomes null through the cast, and an empty string is ignored,
            // so only real search text triggers a lookup.
            var result = await view.ShowPopupAsync(popup) as string;
            if(result !=null && !string.IsNullOrEmpty(result))
            {
                await GetByAddress(result);
            }
        }
        [RelayCommand]
        public async Task Continue()
        {


            // Invalid or incomplete addresses go to the completion popup; valid ones go straight
            // to confirmation.
            if (!LocationHelper.ValidateAddress(Model))
            {
                await CreateCompletePopup(Model);
            }
            else
            {
                await CreateConfirmationPopup();
            }





        }

        private async Task GetAddressByLatLong(Location location)
        {
            // IsNotBusy is always kept as the inverse of IsBusy for bindings.
            IsBusy = true;
            IsNotBusy = !IsBusy;
            try
            {
                using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
                {
                    // Replaces Model with the reverse-geocoded address; the map is not moved,
                    // because the coordinate already came from its centre.
                    Model = await new AddressServices(appConfiguration).GetAddressByLatLong(location);
                    Address = Model.Formatted;
                    IsAddressSelected = true;
                    IsLoaded = true;
                }
            }
            catch (ExceptionHelper ex)
            {

                // ExceptionHelper carries its own ErrorMessage; it is caught before the general
                // Exception, which shows Message instead.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.ErrorMessage, AlertStrings.DisplayOkButton);

            }
            catch (Exception ex)
            {

                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);

            }
            finally
            {
                IsBusy = false;
                IsNotBusy = !IsBusy;
                // IsLoaded is set even when the lookup fails.
                IsLoaded = true;
            }
        }

   
        private async Task GetByAddress(string address)
        {
            IsBusy = true;
            IsNotBusy = !IsBusy;
            try
            {
                using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
                {
                    // Forward-geocodes the search text, then moves the map to the returned
                    // coordinates so the view matches the new Model.
                    Model = await new AddressServices(appConfiguration).GetByAddress(address);
                    Address = Model.Formatted;
                    IsAddressSelected = true;
                    var location = new Microsoft.Maui.Devices.Sensors.Location(Model.Latitude, Model.Longitude);
                    MapSpan mapSpan = new MapSpan(location, 0.01, 0.01);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        map.MoveToRegion(mapSpan);
                    });
                }
            }
            catch (ExceptionHelper ex)
            {

                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.ErrorMessage, AlertStrings.DisplayOkButton);

            }
            catch (Exception ex)
            {

                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);

            }
            finally
            {
                IsBusy = false;
                IsNotBusy = !IsBusy;
                IsLoaded = true;
            }
        }
        /// <summary>
        /// Navigates only when the popup returns the bool true; false, dismissal or any other
        /// result leaves the user on the map.
        /// </summary>
        private async Task CreateConfirmationPopup()
        {
            var popup = new RequestMapPopupView(Model);
            var result = await view.ShowPopupAsync(popup);
            if (result is bool confirmation)
            {
                if (confirmation)
                {
                    RequestModel.Address = Model;
                    await ShellNavigationHelper.GoTo(nameof(RequestBaseFormView), new Dictionary<string, object>()
            {

                { nameof(RequestModel), RequestModel},

            });
                }

            }


        }
        /// <summary>
        /// Shows the completion popup and continues only if it returns an AddressModel that passes
        /// validation.
        /// </summary>
        private async Task CreateCompletePopup(AddressModel model)
        {
            var popup = new AddressDataComplete(model);
            var result = await view.ShowPopupAsync(popup);
            if(result is AddressModel completed)
            {
                if (LocationHelper.ValidateAddress(completed))
                {
                   
                    RequestModel.Address = Model;
                    await ShellNavigationHelper.GoTo(nameof(RequestBaseFormView), new Dictionary<string, object>()
            {

                { nameof(RequestModel), RequestModel},

            });
                }
                else if (await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, AlertStrings.AddressError, AlertStrings.DisplayOkButton, AlertStrings.CancelAction))
                {
                    // Each retry is a nested call, so the chain ends only on valid data, dismissal
                    // or cancel.
                    await CreateCompletePopup(Model);
                }

            }
                  


        }

    }
    
}
