using CynoTo.ViewModels.Request;

namespace CynoTo.Views.Request;

public partial class CancelRequest : ContentPage
{
    CancelRequestViewModel vm;
    public CancelRequest(CancelRequestViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        // The "RequestDetails" parameter reaches the view model through the BindingContext.
        BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await vm.LoadData();
    }
}
