/*
 * Sends a finished request to the server once Shell navigation hands it in under the
 * "RequestModel" query key. LoadData stamps device and app metadata onto the request and shows a
 * loading dialog. It then uploads any local attachments, saves the request and records the
 * returned protocol text. Attachments go first because SaveRequest sends the same object, whose
 * AttachmentList SaveFile fills. If any step throws, the user can retry, which reruns the whole
 * sequence, or cancel and return to the Shell root.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Requests;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;
using CynoTo.ViewModels;
using Controls.UserDialogs.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Microsoft.Extensions.Configuration;
using CynoTo.Models.Configuration;
using CynoTo.Strings;

namespace CynoTo.ViewModel.Request
{
    [QueryProperty(
        name: "RequestModel",
        queryId: "RequestModel"
       )]
    public partial class SaveRequestViewModel : BaseViewModel
    {
        #region Bindable Properties
        [ObservableProperty]
        RequestModel? requestModel;

        [ObservableProperty]
        string? protocolText;

        [ObservableProperty]
        bool saveComplete;
        #endregion

        public SaveRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
        {
            // Stays false until LoadData gets through both uploads and the save, so the view can
            // tell a completed save from one still running or failed.
            SaveComplete = false;
        }

        #region Methods
        public async Task LoadData()
        {
            IsBusy = true;
            try
            {
                // Runs inside the try, so a version string that Version cannot parse is handled
                // like any other save failure.
                await setMetadataValues(RequestModel);
                using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
                {
                    if (RequestModel.LocalAttachmentList != null && RequestModel.LocalAttachmentList.Count() > 0)
                    {
                        // Skipped when there are no local attachments, leaving AttachmentList as
                        // it already was.
                        await SaveFile();
                    }
                    await SaveRequest();
                    SaveComplete = true;
                }
            }
            catch (Exception ex)
            {
                if (await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.RequestSaveError, AlertStrings.DisplayOkButton, AlertStrings.CancelAction))
                {
                    // Retrying calls LoadData again from inside this catch, so metadata is rebuilt
                    // and every attachment is uploaded again; this outer finally still runs after
                    // the retry returns.
                    await LoadData();
                }
                else
                {
                    await ShellNavigationHelper.GoBackToRoot();
                }

            }
            finally
            {
                IsBusy = false;
                // Hides the loading HUD on every exit path, including after a retry or a cancel.
                UserDialogs.Instance.HideHud();
            }
            
        }

        private async Task setMetadataValues(RequestModel request)
        {
            // Parsing through Version normalises the reported version; for example, "2.1" becomes
            // Version(2, 1) and is written back as "2.1".
            Version lastVersion = new Version(VersionTracking.CurrentVersion);
            request.Metadados = new MetadataModel();
            request.Metadados.platform = DeviceInfo.Platform.ToString();
            request.Metadados.version = lastVersion.ToString();
            request.Metadados.build = AppInfo.Current.BuildString;
        }

        public async Task SaveFile()
        {
            var service = new RequestSaveService(appConfiguration);
            service.AddUserHeaders();
            // A fresh list on each call means a retry replaces the earlier upload results instead
            // of appending to them; entries follow LocalAttachmentList order, one per file.
            requestModel.AttachmentList = new List<string>();
            foreach (var item in requestModel.LocalAttachmentList)
            {
                var response = await service.SaveFile(item);
                requestModel.AttachmentList.Add(response);
            }

        }

        public async Task SaveRequest()
        {
            var service = new RequestSaveService(appConfiguration);
            service.AddUserHeaders();
            var response = await service.SaveRequest(requestModel);
            // The server's response is kept as display text for the protocol number shown after
            // saving.
            ProtocolText = response.ToString() ?? "";
        }
        #endregion

        #region Commands

        [RelayCommand]
        public async Task GoBack()
        {
            await ShellNavigationHelper.GoBackToRoot();
        }

        #endregion
    }
}
