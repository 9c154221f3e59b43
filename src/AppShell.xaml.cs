using CynoTo.Helpers;
using CynoTo.ViewModel;

namespace CynoTo;

public partial class AppShell : Shell
{
    public AppShell(AppShellViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
        // Runs each time a shell is built, after the XAML and binding are set.
        RoutingHelper.SetRoutes();
    }
}
