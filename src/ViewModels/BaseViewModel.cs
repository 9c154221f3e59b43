using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels;

/// <summary>
/// Base of every view model: connectivity, configuration with its endpoints, the navigation
/// helper, and the busy and loaded flags the pages bind.
/// </summary>
public partial class BaseViewModel : ObservableObject
{
    protected IConnectivity connectivity;
    protected IConfiguration configuration;
    protected INavNavigationHelper navNavigation;
    protected ConfigurationModel appConfiguration;

    [ObservableProperty]
    bool isBusy;

    [ObservableProperty]
    bool isNotBusy = true;

    [ObservableProperty]
    bool isLoaded;

    #region Constructors
    public BaseViewModel(IConnectivity connectivity, IConfiguration configuration)
    {
        this.connectivity = connectivity;
        this.configuration = configuration;
        appConfiguration = ConfigurationModel.GetConfiguration(configuration);
    }

    public BaseViewModel(IConnectivity connectivity, IConfiguration configuration, INavNavigationHelper navNavigation)
        : this(connectivity, configuration)
    {
        this.navNavigation = navNavigation;
    }
    #endregion

    /// <summary>
    /// The page's back button: one step back in the shell.
    /// </summary>
    [RelayCommand]
    public async Task BackButton()
    {
        await ShellNavigationHelper.GoBack();
    }
}
