using System.Net.Http.Headers;
using CynoTo.Models.Configuration;
using CynoTo.Models.User;
using CynoTo.Strings;
using Newtonsoft.Json;

namespace CynoTo.Services;

#region BaseService
/// <summary>
/// Base of the backend services: one HttpClient whose BaseAddress is the "BaseService" section's
/// BaseUrl, and the endpoint templates in <see cref="configuration"/>.
/// </summary>
public class BaseService
{
    protected HttpClient client;
    protected ConfigurationModel configuration;

    public BaseService(ConfigurationModel configuration)
    {
        this.configuration = configuration;
        client = new HttpClient { BaseAddress = new Uri(configuration.BaseService.BaseUrl) };
    }

    /// <summary>
    /// Sends the signed-in user's token as a Bearer authorization; without a stored user nothing
    /// is added.
    /// </summary>
    public void AddUserHeaders()
    {
        var user = JsonConvert.DeserializeObject<UserModel>(Preferences.Get(PreferenceStrings.User, ""));
        if (!string.IsNullOrEmpty(user?.UserToken))
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", user.UserToken);
    }
}
#endregion
