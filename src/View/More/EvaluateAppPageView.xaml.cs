/*
 * App-evaluation page bound to its injected view model; it has no other code.
 */
using CynoTo.ViewModels.More;

namespace CynoTo.View.More;

public partial class EvaluateAppPageView : ContentPage
{
    public EvaluateAppPageView(EvaluateAppViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
