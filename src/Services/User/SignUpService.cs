using System.Text;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using CynoTo.Models.User;
using Newtonsoft.Json;

namespace CynoTo.Services.User;

public class SignUpService : BaseService
{
    public SignUpService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Creates the account. On failure the server's body is raised through ExceptionHelper;
    /// "cpf.invalido" in it means the CPF's check digits failed.
    /// </summary>
    public async Task SignUp(UserModel user)
    {
        StringContent content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
        var response = await client.PostAsync(configuration.BaseServicesEndpoints.SignUp, content);
        if (response.IsSuccessStatusCode)
        {
            return;
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
