/*
 * Fetches channel lists, policy and terms text, and question-and-answer data, and posts survey
 * answers. Each GET fills its endpoint template with no arguments. It then either deserializes a
 * JSON list or returns the body text unparsed. A non-success status on any GET becomes a plain
 * Exception with ErrorStrings.GeneralServiceError, and the server's reply is dropped. SaveSurvey
 * instead reports failures through ExceptionHelper, with the status code and the response body.
 */
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Models.Configuration;
using CynoTo.Models.More;
using CynoTo.Strings;
using Microsoft.Maui.Devices.Sensors;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace CynoTo.Services.More;

public class MoreService : BaseService, IMoreService
{
    public MoreService(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<List<ChannelModel>> GetOthers()
    {
        // string.Format still parses the template even with no arguments, so a literal single
        // brace in the endpoint would throw a FormatException.
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MoreOtherChannels));
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<ChannelModel>>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task<string> GetPolicy()
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MorePolicy));
        if (response.IsSuccessStatusCode)
        {
            // The body is returned as-is, with no JSON parsing.
            return await response.Content.ReadAsStringAsync();
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task<string> GetDescomplica()
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MoreDescomnplica));
        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsStringAsync();
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task<List<QnaModel>> GetQna()
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MoreQna));
        if (response.IsSuccessStatusCode)
        {
            // A JSON body of null makes this return null rather than an empty list.
            return JsonConvert.DeserializeObject<List<QnaModel>>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task<List<SquareChannelsModel>> GetSquare()
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MoreSquareChannels));
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<SquareChannelsModel>>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task<string> GetTerms()
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.MoreTermsOfService));
        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsStringAsync();
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }

    public async Task SaveSurvey(SurveyModel model)
    {
        JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
        // Null properties are left out of the JSON.
        jsonSettings.NullValueHandling = NullValueHandling.Ignore;
        jsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        // Default values are also left out, so a numeric field set to 0 or a bool set to false is
        // not sent at all.
        jsonSettings.DefaultValueHandling = DefaultValueHandling.Ignore;

        StringContent content = new StringContent(JsonConvert.SerializeObject(model, jsonSettings), Encoding.UTF8, "application/json");

        var response = await client.PostAsync(configuration.BaseServicesEndpoints.MoreSurvey, content);

        if (response.IsSuccessStatusCode)
        {
            // The success body is not read.
            return;
        }

        // The server's raw response body becomes the exception message.
        throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
    }
}
