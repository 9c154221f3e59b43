using CynoTo.Models.Configuration;
using CynoTo.Models.Request;
using CynoTo.Strings;
using Newtonsoft.Json;

namespace CynoTo.Services.Requests;

public class ContentService : BaseService, IContentService
{
    public ContentService(ConfigurationModel configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Loads the children of a section: sections, request types and content pages. An empty id
    /// gives the root level.
    /// </summary>
    public async Task<List<SectionModel>> getSections(string id)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.ContentService, id));
        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<List<SectionModel>>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(ErrorStrings.GeneralServiceError);
    }
}
