using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.More;

/// <summary>
/// The installed app's version and build, as the device reports them.
/// </summary>
public partial class AboutAppViewModel : BaseViewModel
{
    [ObservableProperty]
    private string version;

    [ObservableProperty]
    private string build;

    public AboutAppViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        Version = AppInfo.Current.VersionString;
        Build = AppInfo.Current.BuildString;
    }
}
