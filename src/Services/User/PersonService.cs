using System.Net;
using System.Text;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using CynoTo.Models.User;
using Newtonsoft.Json;

namespace CynoTo.Services.User;

public class PersonService : BaseService, IPersonService
{
    public PersonService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Looks a person up by e-mail. "Not found" is thrown as ExceptionHelper(NoContent).
    /// </summary>
    public async Task<UserModel?> GetPersonByEmail(string email)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.PersonByEmail, Uri.EscapeDataString(email)));
        return await ReadPerson(response);
    }

    /// <summary>
    /// Looks a person up by CPF (digits) and birth date ("yyyy-MM-dd"). "Not found" is thrown as
    /// ExceptionHelper(NoContent); NotFound means the CPF itself is invalid.
    /// </summary>
    public async Task<UserModel?> GetPersonByCpf(string cpf, string birthDate)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.PersonByCpf, cpf, birthDate));
        return await ReadPerson(response);
    }

    /// <summary>
    /// Saves the signed-in user's profile; the caller adds the user headers first.
    /// </summary>
    public async Task UpdatePerson(UserModel user)
    {
        StringContent content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
        var response = await client.PutAsync(string.Format(configuration.BaseServicesEndpoints.UpdatePerson, user.IdUser), content);
        if (response.IsSuccessStatusCode)
        {
            return;
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// 204 is a success status, so it is checked first: callers catch it as ExceptionHelper.
    /// </summary>
    private static async Task<UserModel?> ReadPerson(HttpResponseMessage response)
    {
        if (response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.NoContent)
        {
            return JsonConvert.DeserializeObject<UserModel>(
                await response.Content.ReadAsStringAsync());
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
