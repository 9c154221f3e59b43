/*
 * Supplies the terms-of-use text: GetTerms fetches it from MoreService into the generated Terms
 * property. GoBackCommand returns through NavNavigationHelper when isNav is true, or through
 * ShellNavigationHelper otherwise.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using CynoTo.Services.More;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace CynoTo.ViewModels.More;

public partial class TermsOfUseViewModel : BaseViewModel
{
    [ObservableProperty]
    private string terms;

    #region COMMANDS

    public Command GoBackCommand { get; set; }

    #endregion
    public TermsOfUseViewModel(IConnectivity connectivity, IConfiguration configuration, bool isNav = false) : base(connectivity, configuration)
    {
        GoBackCommand = new Command(async () => {
            // isNav is captured by the lambda at construction, so the back route is fixed for each
            // instance.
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

    public async Task GetTerms()
    {
        var moreService = new MoreService(appConfiguration);
        IsBusy = true;
        try
        {
            Terms = await moreService.GetTerms();
        }
        catch (Exception ex)
        {
            // The raw exception message is shown to the user.
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
        }
        finally
        {
            // Runs on success and failure alike, clearing the busy flag and hiding any HUD.
            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
    }
    #endregion

}
