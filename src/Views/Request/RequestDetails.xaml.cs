using CynoTo.Helpers;
using CynoTo.ViewModels.Request;

namespace CynoTo.Views.Request;

public partial class RequestDetails : ContentPage
{
    RequestDetailsViewModel vm;
    public RequestDetails(RequestDetailsViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }

    /// <summary>
    /// Loads again whenever the page shows, so a complement or a cancellation is seen on return.
    /// </summary>
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await vm.GetRequestDetails();
    }

    async void OnAnnexClicked(object sender, EventArgs e)
    {
        await ShellNavigationHelper.GoTo("AnnexRequestPageView", new Dictionary<string, object> { { "RequestDetails", vm.RequestDetailsModel } });
    }
}
