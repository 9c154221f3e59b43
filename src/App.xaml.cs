using CynoTo.Strings;
using CynoTo.View.Login;
using CynoTo.ViewModel;

namespace CynoTo;

public partial class App : Application
{
    /// <summary>
    /// The device's last known position, kept by LocationHelper.
    /// </summary>
    public static Location lastPosition;

    readonly IServiceProvider services;

    public App(IServiceProvider services)
    {
        InitializeComponent();
        this.services = services;
    }

    /// <summary>
    /// The tutorial until it has been seen, then the introduction while no user is stored, else the
    /// home shell.
    /// </summary>
    protected override Window CreateWindow(IActivationState activationState)
    {
        if (Preferences.Get(PreferenceStrings.Tutorial, "") != "true")
            return new Window(services.GetRequiredService<TutorialPageView>());

        if (string.IsNullOrEmpty(Preferences.Get(PreferenceStrings.User, "")))
            return new Window(new NavigationPage(services.GetRequiredService<IntroductionPageView>()));

        return new Window(new AppShell(services.GetRequiredService<AppShellViewModel>()));
    }
}
