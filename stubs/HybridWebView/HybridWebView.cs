// Stands in for the HybridWebView package (not served here). A web engine is a renderer, so the
// phone stand-in plays it: InvokeJsMethodAsync records the script call the page asked for, and
// SendRawMessage is where the page's script posts its message back to .NET.
namespace HybridWebView;

public class HybridWebViewRawMessageReceivedEventArgs(string message) : EventArgs
{
    public string Message { get; } = message;
}

public class HybridWebView : Microsoft.Maui.Controls.WebView
{
    /// <summary>Folder of the app's raw assets the page's own files are served from.</summary>
    public string HybridAssetRoot { get; set; }

    /// <summary>The script calls asked for so far, as "name(args)", for the page's engine to run.</summary>
    public List<string> InvokedJsMethods { get; } = new();

    public event EventHandler<HybridWebViewRawMessageReceivedEventArgs> RawMessageReceived;

    public Task InvokeJsMethodAsync(string methodName, params object[] args)
    {
        InvokedJsMethods.Add($"{methodName}({string.Join(", ", args)})");
        return Task.CompletedTask;
    }

    /// <summary>A message posted by the page's script.</summary>
    public void SendRawMessage(string message) =>
        RawMessageReceived?.Invoke(this, new HybridWebViewRawMessageReceivedEventArgs(message));
}
