/*
 * Binds its view model and reloads its data on every navigation to the page.
 */
using CynoTo.ViewModel.More;

namespace CynoTo.View.More;

public partial class SquaresChannelsView : ContentPage
{
    SquaresChannelsViewModel vm;
    public SquaresChannelsView(SquaresChannelsViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Task.Run keeps LoadData off the UI thread, and the handler awaits it.
        await Task.Run(async () => await vm.LoadData());
    }
}
