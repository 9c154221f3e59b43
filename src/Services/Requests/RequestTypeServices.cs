/*
 * Lists the request types offered for a given platform, deserialized into TopRequestModel entries.
 */
using CynoTo.Models.Configuration;
using CynoTo.Models.Request;
using Newtonsoft.Json;
using CynoTo.Strings;

namespace CynoTo.Services.Requests;

public class RequestTypeServices : BaseService, IRequestTypeServices
{
    public RequestTypeServices(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<List<TopRequestModel>> GetRequestType(string platform)
    {
        // The second placeholder is always the literal false, which is written as "False".
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.RequestType,platform,false));
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<TopRequestModel>>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(ErrorStrings.GeneralServiceError);
    }
}
