/*
 * Asynchronously returns the SectionModel list for a string id.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests
{
    public interface IContentService
    {
        Task<List<SectionModel>> getSections(string id);
    }
}
