/*
 * Backs the Descomplica page with a single observable string that GetDescomplica fills through
 * MoreService, using the endpoints from the base class's appConfiguration; the constructor does
 * not load it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using CynoTo.Services.More;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.More;

public partial class DescomplicaViewModel : BaseViewModel
{
    [ObservableProperty]
    private string descomplica;

    public DescomplicaViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    #region METHODS

    /// <summary>
    /// Loads the Descomplica text into Descomplica; a failure is shown as an alert.
    /// </summary>
    public async Task GetDescomplica()
    {
        var moreService = new MoreService(appConfiguration);
        IsBusy = true;
        try
        {
            // Assigning the generated property rather than the field raises the change
            // notification that the page's binding needs.
            Descomplica = await moreService.GetDescomplica();
        }
        catch (Exception ex)
        {
            // The alert shows the exception's own message, not the generic service error used
            // elsewhere.
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
        }
        finally
        {
            // Cleared in finally, so a failed load does not leave the page marked busy.
            IsBusy = false;
        }
    }
    #endregion
}
