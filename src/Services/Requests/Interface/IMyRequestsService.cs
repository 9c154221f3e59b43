/*
 * Returns one page of size entries of MyRequestsModel for idPessoa, narrowed by filter.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests.Interface
{
    public interface IMyRequestsService
    {
        Task<List<MyRequestsModel>> GetMyRequests(int idPessoa, int page, string filter, int size);
    }
}
