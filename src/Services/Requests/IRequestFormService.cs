/*
 * An internal contract that fetches a request's dynamic or fixed form model by integer id. content
 * defaults to 0.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests
{
    internal interface IRequestFormService
    {
        Task<RequestDynamicFormModel> GetRequestDynamicForm(int idRequest, string extra, bool isNewApp);

        Task<RequestFixedFormModel> GetRequestFixedForm(int idRequest, int content = 0);
    }
}
