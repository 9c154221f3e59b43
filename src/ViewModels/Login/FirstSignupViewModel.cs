/*
 * Drives the first sign-up step: it collects full name, social name, birth date and CPF, checks
 * them, and looks up the CPF with PersonService to decide the next screen. Validation lives in the
 * property getters, which rewrite the IsValid flag of the matching Validator entry each time they
 * are read, so Next reads FullName and Cpf before inspecting that list. A found person with an
 * email is offered login or password recovery, and one without an email gets an already-registered
 * alert. A NoContent status continues to the second sign-up page with the partly filled UserModel.
 */
using CynoTo.Helpers;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.View.Login;
using CynoTo.View.More;
using CynoTo.ViewModels.More;
using CynoTo.Validators;
using CynoTo.Views.Login;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace CynoTo.ViewModels.Login;

public class FirstSignupViewModel : BaseViewModel
{
    #region PROPERTIES
    public string FullName {
        get
        {
            // Side effect on read: recomputes entry Id 1 from fullName. ToList forces the lazy
            // Select to run; without it the flag would never change.
            Validator.Where(c => c.Id == 1).Select(c =>
            {
                c.IsValid = FieldValidator.NameValidator(fullName);
                return c;
            }).ToList();
            return fullName;
        }
        set
        {
            SetProperty(ref fullName, value);
        }
    }
    string fullName = string.Empty;
    
    public string SocialName
    {
        get => socialName;
        set
        {
            SetProperty(ref socialName, value);
        }
    }
    string socialName = string.Empty;

    public string BirthDate
    {
        get => birthDate;
        set
        {
            SetProperty(ref birthDate, value);
        }
    }
    string birthDate = string.Empty;

    public string Cpf
    {
        get
        {
            Validator.Where(c => c.Id == 2).Select(c =>
            {
                c.IsValid = FieldValidator.CpfValidatorWithMask(cpf);
                return c;
            }).ToList();
            return cpf;
        }
        set
        {
            SetProperty(ref cpf, value);
        }
    }
    string cpf = string.Empty;
    /// <summary>
    /// Entries are keyed by Id (1 name, 2 CPF) and listed in that order, so when both fail, the
    /// name message is the one shown.
    /// </summary>
    public List<FieldValidator> Validator { get; set; }
    #endregion

    #region COMMANDS
    public Command NextCommand { get; set; }
    public Command PolicyCommand { get; set; }
    public Command TermsOfServiceCommand { get; set; }
    #endregion

    public FirstSignupViewModel(IConnectivity connectivity, IConfiguration configuration, INavNavigationHelper navNavigation) : base(connectivity, configuration, navNavigation)
    {
        Validator = new List<FieldValidator>
        {
            new FieldValidator { Id = 1, IsValid = false, ErrorMenssage = ValidatorMessages.InvalidName },
            new FieldValidator { Id = 2, IsValid = false, ErrorMenssage = ValidatorMessages.InvalidCpf},
        };

        NextCommand = new Command(async () =>
        {
            await Next();
        }
        );

        PolicyCommand = new Command(async () =>
        {
            await NavNavigationHelper.GoForward(new PolicyOfPrivacyPageView(new PolicyOfPrivacyViewModel(connectivity,configuration,false)));

        });
        TermsOfServiceCommand = new Command(async () =>
        {
            // isNav is left at its default false, so the terms page's back command goes through
            // ShellNavigationHelper.
            await NavNavigationHelper.GoForward(new TermsOfUsePageView(new TermsOfUseViewModel(connectivity, configuration) ));
        });
    }
    #region METHODS
    public async Task Next()
    {
        IsBusy = true;
        UserModel user = new();
        // Reading Cpf here and FullName on the next line runs both getters, which refreshes
        // Validator before the check below; for example, a bad CPF leaves entry 2 false and Next
        // stops with its message.
        user.CPF = StringHelper.GetCpf(Cpf);
        user.Name = FullName;
        user.SocialName = string.IsNullOrEmpty(SocialName) ? null : SocialName;

        if (string.IsNullOrEmpty(FullName) || string.IsNullOrEmpty(Cpf))
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.FillAllFilds, AlertStrings.DisplayOkButton);
            IsBusy = false;
            return;
        }

        var erros = Validator.Where(x => !x.IsValid)?.ToList();
        if (erros?.Count() > 0) 
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, erros?.FirstOrDefault()?.ErrorMenssage, AlertStrings.DisplayOkButton);
            IsBusy = false;
            return;
        }
        try
        {
            PersonService personService = new PersonService(appConfiguration);

            // Uses the backing fields directly, so this call does not re-run validation; birthDate
            // is only converted here and never checked by Validator.
            var result = await personService.GetPersonByCpf(StringHelper.GetCpf(cpf), StringHelper.GetDate(birthDate));
            // A returned person with an email leads to the two-button alert, which shows the email
            // censored and the CPF formatted.
            if (!string.IsNullOrEmpty(result.Email))
            {
                var resultAlert = await AlertHelper
                    .DisplayAlert(AlertStrings.GeneralErrorTitle, string.Format(ErrorStrings.CpfEmailAlreadyExists, FormatHelper.GetSensoredEmail(result.Email), FormatHelper.FormatCpf(result.CPF)), AlertStrings.DisplayEnterButton, AlertStrings.DisplayPasswordButton);
                // The buttons passed are DisplayEnterButton then DisplayPasswordButton; a true
                // result goes to LoginGovBrPageView and false opens password recovery.
                if (resultAlert)
                {
                    await navNavigation.PushAsync<LoginGovBrPageView>();
                }
                else
                {
                    await NavNavigationHelper.GoForward(new RecoverPasswordPageView(new RecoverPasswordViewModel(connectivity, configuration)));
                }
            }
            else
            {
                await AlertHelper.DisplayAlert(
                    AlertStrings.GeneralErrorTitle,
                    ErrorStrings.CpfAlreadyExists,
                    AlertStrings.DisplayOkButton);
            }
            IsBusy = false;
        }
        catch (ExceptionHelper httpEx)
        {
            // A NoContent status from the lookup is how sign-up proceeds: the UserModel built
            // above, with CPF, name and social name, is passed to SecondSignupPageView.
            if (httpEx.ErrorCode == HttpStatusCode.NoContent)
            {
                await navNavigation.PushAsync<SecondSignupPageView>(user);
                IsBusy = false;
            }
            else if (httpEx.ErrorCode == HttpStatusCode.NotFound)
            {
                // NotFound is reported as an invalid CPF; any other status shows the ErrorMessage
                // carried by the exception.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.InvalidCPF, AlertStrings.DisplayOkButton);
                IsBusy = false;
            } else
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, httpEx.ErrorMessage, AlertStrings.DisplayOkButton);
                IsBusy = false;
            }
        }
        catch 
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
            IsBusy = false;
        }
    }
    #endregion
}
