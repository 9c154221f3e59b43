/*
 * Binds its view model and fetches the policy each time the page appears.
 */
using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

/// <summary>
/// The privacy policy from the server.
/// </summary>
public partial class PolicyOfPrivacyPageView : ContentPage
{
	PolicyOfPrivacyViewModel vm;

	public PolicyOfPrivacyPageView(PolicyOfPrivacyViewModel vm)
	{
		InitializeComponent();
		// Stores the view model for OnAppearing and binds it in one statement.
		BindingContext = this.vm = vm;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await vm.GetPolicy();
	}
}
