using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

public partial class MoreHomePageView : ContentPage
{
    public MoreHomePageView(MoreHomeViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The home's "more" button leaves its loading HUD up; the page it opens clears it.
        UserDialogs.Instance.HideHud();
    }
}
