using CynoTo.Helpers;
using CynoTo.Models.Configuration;

namespace CynoTo.Services.User;

public class PasswordService : BaseService, IPasswordService
{
    public PasswordService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Asks the server to send password-recovery instructions to the e-mail. On failure the
    /// server's message (e.g. unknown e-mail) is raised through ExceptionHelper.
    /// </summary>
    public async Task RecoveryPassword(string email)
    {
        var response = await client.PostAsync(string.Format(configuration.BaseServicesEndpoints.PasswordRecovery, Uri.EscapeDataString(email)), null);
        if (response.IsSuccessStatusCode)
        {
            return;
        }

        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
