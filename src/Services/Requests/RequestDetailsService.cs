/*
 * Fetches one request's details by request id and user id, deserialized into RequestDetailsModel.
 */
using System.Net;
using CynoTo.Models.Request;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using Newtonsoft.Json;
using CynoTo.Services.Requests.Interface;

namespace CynoTo.Services.Requests;

public class RequestDetailsService : BaseService, IRequestDetailsService
{
    public RequestDetailsService(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<RequestDetailsModel> GetRequestDetails(int idRequest, int idUser = 0)
    {
        // idUser is 0 when the caller passes none. The two ids fill the template in the order
        // request, then user.
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.RequestDetails, idRequest, idUser));

        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<RequestDetailsModel>(
                await response.Content.ReadAsStringAsync());
        }

        // A 400 reply passes the server's body through ExceptionHelper. Any other failure gets the
        // generic message.
        if (response.StatusCode == HttpStatusCode.BadRequest)
        {
            throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
        }
        else
        {
            throw new Exception(Strings.ErrorStrings.GeneralServiceError);
        }
    }
}
