/*
 * Static wrappers that show an alert on the application's current main page. One overload queues
 * the alert onto the main thread; the others await it directly.
 */
namespace CynoTo.Helpers
{
    public class AlertHelper
    {
        #region AlertHelper
        /// <summary>
        /// Queues the alert on the main thread and returns without waiting, so the returned task
        /// completes before the user dismisses the alert.
        /// </summary>
        public static async Task DisplayAlert(string title, string message, string buttonTitle)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(title, message, buttonTitle);
            });
        }
        public static async Task DisplayAlertT(string title, string message, string buttonTitle)
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(title, message, buttonTitle);
        }
        /// <summary>
        /// Returns true when the user taps the OK button and false for Cancel.
        /// </summary>
        public static async Task<bool> DisplayAlert(string title, string message, string buttonTitleOK, string buttonTitleCancel)
        {
            return await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(title, message, buttonTitleOK, buttonTitleCancel);
        }
        #endregion
    }
}
