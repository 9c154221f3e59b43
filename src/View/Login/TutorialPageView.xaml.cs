using CynoTo.ViewModels.Login;

namespace CynoTo.View.Login;

/// <summary>
/// First page of a fresh device: three slides, then skip or explore open the introduction.
/// </summary>
public partial class TutorialPageView : ContentPage
{
	public TutorialPageView(TutorialViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;
	}
}
