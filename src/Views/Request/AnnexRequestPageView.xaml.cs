/*
 * Binds the injected AnnexRequestViewModel as the page's context; the page starts no load of its
 * own.
 */
using CynoTo.ViewModels.Request;

namespace CynoTo.Views.Request;

public partial class AnnexRequestPageView : ContentPage
{
    public AnnexRequestPageView(AnnexRequestViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
