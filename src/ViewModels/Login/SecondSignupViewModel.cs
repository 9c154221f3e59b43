/*
 * Handles the second signup step, where the user enters an email, a password and a confirmation of
 * each. Finish checks the input, makes sure the email is not yet registered, then submits the
 * account. Validation is lazy: each property getter refreshes its matching FieldValidator entry in
 * Validator, so an entry only reflects a value after that value has been read. Finish treats an
 * email lookup that fails with NoContent as meaning the address is free. It then calls the signup
 * service and opens the finish page. Each exit path of Finish resets IsBusy and IsNotBusy
 * together.
 */
using CynoTo.Helpers;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.Validators;
using CynoTo.View.Login;
using CynoTo.View.More;
using CynoTo.ViewModels.More;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.Login
{
    public class SecondSignupViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the user being registered. Finish writes Email and Password into it and sends it,
        /// so it must be assigned before FinishCommand runs.
        /// </summary>
        public UserModel user;
        private string email = string.Empty;

        public string Email
        {
            get
            {
                // Refreshes validator entry 1. The ToList call forces the lazy Select to run,
                // which is what applies the IsValid update on each read of Email.
                Validator.Where(c => c.Id == 1)
                    .Select(c =>
                    {
                        c.IsValid = FieldValidator.EmailValidator(email);
                        return c;
                    })
                    .ToList();
                return email;
            }
            set => SetProperty(ref email, value);
        }

        private string confirmEmail = string.Empty;

        public string ConfirmEmail
        {
            get
            {
                // Entry 3 compares the confirmation against the email field. It is re-evaluated
                // only when ConfirmEmail is read, not when Email changes.
                Validator.Where(c => c.Id == 3)
                    .Select(c =>
                    {
                        c.IsValid = FieldValidator.ConfirmationValidator(email, confirmEmail);
                        return c;
                    })
                    .ToList();
                return confirmEmail;
            }
            set => SetProperty(ref confirmEmail, value);
        }

        private string password = string.Empty;

        public string Password
        {
            get
            {
                // Entry 2 checks the password format; entry 4 below compares the confirmation with
                // the password field.
                Validator.Where(c => c.Id == 2)
                    .Select(c =>
                    {
                        c.IsValid = FieldValidator.PasswordValidator(password);
                        return c;
                    })
                    .ToList();
                return password;
            }
            set => SetProperty(ref password, value);
        }

        private string confirmPassword = string.Empty;

        public string ConfirmPassword
        {
            get
            {
                Validator.Where(c => c.Id == 4)
                    .Select(c =>
                    {
                        c.IsValid = FieldValidator.ConfirmationValidator(password, confirmPassword);
                        return c;
                    })
                    .ToList();
                return confirmPassword;
            }
            set => SetProperty(ref confirmPassword, value);
        }
        /// <summary>
        /// Entries are looked up by Id: 1 is the email format, 2 the password format, 3 the email
        /// confirmation and 4 the password confirmation. All of them start out invalid.
        /// </summary>
        public List<FieldValidator> Validator { get; set; }

        public Command FinishCommand { get; set; }
        public Command PolicyCommand { get; set; }
        public Command TermsOfServiceCommand { get; set; }

        /// <summary>
        /// Finish keeps this as the inverse of IsBusy by hand at every state change, for bindings
        /// that need the negated value.
        /// </summary>
        private bool isNotBusy = true;
        public bool IsNotBusy
        {
            get => isNotBusy;
            set => SetProperty(ref isNotBusy, value);
        }

        public SecondSignupViewModel(IConnectivity connectivity, IConfiguration configuration, Helpers.INavNavigationHelper navNavigationHelper) : base(connectivity, configuration, navNavigationHelper)
        {
            Validator = new List<FieldValidator>
            {
                new() {Id = 1, IsValid = false, ErrorMenssage = ValidatorMessages.InvalidEmail},
                new() {Id = 2, IsValid = false, ErrorMenssage = ValidatorMessages.InvalidPassword},
                new() {Id = 3, IsValid = false, ErrorMenssage = ValidatorMessages.DiferentEmail},
                new() {Id = 4, IsValid = false, ErrorMenssage = ValidatorMessages.DiferentPassword}
            };
            
            FinishCommand = new Command(async () => await Finish());
            // Each legal page gets a newly built view model from the same connectivity and
            // configuration, with the flag passed as true.
            PolicyCommand = new Command(async () => await NavNavigationHelper.GoForward(new PolicyOfPrivacyPageView(new PolicyOfPrivacyViewModel(connectivity, configuration, true))));
            TermsOfServiceCommand = new Command(async () => await NavNavigationHelper.GoForward(new TermsOfUsePageView(new TermsOfUseViewModel(connectivity, configuration, true))));
        }

        public async Task Finish()
        {
            IsBusy = true;
            IsNotBusy = !IsBusy;

            // Reading Email and Password here also refreshes validator entries 1 and 2.
            user.Email = Email;
            user.Password = Password;

            // When all four fields are non-empty, this check reads every getter and so refreshes
            // every validator entry. It must stay before the Validator filter, or stale IsValid
            // values would be used.
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(ConfirmEmail) || string.IsNullOrEmpty(ConfirmPassword))
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.FillAllFilds, AlertStrings.DisplayOkButton);
                IsBusy = false;
                IsNotBusy = !IsBusy;
                return;
            }

            // Only the first failing entry in list order is reported. For example, with a bad
            // password and mismatched emails, the password message is shown.
            var validators = Validator
                .Where(x => !x.IsValid)
                .ToList();

            if (validators != null && validators.Count() > 0)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, validators.First().ErrorMenssage, AlertStrings.DisplayOkButton);
                IsBusy = false;
                IsNotBusy = !IsBusy;
                return;
            }

            try
            {
                PersonService personService = new(appConfiguration);
                // A successful lookup means the email is already registered, so the method stops
                // with an alert. Only an ExceptionHelper carrying NoContent lets signup go ahead.
                await personService.GetPersonByEmail(email);

                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.EmailAlreadyExists, AlertStrings.DisplayOkButton);
                IsBusy = false;
                IsNotBusy = !IsBusy;
                return;
            }
            catch (ExceptionHelper ex)
            {
                if (ex.ErrorCode == System.Net.HttpStatusCode.NoContent)
                {
                    try
                    {
                        SignUpService service = new(appConfiguration);
                        await service.SignUp(user);
                        // Opens FinishSignupPageView through the navigation helper, passing along
                        // the submitted user.
                        await navNavigation.NewMainPageAsync<FinishSignupPageView>(user);
                        IsBusy = false;
                        IsNotBusy = !IsBusy;
                        return;
                    }
                    catch (ExceptionHelper ex1)
                    {
                        // A server message containing this key is shown as the invalid-CPF alert;
                        // any other service error gets the general message.
                        if (ex1.ErrorMessage.Contains("cpf.invalido"))
                        {
                            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.InvalidCPF, AlertStrings.DisplayOkButton);
                        }
                        else
                        {
                            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
                        }

                        IsBusy = false;
                        IsNotBusy = !IsBusy;
                        return;
                    }
                    catch (Exception)
                    {
                        await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
                        IsBusy = false;
                        IsNotBusy = !IsBusy;
                        return;
                    }
                }

                // Any other ExceptionHelper status from the lookup shows the server's own error
                // message.
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.ErrorMessage, AlertStrings.DisplayOkButton);
                IsBusy = false;
                IsNotBusy = !IsBusy;
                return;
            }
            catch (Exception)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
                IsBusy = false;
                IsNotBusy = !IsBusy;
                return;
            }
        }
    }
}
