using CommunityToolkit.Maui.Views;
using CynoTo.Models.Address;
using CynoTo.Models.Configuration;
using CynoTo.ViewModel.Popup;

namespace CynoTo.View.Popups;

/// <summary>
/// Address search with suggestions as the user types; closes with the chosen address's text.
/// </summary>
public partial class RequestMapAddressPopupView : Popup
{
    public RequestMapAddressPopupView(IConnectivity connectivity, ConfigurationModel configuration, AddressModel address)
    {
        InitializeComponent();
        BindingContext = new RequestMapAddressPopupViewModel(connectivity, configuration, address, this);
    }
}
