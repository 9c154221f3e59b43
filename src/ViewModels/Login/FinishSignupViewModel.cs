/*
 * Completes sign-up by logging the user in with the CPF and password held in the public user
 * field, which must be set before LoginCommand runs. Login registers for push notifications to get
 * a device token and sends an encoded credential plus that token to LoginService. It then stores
 * the returned user as JSON in Preferences and switches to the shell main page. Failures become
 * alerts: Unauthorized gets a login-failure message, other ExceptionHelper codes a general login
 * failure, and anything else a service error.
 */
using CynoTo.Helpers;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using Plugin.FirebasePushNotifications;
using System;
using System.Net;
using System.Threading.Tasks;
using GeneralStrings = CynoTo.Strings.GeneralStrings;

namespace CynoTo.ViewModels.Login;

public class FinishSignupViewModel : BaseViewModel
{
    #region PROPERTIES
    /// <summary>
    /// Read by Login for CPF and Password, then replaced by the model the login service returns.
    /// </summary>
    public UserModel user;
    public IFirebasePushNotification firebasePushNotification;
    ImageSource imageSucess;
    public ImageSource ImageSucess
    {
        get => imageSucess;
        set { SetProperty(ref imageSucess, value); }
    }
    #endregion

    #region COMMANDS
    public Command LoginCommand { get; set; }
    #endregion

    public FinishSignupViewModel(IConnectivity connectivity, IConfiguration configuration, IFirebasePushNotification firebasePushNotification) 
        : base(connectivity, configuration)
    {
        LoginCommand = new Command(async () =>
        {
            await Login();
        }
        );
        ImageSucess = ResourceHelper.GetImageSource("verde");
        this.firebasePushNotification = firebasePushNotification;
    }

    #region METHODS
    public async Task Login()
    {
        // Re-entry guard: a second tap while a login is in flight returns at once, and every
        // handled path below sets IsBusy back to false.
        if (IsBusy == false)
            IsBusy = true;
        else
            return;

        if (string.IsNullOrEmpty(user.Password) || string.IsNullOrEmpty(user.CPF))
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.FillAllFilds, AlertStrings.DisplayOkButton);
            IsBusy = false;
            return;
        }

        try
        {
            // Registration is awaited first so that Token is filled in. It runs before the loading
            // HUD appears, and the catch blocks still call HideHud.
            await firebasePushNotification.RegisterForPushNotificationsAsync();
            var deviceToken = firebasePushNotification.Token;

            var loginService = new LoginService(appConfiguration);
            UserDialogs.Instance.Loading(GeneralStrings.Loading);
            // The credential is the GetCpf result of user.CPF, a colon, then the password; for a
            // CPF value C and password P the text "C:P" goes through StringHelper.ToBase64.
            user = await loginService.Login(StringHelper.ToBase64(StringHelper.GetCpf(user.CPF) + ":" + user.Password), deviceToken);

            Preferences.Set(PreferenceStrings.User, JsonConvert.SerializeObject(user));

            ShellNavigationHelper.GoToShellMainPage(configuration, connectivity);
            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
        catch (ExceptionHelper httpEx)
        {
            if (httpEx.ErrorCode == HttpStatusCode.Unauthorized)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.LoginFail, AlertStrings.DisplayOkButton);
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
            else
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.LoginGeneralFail, AlertStrings.DisplayOkButton);
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
    }

    #endregion
}
