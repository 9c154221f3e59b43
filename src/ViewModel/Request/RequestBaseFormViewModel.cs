/*
 * Collects a request's description and one optional attachment for the RequestModel received
 * through Shell navigation, then sends the model to the next page. The constructor reads the
 * stored user from preferences to set NotAnnon. LoadData copies the anonymous flag from the
 * received model, so it must run after the query property is applied. PickAndShow opens a media
 * popup on the page in view, which must be set first, stores the chosen path on the model and
 * switches the paired image-visibility flags. Continue checks the user and the description, then
 * navigates to the dynamic form or the save page with the same RequestModel.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CynoTo.Helpers;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Requests;
using CynoTo.Strings;
using CynoTo.Strings.Request;
using CynoTo.View.Popups;
using CynoTo.View.Request;
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace CynoTo.ViewModel.Request;

[QueryProperty(nameof(RequestModel), nameof(RequestModel))]
public partial class RequestBaseFormViewModel : BaseViewModel
{
    private  bool IsAnonymous;
    public  string description;
    [ObservableProperty]
    public bool isAllowAnonymous;
    [ObservableProperty]
    public  bool notAnnon;
    [ObservableProperty]
    RequestModel requestModel;
    [ObservableProperty]
    ImageSource filePath;
    /// <summary>
    /// These two flags are always opposites, since ShowOrHideImageField sets both, so the view can
    /// bind each visibility to a plain bool.
    /// </summary>
    private bool isAttachedImage;
     private bool isNotAttachedImage;
    int idUser;
    public string Description
    {
        get => description;
        set => SetProperty(ref description, value, nameof(Description));
    }

    public bool IsAttachedImage
    {
        get => isAttachedImage;
        set => SetProperty(ref isAttachedImage, value, nameof(IsAttachedImage));
    }

    public bool IsNotAttachedImage
    {
        get => isNotAttachedImage;
        set => SetProperty(ref isNotAttachedImage, value, nameof(IsNotAttachedImage));
    }

    UserModel user;
    /// <summary>
    /// PickAndShow shows its popup through this page, so the page must assign it before that
    /// command runs.
    /// </summary>
    public RequestBaseFormView view;
    public RequestBaseFormViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        // An empty stored value deserializes to null with Newtonsoft, so having no saved user
        // leaves NotAnnon false.
        user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(GeneralStrings.User, ""));
        if (user==null)
        {
            NotAnnon=false;
        }
        else
        {
            NotAnnon=true;
        }
        // Starts with the attachment preview hidden and the placeholder shown.
        ShowOrHideImageField(false);
    }
    
    public async Task LoadData()
    {
        IsBusy = true;
        try
        {
            // If RequestModel was never delivered, this throws, and the catch shows an alert and
            // returns to the previous page.
            IsAllowAnonymous = this.RequestModel.IsAllowAnnonymous;
            RequestModel.HasDynamicForm = this.RequestModel.HasDynamicForm;
        }
        catch (Exception ex)
        {
            await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
            await ShellNavigationHelper.GoBack();
        }
        finally
        {
            IsBusy = false;
            // The hud is hidden whether or not the copy succeeded, so a loading indicator left up
            // before arriving here is dismissed.
            Controls.UserDialogs.Maui.UserDialogs.Instance.HideHud();
        }
    }

    private async Task CreateConfirmationPopup()
    {
        
    }
    
    [RelayCommand]
    async Task Continue()
    {
       
        // With a stored user, IdUser comes from preferences. Without one, only models that allow
        // anonymous requests go on, with IdUser left untouched. All others return here without
        // navigating.
        if (NotAnnon)
        {
            user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(GeneralStrings.User, ""));
            requestModel.IdUser = user.IdUser;
        }
        else if (IsAllowAnonymous)
        {
            
        }
        else
        {
            user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(GeneralStrings.User, ""));
            return;
        }

        
        // A null or empty description blocks navigation and shows a warning instead.
        if (!string.IsNullOrEmpty(RequestModel.Description))
        {
            if (RequestModel.HasDynamicForm)
            {
                // This method never hides the indicator, so it stays visible across the
                // navigation.
                Controls.UserDialogs.Maui.UserDialogs.Instance.Loading(GeneralStrings.Loading);

                await ShellNavigationHelper.GoTo(nameof(RequestDynamicFormView), new Dictionary<string, object> { { nameof(RequestModel), RequestModel } });
            }
            else
            {
                Controls.UserDialogs.Maui.UserDialogs.Instance.Loading(GeneralStrings.Loading);
                await ShellNavigationHelper.GoTo(nameof(SaveRequestView), new Dictionary<string, object>
                {
                    {nameof(RequestModel), RequestModel}
                });
            }
        }
        else
        {
            await AlertHelper.DisplayAlert(RequestBaseFormStrings.AtencaoText, RequestBaseFormStrings.DescriptionMessage, RequestBaseFormStrings.OkText);
        }
    }
    
    [RelayCommand]
    async Task GetFile()
    {
        await PickAndShow();
    }
    
    [RelayCommand]
    async Task ChangeAddress()
    {
        // The using block disposes the loading indicator once the relative navigation up one level
        // finishes, handing the current model back to the previous page.
        using (Controls.UserDialogs.Maui.UserDialogs.Instance.Loading(GeneralStrings.Loading))
        await ShellNavigationHelper.GoTo("../", new Dictionary<string, object> { { nameof(RequestModel), RequestModel } });
    }

	
	public  async Task PickAndShow()
	{
		try
		{
			IsBusy = true;
			var popup = new SelectMediaPopup();
			var popupResult = await view.ShowPopupAsync(popup);

			// A null result is mapped to 0, which falls to default and throws, so the catch shows
			// a general error alert.
			switch ((popupResult == null ? 0 : popupResult))
			{
                // 1 takes a photo, 2 picks one from the gallery and 3 picks any file. Each success
                // replaces the attachment list with a single path.
                case 1:
                    
                    var resultPath = await CameraHelper.TakePhoto();

                    if (!string.IsNullOrEmpty(resultPath))
                    {
                        requestModel.LocalAttachmentList = new List<string>() { resultPath };
                        FilePath = resultPath;
                        ShowOrHideImageField(true);
                    }
                    else  
                        ShowOrHideImageField(false);
                    break;
                case 2:
                    var resultFile = await CameraHelper.PickPhoto();

                    if (!string.IsNullOrEmpty(resultFile))
                    {
                        requestModel.LocalAttachmentList = new List<string>() {resultFile};
                        FilePath = resultFile;
                        ShowOrHideImageField(true);
                    }
                    else
                        ShowOrHideImageField(false);

                    break;
                case 3:
                    var resultMedia = await CameraHelper.PickFile();
                    
                    if (!string.IsNullOrEmpty(resultMedia))
                    {
                        requestModel.LocalAttachmentList = new List<string>() {resultMedia};
                        // A picked file is not shown as an image, so a paperclip icon stands in as
                        // the preview.
                        FilePath = ImageHelper.GetImageSourceFromFile("paperclip");
                        ShowOrHideImageField(true);
                    }
                    else  
                        ShowOrHideImageField(false);
                    break;
				default:
					throw new Exception(ErrorStrings.GeneralServiceError);
			}
		}
		catch (Exception ex)
		{
			await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, ex.Message, AlertStrings.DisplayOkButton);
		}
		finally
		{
			// Busy is reset even after an error alert, so the picker can be opened again.
			IsBusy = false;
		}
	}

	private async Task GoToNextPage()
	{
	}

	void ShowOrHideImageField(bool value)
	{
		IsNotAttachedImage = !value;
		IsAttachedImage = value;
	}
	
}
