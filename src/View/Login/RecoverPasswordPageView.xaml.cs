using CynoTo.ViewModels.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Asks for the e-mail that receives the password recovery.
/// </summary>
public partial class RecoverPasswordPageView : ContentPage
{
	public RecoverPasswordPageView(RecoverPasswordViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
