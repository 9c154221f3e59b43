/*
 * Static wrappers over Shell navigation. They cover relative GoToAsync to registered routes, ".."
 * for back, "//" absolute routes to replace the current stack, popping to the root, and swapping
 * Application.Current.MainPage for a new AppShell.
 */
using CynoTo.View.Login;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Networking;
using CynoTo.ViewModel;

namespace CynoTo.Helpers
{
    public class ShellNavigationHelper
    {
        public static async Task GoTo(string route)
        {
            await Shell.Current.GoToAsync(route);
        }

        public static async Task GoTo(string route, Dictionary<string,object> parm)
        {
            await Shell.Current.GoToAsync(route, parm);
        }

        public static async Task GoBack()
        {
            await Shell.Current.GoToAsync("..");
        }

        public static async Task NewMainPageAsync(string route)
        {
            await Shell.Current.GoToAsync($"//{route}");
        }

        public static void NewMainPage(string route)
        {
            // The returned task is not awaited, so this method returns as soon as navigation
            // starts.
            Shell.Current.GoToAsync($"//{route}");
        }

        public static void GoToShellMainPage(IConfiguration configuration, IConnectivity connectivity)
        {
            // After this, Shell.Current refers to the newly built AppShell.
            Application.Current.MainPage = new AppShell(new AppShellViewModel(connectivity, configuration));
        }

        public static async Task GoBackToRoot()
        {
            await Shell.Current.Navigation.PopToRootAsync();
        }
    }
}
