using CynoTo.ViewModel.Request;

namespace CynoTo.View.Request;

/// <summary>
/// One level of the service tree: the root sections, or the children of the section it was
/// opened with.
/// </summary>
public partial class MultiRequestView : ContentPage
{
    MultiRequestViewModel vm;
    public MultiRequestView(MultiRequestViewModel vm)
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
