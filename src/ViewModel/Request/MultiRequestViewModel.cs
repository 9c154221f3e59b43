/*
 * Drives a drill-down list of sections. LoadData fetches the children of the current SectionModel,
 * or the root list when none is set, and publishes them to Model. ItemSelected routes the chosen
 * entry by its type. A section entry reopens MultiRequestView with that entry as its SectionModel,
 * so each level is a new page instance. A request entry fetches the request's settings, copies
 * them into a fresh RequestModel and opens the content, map or base form page; any other type
 * opens RequestContentView with only the name and id. Both methods turn failures into an alert and
 * hide the loading overlay in their finally blocks.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using CynoTo.Strings.Request;
using CynoTo.View.Request;
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Controls.UserDialogs.Maui;
using System.Collections.ObjectModel;

namespace CynoTo.ViewModel.Request
{
    [QueryProperty(nameof(SectionModel), "SectionModel")]
    public partial class MultiRequestViewModel : BaseViewModel
    {
        /// <summary>
        /// These are the SectionModel.type values that ItemSelected matches on; any other type
        /// value falls through to the default branch.
        /// </summary>
        public const string Section = "SECAO";
        public const string Request = "SOLICITACAO";

        [ObservableProperty]
        RequestModel requestModel;

        [ObservableProperty]
        ObservableCollection<SectionModel> model;

        [ObservableProperty]
        SectionModel selectedItem;

        /// <summary>
        /// Shell navigation fills this from the "SectionModel" query key, the same key ItemSelected
        /// passes when it opens a subsection. It must be assigned before LoadData runs, or the root
        /// level is loaded.
        /// </summary>
        [ObservableProperty]
        SectionModel sectionModel;

        [ObservableProperty]
        string title;

        public MultiRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
        {
        }

        /// <summary>
        /// Shows a blocking overlay, loads the section list for the current level and swaps in a
        /// new Model collection. IsLoaded is set only when the service call succeeds.
        /// </summary>
        public async Task LoadData()
        {
            UserDialogs.Instance.Loading(GeneralStrings.Loading, null, true, MaskType.Black, null);
                
            IsBusy = true;

            try
            {
                var instance = new ContentService(appConfiguration);
                string id;

                // With no section passed in, an empty id asks the service for the top level and
                // the page takes the default title. Otherwise the section's id and description are
                // used.
                if (SectionModel == null)
                {
                    id = "";
                    Title = MultiRequestStrings.Title;
                }
                else
                {
                    id = SectionModel.id.ToString();
                    Title = SectionModel.description;
                }

                // Each load creates its own ContentService, so the user headers have to be added
                // to that new instance before the request.
                instance.AddUserHeaders();
                var response = await instance.getSections(id);

                // Model is bound to the UI, so it is replaced on the main thread. The swap is only
                // queued, so IsLoaded can become true before Model actually changes.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Model = new ObservableCollection<SectionModel>(response);
                });

                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            }
            finally
            {
                // This runs on success and on failure, so the overlay shown at the start is never
                // left up.
                IsBusy = false;
                UserDialogs.Instance.HideHud();
            }
        }

        /// <summary>
        /// The toolkit generates ItemSelectedCommand from this method. It reads SelectedItem, so a
        /// selection must be set first; a null selection throws inside the try and ends in the
        /// error alert.
        /// </summary>
        [RelayCommand]
        async Task ItemSelected()
        {
            try
            {
                switch (SelectedItem.type)
                {
                    case Section:
                        UserDialogs.Instance.Loading(GeneralStrings.Loading, null, true, MaskType.Black, null);
                        // Opening the same view with the selected entry as its query parameter
                        // adds one level of nesting per tap.
                        await ShellNavigationHelper.GoTo(nameof(MultiRequestView), new Dictionary<string, object> { { nameof(SectionModel), SelectedItem } });
                        break;

                    case Request:
                        RequestModel = new RequestModel();
                        RequestModel.RequestTypeName = SelectedItem.description;
                        RequestModel.RequestTypeId = SelectedItem.id;

                        var instance = new RequestFormService(appConfiguration);
                        instance.AddUserHeaders();
                        // The response decides which page comes next and which flags travel with
                        // RequestModel.
                        var response_request = await instance.GetAllRequestData(SelectedItem.id, 0);
                        RequestModel.IsAllowAnnonymous = response_request.Anonymous;
                        RequestModel.HasDynamicForm = response_request.HasDynamicForm;
                        RequestModel.RequestFormId = response_request.IdDynamicForm;
                        RequestModel.HtmlString = response_request.HtmlForm;
                        RequestModel.ContentString = response_request.Content;
                        RequestModel.HasMap = response_request.HasMap;
                        RequestModel.HasContent = response_request.HasContent;
                        RequestModel.Sigilous = response_request.Sigilous;

                        // Content takes priority, then the map, then the base form. For example, a
                        // request that has both content and a map opens the content view.
                        if (response_request.HasContent)
                        {
                            await ShellNavigationHelper.GoTo(nameof(RequestServiceContentView), new Dictionary<string, object> { { "RequestModel", RequestModel } });
                        }
                        else
                        {
                            if (response_request.HasMap)
                            {
                                await ShellNavigationHelper.GoTo(nameof(RequestMapView), new Dictionary<string, object> { { "RequestModel", RequestModel } });
                            }
                            else
                            {
                                await ShellNavigationHelper.GoTo(nameof(RequestBaseFormView), new Dictionary<string, object> { { "RequestModel", RequestModel } });
                            }
                        }
                        break;

                    default:
                        // Unknown types get only the name and id, without the server lookup done
                        // in the request branch.
                        RequestModel = new RequestModel();
                        RequestModel.RequestTypeName = SelectedItem.description;
                        RequestModel.RequestTypeId = SelectedItem.id;

                        UserDialogs.Instance.Loading(GeneralStrings.Loading, null, true, MaskType.Black, null);
                        await ShellNavigationHelper.GoTo(nameof(RequestContentView), new Dictionary<string, object> { { "RequestModel", RequestModel } });
                        break;
                }
            }
            catch (Exception ex)
            {
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            }
            finally
            {
                // This also hides the overlay shown before navigation in the section and default
                // branches, once GoTo has completed.
                UserDialogs.Instance.HideHud();
            }
        }
    }
}
