using CynoTo.ViewModel.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Login with CPF, CNPJ or e-mail and password.
/// </summary>
public partial class LoginPortalView : ContentPage
{
	public LoginPortalView(LoginPortalViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
