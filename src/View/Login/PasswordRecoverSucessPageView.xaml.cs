using CynoTo.ViewModels.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Tells that the recovery e-mail was sent; its button returns to the start of the stack.
/// </summary>
public partial class PasswordRecoverSucessPageView : ContentPage
{
	public PasswordRecoverSucessPageView(PasswordRecoverSucessViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
