/*
 * Builds the signup page's XAML layout, then binds it to the view model passed to the constructor.
 */
using CynoTo.Behaviors;
using CynoTo.View.CustonViews;
using CynoTo.ViewModels.Login;

namespace CynoTo.Views.Login;

public partial class SecondSignupPageView : ContentPage
{
	public SecondSignupViewModel viewModel;

	public SecondSignupPageView(SecondSignupViewModel vm)
	{
		InitializeComponent();
		// The same instance becomes the binding source and the public field, so both share state.
		BindingContext = viewModel = vm;
	}
}
