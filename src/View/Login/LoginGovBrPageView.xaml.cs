using CynoTo.ViewModel.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Login with the government account.
/// </summary>
public partial class LoginGovBrPageView : ContentPage
{
	public LoginGovBrPageView(LoginGovBrViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
