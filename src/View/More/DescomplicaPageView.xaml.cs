/*
 * Binds its view model and has it load the content every time navigation arrives at the page.
 */
using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

public partial class DescomplicaPageView : ContentPage
{
    /// <summary>
    /// Kept so the navigation handler can make the load call.
    /// </summary>
    DescomplicaViewModel vm;
    public DescomplicaPageView(DescomplicaViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await vm.GetDescomplica();
    }
}
