/*
 * Fetches the stored user's requests one page at a time and turns each into a list row with
 * formatted protocol and status text. LoadData requests page pageNumber with the current filter,
 * replaces the list for page 1, appends later pages and then advances pageNumber. OpenFilterAsync
 * either clears an active filter or shows a popup whose result resets the list, opens one request
 * or applies a text filter, restarting from page 1 each time. LoadMoreItems fetches further pages
 * only after a first load.
 */
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using CynoTo.Strings.Request;
using CynoTo.Views.Popups;
using CynoTo.Views.Request;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using SmartFormat;
using System.Collections.ObjectModel;
using CynoTo.View.Request;
using Controls.UserDialogs.Maui;

namespace CynoTo.ViewModels.Requests;

public partial class MyRequestViewModel : BaseViewModel
{
    private string filter = String.Empty;
    /// <summary>
    /// Next page to ask for: it starts at 1 and goes up by one after each LoadData call.
    /// </summary>
    int pageNumber = 1;
    bool onLastPage = true;

    [ObservableProperty] private ObservableCollection<MyRequestsListModel> model;
    [ObservableProperty] private MyRequestsListModel selectedItem;
    [ObservableProperty] private ImageSource filterImage;

    public Command CreateNewRequest { get; set; }
    public Command SelectedRequestCommand { get; set; }

    /// <summary>
    /// Picks which branch OpenFilterAsync takes and whether the filter or close icon is shown.
    /// </summary>
    private bool isFiltered = false;

    /// <summary>
    /// Must be assigned before OpenFilterAsync runs, because the popup is shown through it.
    /// </summary>
    public MyRequestView view;

    public MyRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        FilterImage = ImageHelper.GetImageSourceFromFile("filter.png");
    }

    public async Task LoadData()
    {
        // The loading indicator stays up until this method returns, when the using scope disposes
        // it.
        using var _ = UserDialogs.Instance.Loading(GeneralStrings.Loading);

        IsBusy = true;

        try
        {
            UserModel user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(GeneralStrings.User, ""));
            MyRequestsService service = new(appConfiguration);
            service.AddUserHeaders();

            List<MyRequestsModel> response = await service.GetMyRequests(user.IdUser, pageNumber, filter);

            // The collection is built and assigned inside the main-thread callback, where the
            // bound list is changed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // The same formatter model is built three times, and each Smart.Format call picks
                // different named fields. The protocol text joins ProtocolString and Protocol with
                // a space and ends with a trailing space.
                ObservableCollection<MyRequestsListModel> observableCollection = new(response.Select(a => new MyRequestsListModel()
                {
                    IdRequest = a.IdRequest,
                    Name = a.Name,
                    UrlImage = a.UrlImage,
                    Protocolo = Smart.Format("{ProtocolString} {Protocol} ", MyRequestListFormatterModel.GetMyRequestListFormatter(MyRequestStrings.Protocol, a.IdRequest, MyRequestStrings.Status, a.Status)),
                    Status = Smart.Format("{Status}", MyRequestListFormatterModel.GetMyRequestListFormatter(MyRequestStrings.Protocol, a.IdRequest, MyRequestStrings.Status, a.Status)),
                    StatusString = Smart.Format("{StatusString}", MyRequestListFormatterModel.GetMyRequestListFormatter(MyRequestStrings.Protocol, a.IdRequest, MyRequestStrings.Status, a.Status)),
                }).ToList());

                // The first page replaces the whole collection, and later pages are appended to
                // the existing one.
                if (pageNumber >= 2)
                {
                    foreach (var item in observableCollection) Model.Add(item);
                }
                else Model = observableCollection;
            });
        }
        catch (Exception ex)
        {
            // Any failure in reading the user, calling the service or building rows is shown as an
            // alert, and the page then navigates back.
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            await ShellNavigationHelper.GoBack();
        }
        finally
        {
            IsBusy = false;
            UserDialogs.Instance.HideHud();
            // Runs even when the fetch fails, so a failed page is not requested again by the next
            // call.
            pageNumber++;
        }
    }

    [RelayCommand]
    public async Task ItemSelected()
    {        
        // Needs SelectedItem to be non-null, because its id is read directly.
        Dictionary<string, object> parameter = new()
        {
            { "idRequest", SelectedItem.IdRequest }
        };        

        using var _ = UserDialogs.Instance.Loading(GeneralStrings.Loading);
        await ShellNavigationHelper.GoTo("RequestDetails", parameter);
    }

    [RelayCommand]
    public async Task GoBack()
    {
        await ShellNavigationHelper.GoBackToRoot();
    }

    [RelayCommand]
    public async Task NewRequest()
    {
        using var _ = UserDialogs.Instance.Loading(GeneralStrings.Loading);
        await ShellNavigationHelper.GoTo("TopRequestView");
    }

    [RelayCommand]
    public async Task OpenFilterAsync()
    {
        try
        {
            // While a filter is active, the button acts as a reset: it drops the filter, reloads
            // from page 1 and restores the filter icon.
            if (isFiltered)
            {
                pageNumber = 1;
                Model.Clear();
                filter = "";

                await LoadData();
                isFiltered = false;                

                FilterImage = ImageHelper.GetImageSourceFromFile("filter.png");
            }
            else
            {
                using var _ = UserDialogs.Instance.Loading(GeneralStrings.Loading);
                IsBusy = true;

                MyRequestFilterPopup popup = new();
                var result = await view.ShowPopupAsync(popup);

                // A null result, which the popup returns without a value, also resets to the
                // unfiltered first page.
                if (result == null)
                {
                    pageNumber = 1;
                    Model.Clear();
                    filter = "";

                    await LoadData();
                    FilterImage = ImageHelper.GetImageSourceFromFile("filter.png");
                    isFiltered = false;
                }
                else
                {
                    // An int result is taken as a request id and opens its details directly. Zero
                    // or negative ids are ignored.
                    if (result is int)
                    {
                        int value = (int)result;

                        if (value > 0)
                        {
                            Dictionary<string, object> parameter = new()
                            {
                                { "idRequest", value }
                            };

                            using var __ = UserDialogs.Instance.Loading(GeneralStrings.Loading);
                            await ShellNavigationHelper.GoTo("RequestDetails", parameter);
                        }
                    }
                    else
                    {
                        string? value = result as string;

                        // An empty string leaves the list and the filter state unchanged.
                        if (value != null && !string.IsNullOrEmpty(value))
                        {
                            pageNumber = 1;
                            Model.Clear();
                            filter = value;

                            await LoadData();
                            isFiltered = true;

                            FilterImage = ImageHelper.GetImageSourceFromFile("close.png");
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
        }
        finally
        {
            IsBusy = false;
        }
    }

    [RelayCommand]
    public async Task LoadMoreItems()
    {
        // pageNumber is 2 or more only after at least one LoadData call, so scrolling cannot fetch
        // before the first page. For example, after the initial load pageNumber is 2, so this call
        // fetches page 2.
        if (pageNumber >= 2)
        {
            await LoadData();
        }
    }
}
