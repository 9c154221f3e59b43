using CommunityToolkit.Maui;
using CynoTo.Helpers;
using CynoTo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls.Hosting;
using Plugin.FirebasePushNotifications;

namespace CynoTo;

public static class MauiProgram
{
    /// <summary>
    /// Settings come from the embedded appsettings.json, with environment variables over them
    /// (e.g. BaseService__BaseUrl). Every page and view model is transient: pages keep their own
    /// view model and a view model may keep its page.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .UseUserDialogs()
            .UseMauiMaps()
            .UseFirebasePushNotifications();

        builder.Configuration
            .AddJsonStream(typeof(MauiProgram).Assembly.GetManifestResourceStream("CynoTo.appsettings.json"))
            .AddEnvironmentVariables();

        builder.Services.AddSingleton(Connectivity.Current);
        builder.Services.AddSingleton<INavNavigationHelper, NavNavigationHelper>();

        foreach (var type in typeof(MauiProgram).Assembly.GetTypes())
        {
            if (!type.IsAbstract && (type.IsSubclassOf(typeof(Page)) || type.IsSubclassOf(typeof(BaseViewModel))))
                builder.Services.AddTransient(type);
        }

        return builder.Build();
    }
}
