/*
 * Backs the introduction screen. The constructor loads its image properties from files and wires
 * LoginCommand and SignUpCommand to push the login portal or the first sign-up page through the
 * injected navigation helper. LoginGovBr performs a separate login through LoginService. When the
 * returned user has no conflict, it stores that user under the same Preferences key the password
 * login uses and switches to the shell main page.
 */
using CynoTo.Helpers;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.View.Login;
using CynoTo.View.More;
using CynoTo.ViewModels.More;
using CynoTo.Views.Login;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CynoTo.ViewModels.Login;

public class IntroductionViewModel : BaseViewModel
{
    #region PROPERTIES
    ImageSource backgroundIntroduction;
    /// <summary>
    /// Each image property raises change notification through SetProperty, so the bound view picks
    /// up values assigned after binding.
    /// </summary>
    public ImageSource BackgroundIntroduction
    {
        get => backgroundIntroduction;
        set { SetProperty(ref backgroundIntroduction, value); }
    }
    ImageSource logoHeader;
    public ImageSource LogoHeader
    {
        get => logoHeader;
        set { SetProperty(ref logoHeader, value); }
    }

    ImageSource topContent;
    public ImageSource TopContent
    {
        get => topContent;
        set { SetProperty(ref topContent, value); }
    }

    ImageSource topContentExtra;
    public ImageSource TopContentExtra
    {
        get => topContentExtra;
        set { SetProperty(ref topContentExtra, value); }
    }

    ImageSource centerContent;
    public ImageSource CenterContent
    {
        get => centerContent;
        set { SetProperty(ref centerContent, value); }
    }
    ImageSource logoFooter;
    public ImageSource LogoFooter
    {
        get => logoFooter;
        set { SetProperty(ref logoFooter, value); }
    }
    ImageSource imgNewIcon;
    public ImageSource ImgNewIcon
    {
        get => imgNewIcon;
        set { SetProperty(ref imgNewIcon, value); }
    }
    ImageSource imgText;
    public ImageSource ImgText
    {
        get => imgText;
        set { SetProperty(ref imgText, value); }
    }
    ImageSource tempImg;

    public ImageSource TempImg
    {
        get => tempImg;
        set { SetProperty(ref tempImg, value); }
    }
    #endregion

    #region COMMANDS
    public Command LoginCommand { get; set; }
    public Command SignUpCommand { get; set; }
    public Command OpenUrlCommand { get; set; }
    #endregion
    public IntroductionViewModel(IConnectivity connectivity, IConfiguration configuration, INavNavigationHelper navNavigation) : base(connectivity, configuration, navNavigation)
    {
        LoginCommand = new Command(async () =>
        {
            // Uses this.navNavigation, the helper handed to the base constructor; the target page
            // is given only as a generic type argument.
            await this.navNavigation.PushAsync<LoginPortalView>();

        }
        );
        SignUpCommand = new Command(async () =>
        {
            await this.navNavigation.PushAsync<FirstSignupPageView>();

        }
        );
        // Images are loaded once here by file name with extension through
        // ResourceHelper.GetImageSourceFromFile. TopContentExtra is not assigned here, so it
        // starts as null.
        BackgroundIntroduction = ResourceHelper.GetImageSourceFromFile("imagem_fundo.png");
        LogoHeader = ResourceHelper.GetImageSourceFromFile("icon.png");
        TopContent = ResourceHelper.GetImageSourceFromFile("imagem_fundo_topo.png");
        CenterContent = ResourceHelper.GetImageSourceFromFile("imagem_fundo_conteudo.png");
        LogoFooter = ResourceHelper.GetImageSourceFromFile("logo_cidade.png");
        ImgNewIcon = ResourceHelper.GetImageSourceFromFile("imagewo.png");
        ImgText = ResourceHelper.GetImageSourceFromFile("texto_grande.png");
        TempImg = ResourceHelper.GetImageSourceFromFile("temperatura.png");
    }

    #region METHODS
    public async Task GetPermissions()
    {
        try
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
            });

        }
        catch (Exception)
        {
        }

    }

    async Task LoginGovBr()
    {
        try
        {
            IsBusy = true;

            var loginService = new LoginService(appConfiguration);

            // Any exception from the service or from the steps after it ends in the general
            // login-failure alert.
            var user = await loginService.LoginGovBr();

            await checkHasConflict(user);
            
            // When HasConflict is true, nothing is stored and no navigation happens; only the busy
            // flag is cleared.
            if (!user.HasConflict)
            {
                // Same key and Newtonsoft JSON format that FinishSignupViewModel.Login writes.
                Preferences.Set(PreferenceStrings.User, JsonConvert.SerializeObject(user));

                ShellNavigationHelper.GoToShellMainPage(configuration, connectivity);
                IsBusy = false;
            }
            IsBusy = false;
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.LoginGeneralFail, AlertStrings.DisplayOkButton);
            IsBusy = false;
        }
    }

    async Task checkHasConflict(Models.User.UserModel user) 
    {
        if (user.HasConflict) 
        {
        }
    }
    #endregion

}
