/*
 * Supplies the notification channel list used by the Firebase push notification plugin. The list
 * holds one channel, marked as the default, with high importance and public visibility on the lock
 * screen.
 */
using Android.App;
using Plugin.FirebasePushNotifications.Platforms.Channels;

namespace CynoTo.Platforms.Android.Notification;

public static class NotificationChannels
{
    /// <summary>
    /// This is an iterator, so a new channel request is built each time the sequence is enumerated.
    /// </summary>
    public static IEnumerable<NotificationChannelRequest> GetAll()
    {
        yield return new NotificationChannelRequest
        {
            ChannelId = "default_channel_id",
            ChannelName = "Default Channel",
            Description = "The default notification channel",
            LockscreenVisibility = NotificationVisibility.Public,
            Importance = NotificationImportance.High,
            IsDefault = true
        };
    }
}
