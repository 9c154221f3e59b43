/*
 * View model for the home screen. It loads the stored user and the tile icons at construction, and
 * builds a time-of-day greeting with the user's preferred name. Each command shows a loading
 * dialog and then navigates through the shell, opens a prebuilt request form, or opens an external
 * chat link. VersionCheck fetches the remote app configuration into Preferences and compares the
 * platform's published version with the installed one. While the installed build is older, it
 * keeps sending the user to the store.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Models.Configuration;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.Strings.Home;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Application = Microsoft.Maui.Controls.Application;
using Launcher = Microsoft.Maui.ApplicationModel.Launcher;

namespace CynoTo.ViewModels
{
    public partial class HomeRequestViewModel : BaseViewModel
    {
        [ObservableProperty]
        UserModel user = null;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource addRequestIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource favoritesIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource profileIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource moreIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource myRequestIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource whatsIcon;
        [ObservableProperty]
        Microsoft.Maui.Controls.ImageSource tempRequestIcon;

        [ObservableProperty]
        string welcome;

        public HomeRequestViewModel(IConnectivity connectivity, Microsoft.Extensions.Configuration.IConfiguration configuration) : base(connectivity, configuration)
        {
            // The user is restored from the JSON that Preferences holds under the user key; an
            // empty string is the fallback when nothing was saved.
            User = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));
            AddRequestIcon = ImageHelper.GetImageSourceFromFile("addrequesticon.png");
            FavoritesIcon = ImageHelper.GetImageSourceFromFile("favorites_icon.png");
            MyRequestIcon = ImageHelper.GetImageSourceFromFile("myrequesticon.png");
            TempRequestIcon = ImageHelper.GetImageSourceFromFile("mulher.png");
            WhatsIcon = ImageHelper.GetImageSourceFromFile("whatsicon.png");
            ProfileIcon = ImageHelper.GetImageSourceFromFile("perfil.png");
            MoreIcon = ImageHelper.GetImageSourceFromFile("more.png");
        }

        [RelayCommand]
        public async Task NewRequestButton()
        {
            // The IsBusy guard drops repeated taps while a navigation is still pending, so only
            // one TopRequestView push starts at a time.
            if (IsBusy) return;
            IsBusy = true;
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            await ShellNavigationHelper.GoTo("TopRequestView");
            IsBusy = false;
        }

        [RelayCommand]
        public async Task MyRequestsButton()
        {
            // The loading dialog opens before the awaited navigation and is not dismissed in this
            // method.
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            await ShellNavigationHelper.GoTo("MyRequestView");
        }

        [RelayCommand]
        public async Task MoreRequestsButton()
        {
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            await ShellNavigationHelper.GoTo("MoreHomePageView");
        }

        [RelayCommand]
        public async Task ProfileButton()
        {
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            await ShellNavigationHelper.GoTo("ProfileView");
        }

        [RelayCommand]
        public async Task AllServiceButton()
        {
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            await ShellNavigationHelper.GoTo("MultiRequestView");
        }

        [RelayCommand]
        public async Task TempRequest()
        {
            // The request is prefilled with a fixed type id, display name, dynamic-form flag and
            // coordinates, so the form page opens already bound to that request type.
            RequestModel requestModel = new RequestModel();
            requestModel.RequestTypeName = "Denúncia de violência contra mulher";
            requestModel.RequestTypeId = 4161;
            requestModel.HasDynamicForm = true;
            requestModel.Address = new AddressModel() { Latitude = -23, Longitude = -43 };
            // The user is re-read from Preferences on each call, so the IdUser sent reflects
            // whatever was saved last, not the value read at construction.
            user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));
            requestModel.IdUser = user.IdUser;
            // The attachment list starts empty rather than null.
            requestModel.LocalAttachmentList = new List<string>();
            // The using block disposes the loading dialog once the navigation await finishes.
            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                // The destination page receives the model through the navigation parameter
                // dictionary under the key "RequestModel".
                await ShellNavigationHelper.GoTo("RequestDynamicFormView", new Dictionary<string, object>() { { "RequestModel", requestModel } });
            }
        }

        [RelayCommand]
        public async Task Chat()
        {
            // The loading dialog stays up only while Launcher hands the chat URL to the system.
            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                await Launcher.Default.OpenAsync("https://api.whatsapp.com/send?phone=5500000000000&text=Oi!%20Eu%20gostaria%20de%20conversar%20com%20o%20Chat%20Atendimento%20:)");
            }
        }

        public async Task VersionCheck()
        {
            // The dialog is hidden right after the fetch, so the outdated-app alert appears
            // without it. On any exception, the catch only hides it and the check ends silently.
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            try
            {
                await getVersion();
                UserDialogs.Instance.HideHud();
                // The configuration is read back from Preferences because getVersion stores it
                // there instead of returning it.
                string storedConfiguration = Preferences.Get(PreferenceStrings.Configuration, "");
                if (!string.IsNullOrEmpty(storedConfiguration))
                {
                    AppConfigurationModel response = JsonConvert.DeserializeObject<AppConfigurationModel>(storedConfiguration);
                    string stringVersion = "";
                    // Android devices compare against AndroidVersion; every other platform uses
                    // IosVersion.
                    if (Microsoft.Maui.Devices.DeviceInfo.Platform.Equals(Microsoft.Maui.Devices.DevicePlatform.Android))
                    {
                        stringVersion = response.AndroidVersion;
                    }
                    else
                    {
                        stringVersion = response.IosVersion;
                    }
                    int check = checkVersion(stringVersion);
                    if (check == 1)
                    {
                        // Each pass shows the alert, opens the platform's store page, fetches the
                        // configuration again and re-checks. The loop ends only when checkVersion
                        // returns 0.
                        while (check == 1)
                        {
                            await AlertHelper.DisplayAlertT("Aplicativo desatualizado", "Alguns recursos podem não estar disponíveis. Acesse a loja e atualize seu aplicativo.", "Ir para a loja");
                            if (Microsoft.Maui.Devices.DeviceInfo.Platform.Equals(Microsoft.Maui.Devices.DevicePlatform.Android))
                            {
                                await Launcher.Default.OpenAsync("https://play.google.com/store/apps/details?id=com.example.citizenapp");
                            }
                            else
                            {
                                await Launcher.Default.OpenAsync("https://apps.apple.com/br/app/citizenapp/id0000000000");
                            }
                            await getVersion();
                            // The fresh configuration comes back through Preferences, where
                            // getVersion just wrote it.
                            response = JsonConvert.DeserializeObject<AppConfigurationModel>(Preferences.Get(PreferenceStrings.Configuration, ""));
                            check = checkVersion(Microsoft.Maui.Devices.DeviceInfo.Platform.Equals(Microsoft.Maui.Devices.DevicePlatform.Android) ? response.AndroidVersion : response.IosVersion);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideHud();
            }
        }

        private async Task getVersion()
        {
            // A new ConfigurationService is built on each call from the inherited configuration.
            // The response is serialized into Preferences and overwrites the previous copy.
            ConfigurationService configurationService = new ConfigurationService(ConfigurationModel.GetConfiguration(configuration));
            var versionResponse = await configurationService.GetAppConfiguration();
            Preferences.Set(PreferenceStrings.Configuration, JsonConvert.SerializeObject(versionResponse));
        }

        /// <summary>
        /// Returns 1 only when the installed version is strictly lower than the server version.
        /// Equal, newer or unparsable values all return 0.
        /// </summary>
        private int checkVersion(string version)
        {
            try
            {
                Version appVersion = new Version(VersionTracking.CurrentVersion);
                Version serverVersion = new Version(version);
                // System.Version treats missing parts as lower than zero. So installed "1.2.0"
                // against server "1.3" gives a negative result and returns 1, while "1.3.0"
                // against "1.3" counts as newer and returns 0.
                if (appVersion.CompareTo(serverVersion) >= 0)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Parsing errors, such as an empty or malformed version string, return 0, so a bad
                // server value never triggers the store loop.
                return 0;
            }
        }

        public void setHourCurrentWithNameUser()
        {
            user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));
            // SocialName wins when it is non-empty; otherwise Name is used. With no stored user,
            // both are null and the text is just the greeting followed by "!".
            Welcome = verifyHour() + (string.IsNullOrEmpty(user?.SocialName) ? user?.Name : user?.SocialName) + "!";
        }

        private int getHourCurrent()
        {
            // This is the device's local clock hour, 0 through 23.
            return DateTime.Now.Hour;
        }

        /// <summary>
        /// Hours 0–12 map to Morning (noon included), 13–17 to Afternoon, and 18–23 to Night.
        /// </summary>
        private string verifyHour()
        {
            int hour = getHourCurrent();
            // The strict "> 12" keeps noon out of this branch, so it falls through to Morning.
            if (hour > 12 && hour <= 17)
            {
                return HomeRequestPageStrings.Afternoon;
            }
            else if (hour >= 18)
            {
                return HomeRequestPageStrings.Night;
            }
            else
            {
                return HomeRequestPageStrings.Morning;
            }
        }
    }
}
