/*
 * Reads the form and configuration data a request type needs: the dynamic form HTML, fixed form
 * data, content info and the full type settings, each by a GET on its own endpoint. Only
 * GetRequestDynamicForm hides the server's reply behind the generic message. The other three build
 * an Exception whose text is "Erro:", then the status name, then the body.
 */
using CynoTo.Models.Request;
using CynoTo.Helpers;
using CynoTo.Models.Configuration;
using Newtonsoft.Json;

namespace CynoTo.Services.Requests;

public class RequestFormService : BaseService, IRequestFormService
{
    public RequestFormService(ConfigurationModel configuration) : base(configuration)
    { 
    }

    public async Task<RequestDynamicFormModel> GetRequestDynamicForm(int idRequest, string extra, bool isNewApp)
    {
        // The bool isNewApp is written into the URL as "True" or "False".
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.RequestDynamicForm, idRequest, extra, isNewApp));

        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<RequestDynamicFormModel>(
                await response.Content.ReadAsStringAsync());
        }

        throw new Exception(Strings.ErrorStrings.GeneralServiceError);
    }
    public async Task<RequestFixedFormModel> GetRequestFixedForm(int idRequest,int content = 0)
    {
        // content is 0 when the caller passes none, and it fills the second placeholder.
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.RequestBaseForm,idRequest, content));

        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<RequestFixedFormModel>(
                await response.Content.ReadAsStringAsync());
        }

        var erroCode = response.StatusCode.ToString();
        string erroMessage = await response.Content.ReadAsStringAsync();
        // For example, a 404 with body "not found" becomes "Erro:NotFound not found".
        throw new Exception("Erro:" + erroCode + " " + erroMessage);
    }

    public async Task<RequestFixedFormModel> GetContentInfo(int idRequest)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.InfoContent, idRequest));

        if (response.IsSuccessStatusCode)
        {
            // The reply is read into the same model type that GetRequestFixedForm uses.
            return JsonConvert.DeserializeObject<RequestFixedFormModel>(
                await response.Content.ReadAsStringAsync());
        }

        var erroCode = response.StatusCode.ToString();
        string erroMessage = await response.Content.ReadAsStringAsync();
        throw new Exception("Erro:" + erroCode + " " + erroMessage);
    }

    public async Task<RequestDataModel> GetAllRequestData(int idRequest, int content = 0)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.GetRequestData, idRequest));

        if (response.IsSuccessStatusCode)
        {
            return JsonConvert.DeserializeObject<RequestDataModel>(
                await response.Content.ReadAsStringAsync());
        }

        var erroCode = response.StatusCode.ToString();
        string erroMessage = await response.Content.ReadAsStringAsync();
        throw new Exception("Erro:" + erroCode + " " + erroMessage);
    }
}
