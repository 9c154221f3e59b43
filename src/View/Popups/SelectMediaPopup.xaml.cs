using CommunityToolkit.Maui.Views;

namespace CynoTo.View.Popups;

/// <summary>
/// Asks where an attachment comes from: closes with 1 (take a photo), 2 (pick a photo) or
/// 3 (pick a file).
/// </summary>
public partial class SelectMediaPopup : Popup
{
    public SelectMediaPopup()
    {
        InitializeComponent();
    }

    void OnTakePhoto(object sender, EventArgs e) => Close(1);

    void OnPickPhoto(object sender, EventArgs e) => Close(2);

    void OnPickFile(object sender, EventArgs e) => Close(3);
}
