using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using CynoTo.Strings.Request;
using Microsoft.Extensions.Configuration;

namespace CynoTo.ViewModels.Request;

/// <summary>
/// Adds a description and an optional photo to an existing request; the details page passes the
/// request under "RequestDetails".
/// </summary>
[QueryProperty(nameof(RequestDetails), "RequestDetails")]
public partial class ComplementRequestViewModel : BaseViewModel
{
    #region Bindable Properties
    [ObservableProperty]
    RequestDetailsModel requestDetails;

    [ObservableProperty]
    string description;

    /// <summary>
    /// Local path of the chosen photo; empty when there is no attachment.
    /// </summary>
    [ObservableProperty]
    string filePath;
    #endregion

    public ComplementRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        // Hides the loading dialog the details page showed before navigating here.
        UserDialogs.Instance.HideHud();
    }

    #region Commands
    [RelayCommand]
    public async Task PickPhoto()
    {
        try
        {
            FilePath = await CameraHelper.PickPhoto();
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
        }
    }

    /// <summary>
    /// Uploads the photo first, so the complement carries the server's reference to it.
    /// </summary>
    [RelayCommand]
    public async Task Save()
    {
        if (string.IsNullOrWhiteSpace(Description))
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, RequestBaseFormStrings.DescriptionMessage, AlertStrings.DisplayOkButton);
            return;
        }
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                var service = new RequestSaveService(appConfiguration);
                service.AddUserHeaders();
                var attachments = new List<string>();
                if (!string.IsNullOrEmpty(FilePath))
                    attachments.Add(await service.SaveFile(FilePath));
                await service.SaveComplement(new ComplementRequestModel()
                {
                    description = Description,
                    attachmentList = attachments,
                    requestId = RequestDetails.idRequest
                });
            }
            await ShellNavigationHelper.GoTo("../SuccessComplementRequest");
        }
        catch (Exception)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
        }
        finally
        {
            IsBusy = false;
        }
    }
    #endregion
}
