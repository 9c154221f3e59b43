/*
 * Shell-level view model that adds nothing to BaseViewModel and hands connectivity and
 * configuration straight to its constructor.
 */
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;

namespace CynoTo.ViewModel
{
    public class AppShellViewModel : BaseViewModel
    {
        public AppShellViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration)
        {
        }
    }
}
