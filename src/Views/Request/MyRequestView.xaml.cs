using CynoTo.ViewModels.Requests;

namespace CynoTo.Views.Request;

public partial class MyRequestView : ContentPage
{
    MyRequestViewModel vm;
    /// <summary>
    /// Set once the first page is loaded: coming back from a request's details keeps the list
    /// (LoadData would append the next page instead).
    /// </summary>
    bool loaded;

    public MyRequestView(MyRequestViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
        // The filter popup is shown on this page.
        vm.view = this;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        if (loaded) return;
        loaded = true;
        await vm.LoadData();
    }
}
