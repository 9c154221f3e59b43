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
    public List<AnnexModel> AnnexList { get; set; }
    private AnnexModel _selectedItem;
    /// <summary>
    /// Setting a value raises the change notification and then sets the property back to null. This
    /// clears the list highlight so the same item can be tapped again.
    /// </summary>
    public AnnexModel SelectedItem
    {
        get => _selectedItem;
        set
        {
            SetProperty(ref _selectedItem, value);
            // The inner reset to null passes through this setter again and stops here, so the
            // recursion ends.
            if (_selectedItem == null)
                return;

            SelectedItem = null;
        }
    }
    public AnnexRequestViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {
        GoBackCommand = new Command(async () => await ShellNavigationHelper.GoBack());
        IconEye = ResourceHelper.GetImageFromResource("Logo", 20, 20);

        // A fixed sample list of attachments; the query attributes are not used to build it.
        AnnexList = new List<AnnexModel>()
            {
                new AnnexModel { Title = "25/05/2019 ás 18h00", TipoAnexo = "Carro_Abandonado.png", Image = ResourceHelper.GetImageSource("paperclip"), ImageEye = ResourceHelper.GetImageSource("eye") },
                new AnnexModel { Title = "21/05/2019 ás 19h00", TipoAnexo = "Buraco_Na_Via.png", Image = ResourceHelper.GetImageSource("paperclip"), ImageEye = ResourceHelper.GetImageSource("eye") },
            };

        // Hides the loading dialog the caller showed before navigating to this page.
        UserDialogs.Instance.HideHud();
    }

    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
    }
}
