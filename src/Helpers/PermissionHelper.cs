using Microsoft.Maui.ApplicationModel;
using CynoTo.Strings;

namespace CynoTo.Helpers
{
    public class PermissionHelper
    {
        /// <summary>
        /// Returns at once if granted; on iOS a denial shows an alert and returns, as the app
        /// cannot ask again there.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestLocationPermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.PermissionRefused, AlertStrings.DisplayOkButton);
                return status;
            }

            // The rationale alert is fire-and-forget, so the system prompt below may appear before
            // it is dismissed.
            if (Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.AskingLocationPermission, AlertStrings.DisplayOkButton);
            }

            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

            return status;
        }

        /// <summary>
        /// Asks for background location, but the rationale check uses the when-in-use permission.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestLocationAlwaysPermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();

            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.PermissionRefused, AlertStrings.DisplayOkButton);
                return status;
            }

            if (Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.AskingLocationPermission, AlertStrings.DisplayOkButton);
            }

            status = await Permissions.RequestAsync<Permissions.LocationAlways>();

            return status;
        }

        /// <summary>
        /// Same flow as location, applied to the camera.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestCameraPermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.PermissionRefused, AlertStrings.DisplayOkButton);
                return status;
            }

            if (Permissions.ShouldShowRationale<Permissions.Camera>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.AskingCameraPermission, AlertStrings.DisplayOkButton);
            }

            status = await Permissions.RequestAsync<Permissions.Camera>();

            return status;
        }

        /// <summary>
        /// Same flow for phone access.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestPermissionPhone()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Phone>();

            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.PermissionRefused, AlertStrings.DisplayOkButton);
                return status;
            }

            if (Permissions.ShouldShowRationale<Permissions.Phone>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.DisplayPhonePermission, AlertStrings.DisplayOkButton);
            }

            status = await Permissions.RequestAsync<Permissions.Phone>();

            return status;
        }

        /// <summary>
        /// Same flow for storage write, used only on Android below version 13 by the camera
        /// helpers; its rationale reuses the phone-permission text.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestStoragePermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.PermissionRefused, AlertStrings.DisplayOkButton);
                return status;
            }

            if (Permissions.ShouldShowRationale<Permissions.StorageWrite>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await AlertHelper.DisplayAlert(AlertStrings.GeneralErrorTitle, AlertStrings.DisplayPhonePermission, AlertStrings.DisplayOkButton);
            }
            status = await Permissions.RequestAsync<Permissions.StorageWrite>();

            return status;
        }
    }
}
