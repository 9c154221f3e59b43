/*
 * Fetches RequestDetailsModel for a request id. idUser defaults to 0 when it is omitted.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests.Interface
{
    public interface IRequestDetailsService
    {
        Task<RequestDetailsModel> GetRequestDetails(int idRequest, int idUser = 0);
    }
}
