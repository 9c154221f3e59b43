/*
 * Signs a user in from a login screen and opens the privacy, terms and password-recovery pages.
 * Login checks the input, registers for Firebase push notifications, builds a Base64 credential
 * from the identifier and password, and sends it to LoginService with the push token. The returned
 * user is saved as JSON in Preferences before the main shell is opened. IsBusy and the loading HUD
 * are shared state that each exit path of Login resets.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.View.Login;
using CynoTo.View.More;
using CynoTo.ViewModels;
using CynoTo.ViewModels.Login;
using CynoTo.ViewModels.More;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.FirebasePushNotifications;
using System.Net;
using System.Text.RegularExpressions;
using Controls.UserDialogs.Maui;
namespace CynoTo.ViewModel.Login;

public partial class LoginPortalViewModel : BaseViewModel
{
    /// <summary>
    /// Login reads this service's Token after registration and sends it with the credential.
    /// </summary>
    public IFirebasePushNotification firebasePushNotification;

    [ObservableProperty]
    string cpf = string.Empty;

    [ObservableProperty]
    string password = string.Empty;

    [ObservableProperty]
    bool showPass = true;

    [ObservableProperty]
    ImageSource iconEye;

    public LoginPortalViewModel(IConnectivity connectivity, IConfiguration configuration, IFirebasePushNotification firebasePushNotification, INavNavigationHelper navNavigation) : base(connectivity, configuration, navNavigation)
    {
        // Starts with the open-eye icon because ShowPass starts as true.
        iconEye = ResourceHelper.GetImageSourceFromFile("eye.png");

        this.firebasePushNotification = firebasePushNotification;
    }

    [RelayCommand]
    void ShowOrHidePassword()
    {
        ShowPass = !ShowPass;
        // Swaps the icon each time the flag flips, so the image always matches ShowPass.
        IconEye = ShowPass ? ResourceHelper.GetImageSourceFromFile("eye.png") : ResourceHelper.GetImageSourceFromFile("eyehide.png");
    }

    [RelayCommand]
    public async Task Login()
    {
        // Blocks a second login while one is running; every return after this point sets IsBusy
        // back to false.
        if (!IsBusy)
            IsBusy = true;
        else
            return;

        // Stops before any network call when either field is empty.
        if (string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Cpf))
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.FillAllFilds, AlertStrings.DisplayOkButton);
            IsBusy = false;
            return;
        }

        try
        {
            // Registration is awaited first so Token can be read; the token may still be null.
            await firebasePushNotification.RegisterForPushNotificationsAsync();
            string? tokenId = firebasePushNotification.Token;

            LoginService loginService = new(appConfiguration);

            UserDialogs.Instance.Loading(GeneralStrings.Loading);

            Models.User.UserModel? userModel;

            // The CPF pattern needs the dotted form such as 123.456.789-09 and has a lookahead
            // over repeated digits; the CNPJ pattern takes 2-3-3-4-2 digit groups with optional
            // separators.
            string regexCpf = @"(?!(\d)\1{2}.\1{3}.\1{3}-\1{2})\d{3}\.\d{3}\.\d{3}\-\d{2}";
            string regexCnpj = @"(\d{2}[-.\s]?\d{3}[-.\s]?\d{3}[-.\s\/]?\d{4}[-.\s]?\d{2})";

            var matchCpf = Regex.IsMatch(cpf, regexCpf);
            var matchCnpj = Regex.IsMatch(cpf, regexCnpj);

            // IsMatch is not anchored, so a match anywhere counts. For example, 12345678000195
            // fits the CNPJ groups and goes through GetCpf, while 12345678909 matches neither and
            // is encoded as typed.
            if (matchCpf | matchCnpj)
            {
                userModel = await loginService.Login($"{StringHelper.ToBase64(StringHelper.GetCpf(cpf) + ":" + password)}", tokenId);
            }
            else
            {
                userModel = await loginService.Login($"{StringHelper.ToBase64(cpf + ":" + password)}", tokenId);
            }


            // Saves the user so later screens can read it from Preferences.
            Preferences.Set(PreferenceStrings.User, JsonConvert.SerializeObject(userModel));

            ShellNavigationHelper.GoToShellMainPage(configuration, connectivity);

            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
        catch (ExceptionHelper ex)
        {
            // A 401 is shown as a failed login; any other HTTP code gets the general failure
            // message.
            if (ex.ErrorCode == HttpStatusCode.Unauthorized)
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
        catch (Exception)
        {
            // Any other error, such as a push registration failure, gets the general service
            // message.
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
            IsBusy = false;
            UserDialogs.Instance.HideHud();
        }
    }

    [RelayCommand]
    public async Task Policy()
    {
        // Each of these commands pushes a new page with a newly built view model onto the
        // navigation stack.
        await NavNavigationHelper.GoForward(new PolicyOfPrivacyPageView(new PolicyOfPrivacyViewModel(connectivity, configuration, true)));
    }

    [RelayCommand]
    public async Task TermsOfService()
    {
        await NavNavigationHelper.GoForward(new TermsOfUsePageView(new TermsOfUseViewModel(connectivity, configuration, true)));
    }

    [RelayCommand]
    public async Task PasswordRecovery()
    {
        await NavNavigationHelper.GoForward(new RecoverPasswordPageView(new RecoverPasswordViewModel(connectivity, configuration)));
    }
}
