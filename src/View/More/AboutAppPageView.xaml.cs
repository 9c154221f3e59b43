/*
 * App-information page bound to its injected view model, with no load step.
 */
using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

public partial class AboutAppPageView : ContentPage
{
    public AboutAppPageView(AboutAppViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
