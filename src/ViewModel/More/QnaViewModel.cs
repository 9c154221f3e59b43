/*
 * Loads question-and-answer entries and filters them by search text. LoadData puts the fetched
 * list in both Model and ModelBackup. Search always rebuilds Model from ModelBackup and never
 * changes ModelBackup itself, so ModelBackup stays the full list to filter against. Loading shows
 * a dialog and sets IsBusy. Errors show the exception message in an alert.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using CynoTo.Helpers;
using CynoTo.Models.More;
using CynoTo.Services.More;
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using static CynoTo.Strings.AlertStrings;
using static CynoTo.Strings.GeneralStrings;

namespace CynoTo.ViewModel.More;

public partial class QnaViewModel : BaseViewModel
{
    [ObservableProperty]
    ObservableCollection<QnaModel> modelBackup;

    [ObservableProperty]
    ObservableCollection<QnaModel> model;

    [ObservableProperty]
    string searchText;

    public QnaViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    public async Task LoadData()
    {
        using (UserDialogs.Instance.Loading(Loading))
        {
            IsBusy = true;
            try
            {
                MoreService service = new(appConfiguration);

                var response = await service.GetQna();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Model = new ObservableCollection<QnaModel>(response);
                    // ModelBackup points to the same collection instance as Model, not a copy. It
                    // still holds the full list because Search assigns new collections to Model
                    // instead of changing this one.
                    ModelBackup = Model;
                });
            }
            catch (Exception ex)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await AlertHelper.DisplayAlert(GeneralErrorTitle, ex.Message, DisplayOkButton);
                });
            }
            finally
            {
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }
    }

    [RelayCommand]
    public void Search()
    {
        // The match ignores case because both sides go through ToLower, and the text may appear in
        // either the question or the answer. For example, "Prazo" matches an answer containing
        // "prazo". Null or empty text restores the full list.
        if (!string.IsNullOrEmpty(SearchText))
            Model = new(ModelBackup.Where(x => x.question.ToLower().Contains(SearchText.ToLower()) || x.answer.ToLower().Contains(SearchText.ToLower())).ToList());
        else
            Model = ModelBackup;
    }

    [RelayCommand]
    public async void NavigateBack()
    {
        // Goes back through shell navigation. Nothing else on this view model is reset.
        await ShellNavigationHelper.GoBack();
    }
}
