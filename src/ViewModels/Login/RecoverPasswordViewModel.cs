/*
 * Handles the password-recovery form: the Email getter re-validates the single Validator entry
 * each time it is read, and FinishCommand runs RecoveryPassword. That method returns silently on
 * an empty address and shows the validator message for an invalid one. Otherwise it calls
 * PasswordService and opens the success page while a loading dialog is displayed. Service errors
 * show the exception's message, and other exceptions a generic one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.Validators;
using CynoTo.View.Login;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CynoTo.ViewModels.Login;

public partial class RecoverPasswordViewModel : BaseViewModel
{
    #region PROPERTIES
    public string Email
    {
        get
        {
            // ToList forces the lazy Select so that the IsValid update actually happens.
            Validator.Where(c => c.Id == 1).Select(c =>
            {
                c.IsValid = FieldValidator.EmailValidator(email);
                return c;
            }).ToList();
            return email;
        }
        set
        {
            SetProperty(ref email, value);
        }
    }
    string email = string.Empty;

    [ObservableProperty]
    private IConfiguration config;

    public List<FieldValidator> Validator { get; set; }

    #endregion

    #region COMMANDS
    public Command FinishCommand { get; set; }
    #endregion

    public RecoverPasswordViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        FinishCommand = new Command(async () =>
        {
            await RecoveryPassword();
        });

        Validator = new List<FieldValidator>
        {
            new FieldValidator { Id = 1, IsValid = false, ErrorMenssage = ValidatorMessages.InvalidEmail }
        };

        Config = configuration;
    }

    #region METHODS
    public async Task RecoveryPassword()
    {
        // Reading Email here runs the getter, so the validator entry is current before it is
        // checked inside the try.
        if (string.IsNullOrEmpty(Email))
            return;

        var passwordService = new PasswordService(appConfiguration);

        try
        {
            var erros = Validator.Where(x => !x.IsValid)?.ToList();
            if (erros?.Count() > 0)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, erros?.FirstOrDefault()?.ErrorMenssage, AlertStrings.DisplayOkButton);
            }
            else
            {
                // The using block disposes the object Loading returns once the request and
                // navigation finish or throw.
                using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
                {
                    // Passes the backing field, which holds the same value Email returned above.
                    await passwordService.RecoveryPassword(email);
                    await NavNavigationHelper.GoForward(new PasswordRecoverSucessPageView(new PasswordRecoverSucessViewModel(connectivity, configuration)));
                }
            }
        }
        catch (ExceptionHelper httpEx)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, httpEx.ErrorMessage, AlertStrings.DisplayOkButton);
        }
        catch (Exception)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralAttentionTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
        }
    }
    #endregion
}
