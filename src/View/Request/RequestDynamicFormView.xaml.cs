using CynoTo.ViewModels.Request;

namespace CynoTo.View.Request;

/// <summary>
/// The request type's own web form; what its script posts back goes to the view model.
/// </summary>
public partial class RequestDynamicFormView : ContentPage
{
    RequestDynamicFormViewModel vm;
    public RequestDynamicFormView(RequestDynamicFormViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
        vm.WebView = webView;
        webView.RawMessageReceived += async (sender, e) => await vm.HandleCallback(e.Message);
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        await vm.GetRequestDynamicForm();
    }
}
