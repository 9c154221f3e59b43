/*
 * Binds the injected view model, whose commands lead back to the request's details or to the list.
 */
using CynoTo.ViewModels.Request;

namespace CynoTo.Views.Request;

public partial class SuccessComplementRequest : ContentPage
{
    public SuccessComplementRequest(SuccessComplementRequestViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
