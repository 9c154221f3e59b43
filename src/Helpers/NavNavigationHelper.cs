/*
 * Navigation service with two kinds of members. Static helpers push, pop or replace pages on the
 * application's current main page. DI-based methods resolve page types from the service provider.
 * Push and pop act on MainPage.Navigation, while the main-page methods wrap the new page in a
 * fresh NavigationPage, discarding the previous stack. The injected configuration and
 * push-notification service are used only to build the finish-signup view model.
 */
using CynoTo.Models.User;
using CynoTo.View.Login;
using CynoTo.ViewModels.Login;
using CynoTo.Views.Login;
using Microsoft.Extensions.Configuration;
using Plugin.FirebasePushNotifications;

namespace CynoTo.Helpers
{
    public class NavNavigationHelper : INavNavigationHelper
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly IConfiguration _configuration;
        private readonly IFirebasePushNotification _firebasePushNotification;

        public NavNavigationHelper(IServiceProvider serviceProvider, IConfiguration configuration, IFirebasePushNotification firebasePushNotification)
        {
            _serviceProvider = serviceProvider;
            _configuration = configuration;
            _firebasePushNotification = firebasePushNotification;
        }

        public static async Task GoBack()
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopAsync();
        }

        public static async Task GoBackToRoot()
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopToRootAsync();
        }
        public static async Task GoForward(Page page)
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(page);
        }

        /// <summary>
        /// Resolves the page from the container. With a user, only a SecondSignupPageView is
        /// pushed, after its view model receives the user; for any other type the resolved page is
        /// not shown. Without a user, the page is pushed as is.
        /// </summary>
        public async Task PushAsync<TPage>(UserModel user = null) where TPage : Page
        {
            var page = _serviceProvider.GetRequiredService<TPage>();

            if (user != null)
            {
                if (page.GetType() == typeof(SecondSignupPageView))
                {
                    var model = (page as SecondSignupPageView).viewModel;
                    model.user = user;
                    (page as SecondSignupPageView).viewModel = model;
                    await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(page);


                }
            }
            else
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// For FinishSignupPageView, the resolved page is set aside and a new one is built whose
        /// view model holds the given user; any other page is used as resolved.
        /// </summary>
        public async Task NewMainPageAsync<TPage>(UserModel user = null) where TPage : Page
        {
            var page = _serviceProvider.GetRequiredService<TPage>();

            if (page.GetType() == typeof(FinishSignupPageView))
            {
                FinishSignupPageView finishSignupPageView = new FinishSignupPageView(new FinishSignupViewModel(Connectivity.Current, _configuration, _firebasePushNotification) { user = user });
                Microsoft.Maui.Controls.Application.Current.MainPage = new NavigationPage(finishSignupPageView);
            }
            else
            {
                Microsoft.Maui.Controls.Application.Current.MainPage = new NavigationPage(page);
            }

        }

        /// <summary>
        /// Replaces the main page only when the MainTempBackgroundColor resource exists, using it
        /// as the bar colour; otherwise nothing changes. The resource must be a Color for the cast
        /// to succeed.
        /// </summary>
        public static void NewMainPage(Page page)
        {
            Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("MainTempBackgroundColor", out object color);
            if (color != null)
                Microsoft.Maui.Controls.Application.Current.MainPage = new NavigationPage(page)
                {
                    BarBackgroundColor = (Color)color
                };
        }
    }
}
