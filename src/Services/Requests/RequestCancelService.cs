/*
 * Loads the list of cancellation reasons and posts cancellations. GetReasons separates a 400
 * reply, which is raised through ExceptionHelper with the server's body, from other failures,
 * which carry only the generic error text. CancelRequest reports every failure with the generic
 * text.
 */
using System.Net;
using CynoTo.Models.Request;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using System.Text;
using Newtonsoft.Json;

namespace CynoTo.Services.Requests;

public class RequestCancelService : BaseService
{
    public RequestCancelService(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<List<RequestCancelReasonModel>> GetReasons()
    {
        var response = await client.GetAsync(configuration.BaseServicesEndpoints.RequestCancelReasons);

        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<RequestCancelReasonModel>>(await response.Content.ReadAsStringAsync());
        }

        // Only a 400 reply passes the server's message on to the caller.
        if (response.StatusCode == HttpStatusCode.BadRequest)
        {
            throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
        }
        else
        {
            throw new Exception(Strings.ErrorStrings.GeneralServiceError);
        }
    }

    public async Task CancelRequest(CancelRequestModel request)
    {
        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
        jsonSettings.NullValueHandling = NullValueHandling.Ignore;
        jsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        // With an all-string model, only null fields are dropped. An empty string is not a default
        // value, so it is still sent.
        jsonSettings.DefaultValueHandling = DefaultValueHandling.Ignore;

        StringContent content = new StringContent(JsonConvert.SerializeObject(request, jsonSettings), Encoding.UTF8, "application/json");

        var response = await client.PostAsync(configuration.BaseServicesEndpoints.RequestCancel, content);

        // On success the response body is not read.
        if (!response.IsSuccessStatusCode)
        {
            throw new Exception(Strings.ErrorStrings.GeneralServiceError);
        }
    }   
}
