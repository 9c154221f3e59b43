using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.User;
using CynoTo.Services.User;
using CynoTo.Strings;
using CynoTo.Validators;
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace CynoTo.ViewModel.Login;

/// <summary>
/// The signed-in user as stored in Preferences; a changed phone is saved on the server and in the
/// stored user.
/// </summary>
public partial class ProfileViewModel : BaseViewModel
{
    [ObservableProperty]
    UserModel user;

    /// <summary>
    /// The first phone of the user, masked by PhoneBehavior as "(00)0000-0000" or "(00)00000-0000".
    /// </summary>
    [ObservableProperty]
    string phone = string.Empty;

    public ProfileViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));

        var number = user?.PhoneNumbers?.FirstOrDefault();
        if (number != null)
            phone = $"({number.AreaCode:00}){number.PhoneNumber}";

        // The home page's profile button leaves its loading dialog open until this page is built.
        UserDialogs.Instance.HideHud();
    }

    /// <summary>
    /// Saves the phone as area code and number in the first phone of the user.
    /// </summary>
    [RelayCommand]
    async Task Save()
    {
        if (!FieldValidator.PhoneValidatorWithMask(Phone))
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ValidatorMessages.InvalidPhone, AlertStrings.DisplayOkButton);
            return;
        }

        try
        {
            IsBusy = true;
            var number = User.PhoneNumbers?.FirstOrDefault() ?? new PhoneNumberModel();
            number.AreaCode = FormatHelper.GetAreaCode(Phone);
            number.PhoneNumber = FormatHelper.GetPhoneNumber(Phone);
            User.PhoneNumbers = new List<PhoneNumberModel> { number };

            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                PersonService personService = new(appConfiguration);
                personService.AddUserHeaders();
                await personService.UpdatePerson(User);
            }

            Preferences.Set(PreferenceStrings.User, JsonConvert.SerializeObject(User));
            await ShellNavigationHelper.GoBack();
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
}
