// Stands in for Controls.UserDialogs.Maui (package not served here): a loading HUD that is shown
// until it is disposed or hidden, and an alert shown through the app's main page whose Action runs
// once OK is pressed.
namespace Controls.UserDialogs.Maui;

public enum MaskType { Black, Clear, Gradient, None }

public interface IHudDialog : IDisposable { }

public class AlertConfig
{
    public string Title { get; set; }
    public string Message { get; set; }
    public string OkText { get; set; } = "OK";
    public Action Action { get; set; }
}

public interface IUserDialogs
{
    IHudDialog Loading(string message = null, string cancelText = null, bool show = true, MaskType? maskType = null, Action cancel = null);
    void HideHud();
    IDisposable Alert(AlertConfig config);
}

public static class UserDialogs
{
    static IUserDialogs instance;

    public static IUserDialogs Instance
    {
        get => instance ?? throw new InvalidOperationException("UseUserDialogs() was not called.");
        set => instance = value;
    }
}

public class UserDialogsImplementation : IUserDialogs
{
    /// <summary>The text of the HUD on screen, or null when none is shown.</summary>
    public string HudMessage { get; private set; }

    public IHudDialog Loading(string message = null, string cancelText = null, bool show = true, MaskType? maskType = null, Action cancel = null)
    {
        var hud = new Hud(this);
        if (show)
            HudMessage = message ?? "";
        return hud;
    }

    public void HideHud() => HudMessage = null;

    public IDisposable Alert(AlertConfig config)
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Microsoft.Maui.Controls.Application.Current.Windows[0].Page.DisplayAlertAsync(config.Title, config.Message, config.OkText);
            config.Action?.Invoke();
        });
        return new Hud(null);
    }

    sealed class Hud(UserDialogsImplementation owner) : IHudDialog
    {
        public void Dispose() => owner?.HideHud();
    }
}

public static class MauiAppBuilderExtensions
{
    public static MauiAppBuilder UseUserDialogs(this MauiAppBuilder builder)
    {
        UserDialogs.Instance = new UserDialogsImplementation();
        return builder;
    }
}
