// Stands in for CommunityToolkit.Maui's Popup (package not served here): a popup is shown as a
// modal page holding its content; Close(result) ends ShowPopupAsync with that result, and leaving
// the page any other way (back) ends it with null, as dismissing a popup does.
namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);

    internal TaskCompletionSource<object> Result { get; } = new();

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public void Close(object result = null) => Result.TrySetResult(result);
}

public static class PopupExtensions
{
    public static async Task<object> ShowPopupAsync(this Page page, Popup popup)
    {
        var host = new ContentPage { Content = popup, BackgroundColor = popup.Color };
        host.Disappearing += (_, _) => popup.Result.TrySetResult(null);
        await page.Navigation.PushModalAsync(host, false);
        var result = await popup.Result.Task;
        if (page.Navigation.ModalStack.Contains(host))
            await page.Navigation.PopModalAsync(false);
        return result;
    }
}
