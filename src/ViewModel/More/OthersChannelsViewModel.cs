/*
 * Lists other contact channels fetched from MoreService and lets the user call one. LoadData is a
 * plain method, not a command, so the page must call it. It shows a loading dialog, sets IsBusy,
 * assigns the result as a new collection on the main thread, and shows the exception message in an
 * alert on failure. Choosing an item shows a notice first. Pressing OK opens the dialer with that
 * channel's number when the device supports dialing.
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
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Networking;
using static CynoTo.Strings.AlertStrings;
using static CynoTo.Strings.GeneralStrings;

namespace CynoTo.ViewModel.More;

public partial class OthersChannelsViewModel : BaseViewModel
{
    [ObservableProperty]
    ObservableCollection<ChannelModel> model;

    [ObservableProperty]
    ChannelModel selectedItem;

    public OthersChannelsViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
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

                var response = await service.GetOthers();

                // The collection is replaced rather than filled, so bindings update through the
                // Model property change. BeginInvoke only queues the work, so the finally block
                // can run before the assignment does.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Model = new ObservableCollection<ChannelModel>(response);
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
                // The HUD is hidden here, and the loading dialog is disposed again when the using
                // block exits just after.
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }
    }

    [RelayCommand]
    public void ItemSelected()
    {
        UserDialogs.Instance.Alert(new AlertConfig()
        {
            Title = "Telefone",
            Message = "Você será redirecionado para um aplicativo externo!",
            OkText = "OK",
            Action = new Action(() =>
            {
                // SelectedItem is read when OK is pressed, not when the alert opens, so the dialer
                // gets whatever item is selected at that moment.
                if (PhoneDialer.IsSupported)
                    PhoneDialer.Default.Open(SelectedItem.number);
            })
        });
    }

    [RelayCommand]
    public async Task GoBack()
    {
        await ShellNavigationHelper.GoBack();
    }
}
