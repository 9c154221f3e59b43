/*
 * Backs the page that lists a request's attachments: on navigation it turns the request's
 * attachment entries into rows, each titled by its date and shown with a paperclip and eye icon.
 * It also offers a back command. A selected row is cleared at once, so a tap leaves no selection
 * behind.
 */
using CynoTo.Models.Request;
using CynoTo.Helpers;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Controls.UserDialogs.Maui;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CynoTo.ViewModels.Request;

public partial class AnnexRequestViewModel : BaseViewModel, IQueryAttributable
{
    public Command GoBackCommand { get; set; }
    public Command SelectedRequestCommand { get; set; }
    [ObservableProperty] private ImageSource urlImage;
    [ObservableProperty] private Image iconEye;
    [ObservableProperty] private List<AnnexModel> annexList;
    private AnnexModel _selectedItem;
    public AnnexModel SelectedItem
    {
        get => _selectedItem;
        set
        {
            // A non-null value is stored and announced, then cleared through this same setter.
            // That second pass stops at the null check, so the bound list never keeps a selection.
            SetProperty(ref _selectedItem, value);
            if (_selectedItem == null)
                return;

            SelectedItem = null;
        }
    }
    public AnnexRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        GoBackCommand = new Command(async () => await ShellNavigationHelper.GoBack());
        IconEye = ResourceHelper.GetImageFromResource("Logo", 20, 20);

        // Closes any loading indicator still on screen when this view model is built.
        UserDialogs.Instance.HideHud();
    }

    /// <summary>
    /// Lists the attachments of the request passed under "RequestDetails", sent with it and with
    /// each complement.
    /// </summary>
    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // Throws if the key is missing or holds another type, since the value is read by indexer
        // and hard cast.
        var request = (RequestDetailsModel)query["RequestDetails"];
        // Each entry's key becomes the attachment type. Its date value becomes the title as
        // day/month/year, the literal "ás", then hour, "h" and minutes.
        AnnexList = request.anexos.Select(a => new AnnexModel { Title = a.Value.ToString("dd/MM/yyyy 'ás' HH'h'mm"), TipoAnexo = a.Key, Image = ResourceHelper.GetImageSource("paperclip"), ImageEye = ResourceHelper.GetImageSource("eye") }).ToList();
    }
}
