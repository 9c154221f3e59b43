/*
 * Popup whose layout binds to a view model built from the given address.
 */
using CommunityToolkit.Maui.Views;
using CynoTo.Models.Address;
using CynoTo.Strings.Popups;
using CynoTo.ViewModels.Popups;

namespace CynoTo.View.Popups;

public partial class AddressDataComplete : Popup
{
    private AddressDataCompleteViewModel vm;
    public AddressDataComplete(AddressModel model)
    {
        InitializeComponent();
        // The view model gets a reference to this popup, and that same instance is kept in vm.
        BindingContext = vm = new AddressDataCompleteViewModel(this, model);
    }
}
