using CynoTo.ViewModels.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Last sign-up step: the new user signs in from here.
/// </summary>
public partial class FinishSignupPageView : ContentPage
{
	public FinishSignupPageView(FinishSignupViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
