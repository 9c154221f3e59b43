/*
 * Asynchronously lists TopRequestModel entries for the given platform string.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests
{
    public interface IRequestTypeServices
    {
        public Task<List<TopRequestModel>> GetRequestType(string platform);
    }
}
