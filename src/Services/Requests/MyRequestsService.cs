/*
 * Loads one page of a person's requests as a JSON list of MyRequestsModel.
 */
using CynoTo.Models.Request;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using Newtonsoft.Json;
using CynoTo.Services.Requests.Interface;

namespace CynoTo.Services.Requests;

public class MyRequestsService : BaseService, IMyRequestsService
{
    public MyRequestsService(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<List<MyRequestsModel>> GetMyRequests(int idPessoa, int page = 1,string filter = "",int size = 10 )
    {
        // The template is filled in the order id, page, size, filter, and the filter is escaped.
        // With the defaults this gives page 1, size 10 and an empty filter.
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MyRequestsList, idPessoa, page, size, Uri.EscapeDataString(filter)));
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<MyRequestsModel>>(
                await response.Content.ReadAsStringAsync());
        }
        // Any non-success status maps to the generic error message, and the body is dropped.
        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }
}
