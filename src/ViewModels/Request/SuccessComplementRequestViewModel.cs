using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using Microsoft.Extensions.Configuration;

namespace CynoTo.ViewModels.Request;

/// <summary>
/// Shown in place of the complement form once it is saved; the request's details lie one step
/// back and the list two.
/// </summary>
public partial class SuccessComplementRequestViewModel : BaseViewModel
{
    public SuccessComplementRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    #region Commands
    [RelayCommand]
    public async Task GoToDetails()
    {
        await ShellNavigationHelper.GoBack();
    }

    [RelayCommand]
    public async Task GoToList()
    {
        await ShellNavigationHelper.GoTo("../..");
    }
    #endregion
}
