/*
 * Rating buttons pass their value as a string to SelectRating, which stores it in Rating. Send
 * refuses a zero rating and uses IsBusy to block a repeated tap. It posts a SurveyModel through
 * MoreService while a loading dialog shows, then thanks the user and pops the page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.More;
using CynoTo.Services.More;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.More;

/// <summary>
/// The app survey: a rating from 1 to 5 and an optional comment, sent to the server.
/// </summary>
public partial class EvaluateAppViewModel : BaseViewModel
{
    [ObservableProperty]
    private int rating;

    [ObservableProperty]
    private string comment;

    public EvaluateAppViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    #region COMMANDS

    [RelayCommand]
    public void SelectRating(string value)
    {
        // int.Parse throws unless the command parameter is a whole number such as "4".
        Rating = int.Parse(value);
    }

    /// <summary>
    /// Sends the survey; on success thanks the user and goes back, on failure shows an alert.
    /// </summary>
    [RelayCommand]
    public async Task Send()
    {
        // Rating starts at the int default of 0, so this catches a send made before any rating was
        // chosen.
        if (Rating == 0)
        {
            await AlertHelper.DisplayAlertT(AlertStrings.GeneralAttentionTitle, "Escolha uma nota de 1 a 5.", AlertStrings.DisplayOkButton);
            return;
        }
        // Checked after the rating, so a second tap while the first send is running returns
        // without posting again.
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            // Disposing the loading dialog closes it before the thank-you alert, and also when
            // SaveSurvey throws.
            using (UserDialogs.Instance.Loading(GeneralStrings.Loading))
            {
                await new MoreService(appConfiguration).SaveSurvey(new SurveyModel { rating = Rating, comment = Comment });
            }
            await AlertHelper.DisplayAlertT("Avaliação", "Obrigado! Sua avaliação foi enviada.", AlertStrings.DisplayOkButton);
            await ShellNavigationHelper.GoBack();
        }
        catch (Exception)
        {
            await AlertHelper.DisplayAlertT(AlertStrings.GeneralErrorTitle, ErrorStrings.GeneralServiceError, AlertStrings.DisplayOkButton);
        }
        finally
        {
            IsBusy = false;
        }
    }

    #endregion
}
