using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Strings;
using CynoTo.View.Popups;

namespace CynoTo.ViewModels.Popups
{
    /// <summary>
    /// Completes an address that came back without some fields: only the missing ones can be
    /// edited, and the popup closes with the same instance once every required field is filled.
    /// </summary>
    public partial class AddressDataCompleteViewModel : ObservableObject
    {
        #region Bindable Properties

        [ObservableProperty]
        AddressModel address;

        [ObservableProperty]
        bool cepIsEnabled;

        [ObservableProperty]
        bool addressIsEnabled;

        [ObservableProperty]
        bool numberIsEnabled;

        [ObservableProperty]
        bool neighborhoodIsEnabled;

        [ObservableProperty]
        bool cityIsEnabled;

        [ObservableProperty]
        bool stateIsEnabled;

        #endregion

        private AddressDataComplete popup;

        public AddressDataCompleteViewModel(AddressDataComplete popup, AddressModel model)
        {
            this.popup = popup;
            Address = model;
            CepIsEnabled = string.IsNullOrEmpty(model.ZipCode);
            AddressIsEnabled = string.IsNullOrEmpty(model.Address);
            NumberIsEnabled = string.IsNullOrEmpty(model.Number) || model.Number.Equals("0");
            NeighborhoodIsEnabled = string.IsNullOrEmpty(model.Neighborhood);
            CityIsEnabled = string.IsNullOrEmpty(model.City);
            StateIsEnabled = string.IsNullOrEmpty(model.State);
        }

        #region Commands

        [RelayCommand]
        public void Cancel()
        {
            popup.Close(null);
        }

        /// <summary>
        /// Closes with the edited address when it is complete; otherwise warns and stays open.
        /// </summary>
        [RelayCommand]
        public async Task Continue()
        {
            if (LocationHelper.ValidateAddress(Address))
                popup.Close(Address);
            else
                await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.FillAllFilds, AlertStrings.DisplayOkButton);
        }

        #endregion
    }
}
