using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.More;

/// <summary>
/// The "Mais" menu: each button opens one of the registered pages, named by its route.
/// </summary>
public partial class MoreHomeViewModel : BaseViewModel
{
    public MoreHomeViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    #region COMMANDS

    [RelayCommand]
    public async Task Open(string route)
    {
        await ShellNavigationHelper.GoTo(route);
    }

    #endregion
}
