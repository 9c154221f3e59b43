/*
 * Backs the screen shown after a recovery request: a success image and a command that returns to
 * the navigation root.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CynoTo.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModels.Login;

public partial class PasswordRecoverSucessViewModel : BaseViewModel
{

    /// <summary>
    /// The toolkit generator turns this field into the ImageSucess property that the constructor
    /// sets.
    /// </summary>
    [ObservableProperty]
    private ImageSource imageSucess;

    #region COMMANDS

    public Command GoBackCommand { get; set; }

    #endregion
    public PasswordRecoverSucessViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
    {

        GoBackCommand = new Command(async () =>
        {
            await NavNavigationHelper.GoBackToRoot();
        });

        ImageSucess = ImageHelper.GetImageSourceFromFile("verde");
    }
}
