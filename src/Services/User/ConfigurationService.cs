/*
 * Fetches the app configuration that the server publishes, using the client from BaseService. On a
 * success status the JSON body is deserialized; any other status throws the generic service error.
 */
using CynoTo.Models.Configuration;
using CynoTo.Strings;
using Newtonsoft.Json;

namespace CynoTo.Services.User;

public class ConfigurationService : BaseService
{
    public ConfigurationService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Loads the app configuration (current Android and iOS versions).
    /// </summary>
    public async Task<AppConfigurationModel> GetAppConfiguration()
    {
        var response = await client.GetAsync(configuration.BaseServicesEndpoints.AppConfiguration);
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<AppConfigurationModel>(
                await response.Content.ReadAsStringAsync());
        }

        // The response body is not read, so a failure always surfaces as the same generic message.
        throw new Exception(ErrorStrings.GeneralServiceError);
    }
}
