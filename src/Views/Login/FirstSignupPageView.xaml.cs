/*
 * Code-behind for a signup page that builds its XAML and binds it to the view model passed in.
 */
using CynoTo.Strings.Login;
using CynoTo.ViewModels.Login;

namespace CynoTo.Views.Login;

public partial class FirstSignupPageView : ContentPage
{
    public FirstSignupViewModel viewModel;

    public FirstSignupPageView(FirstSignupViewModel vm)
    {
        InitializeComponent();
        // Field and BindingContext hold the same instance, so code and bindings share state.
        BindingContext = viewModel = vm;
    }
}
