using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PhoneHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CynoTo.Tests;

/// <summary>
/// The city server, started once on a free loopback port; the app is pointed at it through
/// BaseService__BaseUrl, as a run would.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    public WebApplication Server { get; }
    public CityData Data => Server.Services.GetRequiredService<CityData>();

    public ServerFixture()
    {
        Server = CityServer.Create(["--urls", "http://127.0.0.1:0"]);
        Server.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("BaseService__BaseUrl", Server.Urls.First() + "/");
    }

    public void Dispose() => Server.StopAsync().GetAwaiter().GetResult();
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<ServerFixture> { }

/// <summary>
/// Base of the tests that use the app: a phone booted against the server, with helpers that tap
/// and type by what the screen shows.
/// </summary>
[Collection("app")]
public abstract class AppTest : IDisposable
{
    protected const string MariaCpf = "390.533.447-05";
    protected const string MariaPassword = "senha123";

    protected readonly ServerFixture server;
    protected PhoneHost.Phone phone;

    protected AppTest(ServerFixture server) => this.server = server;

    /// <summary>A fresh device: the tutorial comes first.</summary>
    protected string Boot(IDictionary<string, string> preferences = null)
    {
        phone = PhoneHost.Phone.Boot(preferences);
        return phone.Screen();
    }

    /// <summary>A device past the tutorial with Maria signed in (as the login stores her): the home shell.</summary>
    protected string BootSignedIn()
    {
        using var http = new HttpClient { BaseAddress = new Uri(server.Server.Urls.First()) };
        http.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("39053344705:" + MariaPassword)));
        var user = http.PostAsync("api/login?tokenDispositivo=", null).Result.Content.ReadAsStringAsync().Result;
        return Boot(new Dictionary<string, string> { ["Tutorial"] = "true", ["User"] = user });
    }

    protected string Tap(string text) => phone.Do(phone.N(text).ToString());

    protected string Type(string field, string text) => phone.Do($"{phone.N(field)}={text}");

    protected string Do(string line) => phone.Do(line);

    /// <summary>The loading HUD's text, or null when none is on screen.</summary>
    protected static string Hud => ((Controls.UserDialogs.Maui.UserDialogsImplementation)Controls.UserDialogs.Maui.UserDialogs.Instance).HudMessage;

    public void Dispose() => phone?.Dispose();
}
