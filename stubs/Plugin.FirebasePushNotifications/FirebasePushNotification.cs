// Stands in for Plugin.FirebasePushNotifications (package not served here). The push service is a
// plain stand-in: registering issues this device a token of its own.
namespace Plugin.FirebasePushNotifications;

public interface IFirebasePushNotification
{
    string Token { get; }
    Task RegisterForPushNotificationsAsync();
}

public class FirebasePushNotificationManager : IFirebasePushNotification
{
    public string Token { get; private set; }

    public Task RegisterForPushNotificationsAsync()
    {
        Token ??= Guid.NewGuid().ToString("N");
        return Task.CompletedTask;
    }
}

public static class MauiAppBuilderExtensions
{
    public static MauiAppBuilder UseFirebasePushNotifications(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton<IFirebasePushNotification, FirebasePushNotificationManager>();
        return builder;
    }
}
