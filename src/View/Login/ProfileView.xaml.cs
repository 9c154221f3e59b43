/*
 * Page that takes its view model through the constructor and binds its controls to it.
 */
using CynoTo.ViewModel.Login;

namespace CynoTo.View.Login;

public partial class ProfileView : ContentPage
{
	ProfileViewModel vm;
	public ProfileView(ProfileViewModel vm)
	{
		InitializeComponent();
        this.vm = vm;
        BindingContext = vm;
    }
}
