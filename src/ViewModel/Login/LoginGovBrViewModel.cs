/*
 * Drives the government-account login screen. The login command shows a loading dialog while a
 * LoginService call runs, saves the returned user as JSON in preferences, and moves to the shell's
 * main page. Any exception in these steps ends in one generic alert. The other commands open an
 * external tips page in the browser or push the portal login, privacy policy and terms pages; the
 * last two are built with a view model whose third argument is true.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using CynoTo.Helpers;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.View.Login;
using CynoTo.ViewModels;
using CynoTo.ViewModels.More;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using static CynoTo.Strings.AlertStrings;
using static CynoTo.Strings.ErrorStrings;
using static CynoTo.Strings.GeneralStrings;
using static CynoTo.Strings.PreferenceStrings;

namespace CynoTo.ViewModel.Login;

public partial class LoginGovBrViewModel : BaseViewModel
{
    string cpf = string.Empty;
    string password = string.Empty;

     [ObservableProperty]
     IConfiguration config;

    /// <summary>
    /// The injected configuration is passed to the base and is also kept in the observable Config
    /// property.
    /// </summary>
    public LoginGovBrViewModel(IConnectivity connectivity, IConfiguration configuration, INavNavigationHelper navNavigation) : base(connectivity, configuration, navNavigation)
    {
      Config = configuration;
    }

    [RelayCommand]
    async Task OpenTips() => await Browser.OpenAsync("https://www.gov.br/governodigital/pt-br/conta-gov-br/conta-gov-br/");

    [RelayCommand]
    async Task LoginGovBr()
    {
        try
        {
            IsBusy = true;

            UserModel response;

            // The loading dialog is disposed when this using block ends, so it covers only the
            // service call and not the saving or navigation that follow.
            using (UserDialogs.Instance.Loading(Loading))
            {
                LoginService loginService = new(appConfiguration);
                response = await loginService.LoginGovBr();
            }

            // When the response reports a conflict, nothing is saved and no navigation happens.
            // Only IsBusy is reset below.
            if (!response.HasConflict)
            {
                // The user is stored under the User preference key as serialized JSON, so any
                // reader must deserialize it back into a UserModel.
                Preferences.Set(Strings.PreferenceStrings.User, JsonConvert.SerializeObject(response));

                UserDialogs.Instance.Loading(Loading);
                ShellNavigationHelper.GoToShellMainPage(configuration, connectivity);

                // After the switch to the main shell page, this goes up one level of the route
                // stack.
                await ShellNavigationHelper.GoTo("..");
                IsBusy = false;
            }

            IsBusy = false;
        }
        catch (Exception)
        {
            // Failures from the service, the serialization or the navigation all get the same
            // message, and the exception detail is not shown.
            await AlertHelper.DisplayAlert(GeneralAttentionTitle, LoginGeneralFail, DisplayOkButton);
            IsBusy = false;
        }
    }

    [RelayCommand]
    public async Task Login()
    {
        await navNavigation.PushAsync<LoginPortalView>();
    }

    [RelayCommand]
    public async Task Policy()
    {
        await NavNavigationHelper.GoForward(new View.More.PolicyOfPrivacyPageView(new PolicyOfPrivacyViewModel(connectivity, configuration,true)));
    }

    [RelayCommand]
    public async Task TermsOfService()
    {
      await NavNavigationHelper.GoForward(new View.More.TermsOfUsePageView(new TermsOfUseViewModel(connectivity, configuration,true)));
    }
}
