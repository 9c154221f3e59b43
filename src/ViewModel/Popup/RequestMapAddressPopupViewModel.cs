/*
 * Backs a popup where the user searches for an address and picks one of the suggestions. As the
 * search text is sent, GetAutoComplete asks AddressServices for matches and swaps them into Model
 * for the list to show. The popup is closed through the view passed to the constructor. Cancel
 * closes it with an empty string, and SelectItem closes it with the chosen address's Formatted
 * text. LoadData runs once from the constructor and only resets the search text.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Services.Address;
using CynoTo.View.Popups;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using System.Collections.ObjectModel;
using CynoTo.ViewModels;
using CynoTo.Models.Configuration;
using CynoTo.Strings;

namespace CynoTo.ViewModel.Popup
{
    public partial class RequestMapAddressPopupViewModel : ObservableObject
    {
        #region Bindabale Properties

        [ObservableProperty]
        ObservableCollection<AddressModel>? model;

        [ObservableProperty]
        AddressModel? selectedItem;

        [ObservableProperty]
        string? searchBarText;

        #endregion

        #region attributes

        private IConnectivity connectivity;
        private ConfigurationModel? configuration;
        private AddressModel? address;
        private RequestMapAddressPopupView view;

        #endregion
        public RequestMapAddressPopupViewModel(IConnectivity connectivity, ConfigurationModel configuration, AddressModel address, RequestMapAddressPopupView view)
        {
            this.connectivity = connectivity;
            this.configuration = configuration;
            this.view = view;
            this.address = address;
            LoadData();
        }

        #region Methods
        public void LoadData()
        {
            // Starts the search box empty rather than null, so the length check in GetAutoComplete
            // has a string to measure on a first empty search.
            SearchBarText = "";
        }

        #endregion

        #region Commands
        [RelayCommand]
        public void Cancel() 
        {
            // Closes with an empty string as the popup result, which differs from the formatted
            // address that SelectItem returns.
            view.Close("");
        }

        [RelayCommand]
        public async Task GetAutoComplete() 
        {
            try
            {
                var service = new AddressServices(configuration);
                // The service call runs on a thread-pool task, so the caller's thread is not held
                // while the lookup is awaited.
                var response = await Task.Run(async() => await service.GetAutoComplete(SearchBarText));
                var answer = new ObservableCollection<AddressModel>(response);
                // Suggestions are kept only while there is text; for an empty box the current list
                // is emptied in place, and Model stays null if it was never set.
                if (SearchBarText.Count() > 0)
                {
                    Model = answer;
                }
                else 
                {
                    Model?.Clear();
                }
                
                
            }
            catch (Exception ex)
            {
                // On failure Model is left as it was, and the exception's own message is shown to
                // the user.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            }
        }

        [RelayCommand]
        public void SelectItem() 
        {
            view.Close(SelectedItem.Formatted);
        }

        #endregion
    }
}
