using CynoTo.ViewModel.Request;

namespace CynoTo.View.Request;

/// <summary>
/// The featured request types; choosing one starts a new request.
/// </summary>
public partial class TopRequestView : ContentPage
{
    TopRequestViewModel vm;
    public TopRequestView(TopRequestViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await vm.LoadData();
    }
}
