/*
 * The page calls LoadData each time it is navigated to. LoadData fetches the reasons into Reasons
 * with the user's headers and pops back on failure. Confirm then posts the request's idRequest and
 * the chosen reason's Id, both as strings, and steps back. Each service instance needs
 * AddUserHeaders before its call, and IsBusy guards against a repeated Confirm.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;

namespace CynoTo.ViewModels.Request;

/// <summary>
/// Cancels a request with one of the server's reasons and an optional detail; the details page
/// passes the request under "RequestDetails" and shows it again afterwards.
/// </summary>
[QueryProperty(nameof(RequestDetails), "RequestDetails")]
public partial class CancelRequestViewModel : BaseViewModel
{
    #region Bindable Properties
    /// <summary>
    /// Set by Shell from the "RequestDetails" query parameter; Confirm reads its idRequest.
    /// </summary>
    [ObservableProperty]
    RequestDetailsModel requestDetails;

    [ObservableProperty]
    List<RequestCancelReasonModel> reasons;

    /// <summary>
    /// Null until the user picks a reason; Confirm will not send while it is null.
    /// </summary>
    [ObservableProperty]
    RequestCancelReasonModel selectedReason;

    /// <summary>
    /// Optional; it is sent as it stands, null included.
    /// </summary>
    [ObservableProperty]
    string reasonDetail;
    #endregion

    public CancelRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    public async Task LoadData()
    {
        IsBusy = true;
        try
        {
            var service = new RequestCancelService(appConfiguration);
            service.AddUserHeaders();
            // Replacing the whole list raises a single change notification for the control bound
            // to Reasons.
            Reasons = await service.GetReasons();
        }
        catch (Exception)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
            // Leaves the page when the reasons cannot be loaded, since none could be picked.
            await ShellNavigationHelper.GoBack();
        }
        finally
        {
            IsBusy = false;
            // Also hides the loading dialog the details page showed before navigating here.
            UserDialogs.Instance.HideHud();
        }
    }

    #region Commands
    [RelayCommand]
    public async Task Confirm()
    {
        if (SelectedReason == null)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, "Escolha o motivo do cancelamento.", AlertStrings.DisplayOkButton);
            return;
        }
        // Placed after the reason check so a missing reason is still reported; this stops a second
        // tap from posting a second cancellation.
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                var service = new RequestCancelService(appConfiguration);
                service.AddUserHeaders();
                // The reason goes as its Id turned to text, not as its description.
                await service.CancelRequest(new CancelRequestModel()
                {
                    IdRequest = RequestDetails.idRequest.ToString(),
                    Reason = SelectedReason.Id.ToString(),
                    ReasonDetail = ReasonDetail
                });
            }
            // One step back returns to the details page, which reloads when navigated to and so
            // shows the new status.
            await ShellNavigationHelper.GoBack();
        }
        catch (Exception)
        {
            // On failure the page stays open with the chosen reason and detail, so the user can
            // try again.
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
        }
        finally
        {
            IsBusy = false;
        }
    }
    #endregion
}
