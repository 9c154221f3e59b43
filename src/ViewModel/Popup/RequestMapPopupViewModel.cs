/*
 * Backs a popup that shows an address. Ok closes the view with true and Edit closes it with false.
 * The caller must set the view field before either command runs, because the constructor only
 * takes the address.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Models.Address;
using CynoTo.Strings;
using CynoTo.View.Popups;
using System.Diagnostics.CodeAnalysis;

namespace CynoTo.ViewModel.Popup
{
    public partial class RequestMapPopupViewModel : ObservableObject
    {
        [ObservableProperty]
        AddressModel address;

        public RequestMapPopupView view;

        public RequestMapPopupViewModel(AddressModel address)
        {
            Address = address;
        }

        [RelayCommand]
        public void Ok()
        {
            view.Close(true);
        }

        [RelayCommand]
        public void Edit()
        {
            view.Close(false);
        }
    }
}
