/*
 * Shows the list of service squares from MoreService and dials a square's phone when one is
 * chosen. Loading follows the same steps as the other channel lists: a loading dialog, IsBusy,
 * assignment of a new collection on the main thread, and the exception message in an alert on
 * failure. LoadData is not a command, so the page has to call it.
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
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using static CynoTo.Strings.AlertStrings;
using static CynoTo.Strings.GeneralStrings;

namespace CynoTo.ViewModel.More;

public partial class SquaresChannelsViewModel : BaseViewModel
{
    [ObservableProperty]
    ObservableCollection<SquareChannelsModel> model;

    [ObservableProperty]
    SquareChannelsModel selectedItem;

    public SquaresChannelsViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
    }

    public async Task LoadData()
    {
        using (UserDialogs.Instance.Loading(Loading))
        {
            IsBusy = true;
            try
            {
                // A new service is built on every load from the base class's appConfiguration.
                MoreService service = new(appConfiguration);

                var response = await service.GetSquare();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Replacing the whole collection makes bindings update through the Model
                    // property. This runs queued on the main thread, possibly after the finally
                    // block.
                    Model = new ObservableCollection<SquareChannelsModel>(response);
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
                // The HUD is hidden here, and the using block also disposes the loading dialog on
                // exit.
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }
    }

    [RelayCommand]
    public void ItemSelected()
    {
        // As in the other channels: the notice first, then the dialer with the chosen square's number.
        UserDialogs.Instance.Alert(new AlertConfig()
        {
            Title = "Telefone",
            Message = "Você será redirecionado para um aplicativo externo!",
            OkText = "OK",
            Action = new Action(() =>
            {
                // On devices without phone support nothing happens after OK. The number comes from
                // the phone field of the item selected when OK is pressed.
                if (PhoneDialer.IsSupported)
                    PhoneDialer.Default.Open(SelectedItem.phone);
            })
        });
    }

    [RelayCommand]
    public async Task GoBack()
    {
        await ShellNavigationHelper.GoBack();
    }
}
