using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

/// <summary>
/// The terms of use from the server.
/// </summary>
public partial class TermsOfUsePageView : ContentPage
{
	TermsOfUseViewModel vm;

	public TermsOfUsePageView(TermsOfUseViewModel vm)
	{
		InitializeComponent();
		BindingContext = this.vm = vm;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await vm.GetTerms();
	}
}
