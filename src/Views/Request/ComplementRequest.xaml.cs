using CynoTo.ViewModels.Request;

namespace CynoTo.Views.Request;

public partial class ComplementRequest : ContentPage
{
    ComplementRequestViewModel vm;
    public ComplementRequest(ComplementRequestViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        // The "RequestDetails" parameter reaches the view model through the BindingContext.
        BindingContext = vm;
    }
}
