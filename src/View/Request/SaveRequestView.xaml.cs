using CynoTo.ViewModel.Request;

namespace CynoTo.View.Request;

/// <summary>
/// Sends the request (attachments first) and shows its protocol number.
/// </summary>
public partial class SaveRequestView : ContentPage
{
    SaveRequestViewModel vm;
    public SaveRequestView(SaveRequestViewModel vm)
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
