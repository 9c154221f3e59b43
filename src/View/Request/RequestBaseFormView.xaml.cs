/*
 * Page binds to an injected view model and reloads its data on a background thread whenever it is
 * navigated to.
 */
using CynoTo.ViewModel.Request;

namespace CynoTo.View.Request;

public partial class RequestBaseFormView : ContentPage
{
    RequestBaseFormViewModel vm;
    public RequestBaseFormView(RequestBaseFormViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
        // Back reference lets the view model reach this page.
        vm.view = this;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
        await Task.Run(() => vm.LoadData());

    }
}
