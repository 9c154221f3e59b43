/*
 * Shows the request map page: it hands the map control to the view model, binds to it and gives it
 * a back-reference, and each navigation here reloads the map off the UI thread.
 */
using CommunityToolkit.Maui.Behaviors;
using CynoTo.Strings.Request;
using CynoTo.ViewModel.Request;
using Microsoft.Maui.Maps;

namespace CynoTo.View.Request;

public partial class RequestMapView : ContentPage
{
    RequestMapViewModel vm;
    public RequestMapView(RequestMapViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        vm.StartMap(map);
        this.BindingContext = vm;
        vm.view = this;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await Task.Run(() => vm.LoadMap());
    }
}
