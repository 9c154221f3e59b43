using CynoTo.ViewModels.Login;

namespace CynoTo.View.Login;

/// <summary>
/// Start page while no user is stored: login and sign-up.
/// </summary>
public partial class IntroductionPageView : ContentPage
{
	public IntroductionPageView(IntroductionViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
