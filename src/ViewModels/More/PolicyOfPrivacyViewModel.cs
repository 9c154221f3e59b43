using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using CynoTo.Services.More;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;

namespace CynoTo.ViewModels.More;

public partial class PolicyOfPrivacyViewModel : BaseViewModel
{
    [ObservableProperty]
    private string policy;

    #region COMMANDS

    public Command GoBackCommand { get; set; }

    #endregion
    public PolicyOfPrivacyViewModel(IConnectivity connectivity, IConfiguration configuration, bool isNav = false) : base(connectivity, configuration)
    {
        // isNav is true when the page was pushed on the login NavigationPage, false in the shell.
        GoBackCommand = new Command(async () => {
            if (isNav)
            {
                await NavNavigationHelper.GoBack();
            }
            else
            {
                await ShellNavigationHelper.GoBack();
            }
        });
    }

    #region METHODS

    /// <summary>
    /// Loads the privacy policy text into Policy; a failure is shown as an alert.
    /// </summary>
    public async Task GetPolicy()
    {
        var moreService = new MoreService(appConfiguration);
        IsBusy = true;
        try
        {
            Policy = await moreService.GetPolicy();
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
        }
        finally
        {
            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
    }
    #endregion
}
