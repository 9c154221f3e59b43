using CommunityToolkit.Maui.Views;
using CynoTo.Models.Address;
using CynoTo.ViewModel.Popup;

namespace CynoTo.View.Popups;

/// <summary>
/// Confirms the address chosen on the map: closes with true (OK) or false (edit).
/// </summary>
public partial class RequestMapPopupView : Popup
{
    public RequestMapPopupView(AddressModel address)
    {
        InitializeComponent();
        BindingContext = new RequestMapPopupViewModel(address) { view = this };
    }
}
