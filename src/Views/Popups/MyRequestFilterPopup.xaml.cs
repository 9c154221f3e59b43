using CommunityToolkit.Maui.Views;

namespace CynoTo.Views.Popups;

public partial class MyRequestFilterPopup : Popup
{
    public MyRequestFilterPopup()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Digits only close with the protocol number (an int), other text with the text itself; an
    /// empty entry closes with null, as dismissing does.
    /// </summary>
    void OnFilterClicked(object sender, EventArgs e)
    {
        string text = filterEntry.Text?.Trim();
        if (string.IsNullOrEmpty(text))
            Close(null);
        else if (text.All(char.IsDigit) && int.TryParse(text, out int protocol))
            Close(protocol);
        else
            Close(text);
    }
}
