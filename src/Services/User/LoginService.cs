using System.Net.Http.Headers;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using CynoTo.Models.User;
using Newtonsoft.Json;

namespace CynoTo.Services.User;

public class LoginService : BaseService, ILoginService
{
    public LoginService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Signs in with Basic authorization, auth being Base64 of "document:password", and sends the
    /// device's push token along. Failures throw ExceptionHelper; Unauthorized means wrong
    /// credentials.
    /// </summary>
    public async Task<UserModel> Login(string auth, string token)
    {
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", auth);
        var response = await client.PostAsync(string.Format(configuration.BaseServicesEndpoints.Login, Uri.EscapeDataString(token ?? "")), null);
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<UserModel>(
                await response.Content.ReadAsStringAsync());
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Signs in through the gov.br account and returns the user it belongs to.
    /// </summary>
    public async Task<UserModel> LoginGovBr()
    {
        var response = await client.GetAsync(configuration.BaseServicesEndpoints.LoginGovBr);
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<UserModel>(
                await response.Content.ReadAsStringAsync());
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
