namespace CynoTo.View.CustonViews;

/// <summary>
/// The city's title, shown in the navigation bar of the pages.
/// </summary>
public partial class PageTitle : ContentView
{
	public PageTitle()
	{
		InitializeComponent();
	}
}
