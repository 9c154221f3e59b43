using CynoTo.ViewModels;

namespace CynoTo.View.Home;

public partial class HomeRequestPageView : ContentPage
{
    HomeRequestViewModel vm;
    public HomeRequestPageView(HomeRequestViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }

    /// <summary>
    /// The greeting is rebuilt and the version checked each time the home page shows again.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        vm.setHourCurrentWithNameUser();
        await vm.VersionCheck();
    }
}
