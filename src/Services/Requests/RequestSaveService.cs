/*
 * Creates requests, uploads attachment files and posts complements to existing requests.
 * SaveRequest posts the full RequestModel as JSON and parses the reply as an integer id. SaveFile
 * sends one file as multipart data and returns the server's text. SaveComplement posts a
 * ComplementRequestModel. They report failure in different ways: an Exception built from the
 * status name and body, an empty string, or an ExceptionHelper.
 */
using System.Text;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using CynoTo.Models.Request;
using CynoTo.Strings;
using CynoTo.Models.Configuration;
using Newtonsoft.Json.Linq;
using CynoTo.Helpers;
using CynoTo.Services.Requests.Interface;

namespace CynoTo.Services.Requests;

public class RequestSaveService : BaseService, IRequestSaveService
{
    public RequestSaveService(ConfigurationModel configuration) : base(configuration)
    {

    }

    public async Task<int> SaveRequest(RequestModel request)
    {
        // Default Newtonsoft settings are used, so null and default values are sent as well.
        StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

        var response = await client.PostAsync(configuration.BaseServicesEndpoints.SaveRequest, content);

        if (response.IsSuccessStatusCode)
        {
            // The body must be a bare integer such as "123". A quoted or non-numeric body throws a
            // FormatException.
            return int.Parse(await response.Content.ReadAsStringAsync());
        }
		var erroCode = response.StatusCode.ToString();
		string erroMessage = await response.Content.ReadAsStringAsync();
		// The status name and body are joined with no separator, giving text such as
		// "BadRequestinvalid".
		throw new Exception(erroCode + erroMessage);
    }

    public async Task<string> SaveFile(string imagePath)
    {
        MultipartFormDataContent content = new MultipartFormDataContent();
        // Reads the whole file into memory. A missing path throws before any request is sent.
        ByteArrayContent byteArrayContent = new ByteArrayContent(File.ReadAllBytes(imagePath));
        // The content type is chosen from the file extension by FileHelper.GetFileType.
        byteArrayContent.Headers.ContentType = new MediaTypeHeaderValue(FileHelper.GetFileType(Path.GetExtension(imagePath)));
        // The form field is always named "image", and the local file name is sent as the upload's
        // file name.
        content.Add(byteArrayContent, "image", Path.GetFileName(imagePath));
        var response = await client.PostAsync(configuration.BaseServicesEndpoints.SaveFile, content);

        if (response.IsSuccessStatusCode)
        {
            return await response.Content.ReadAsStringAsync();
        }

        // A failed upload returns an empty string instead of throwing, so callers have to test for
        // it.
        return "";
    }

    public async Task<bool> SaveComplement(ComplementRequestModel complement)
    {
        StringContent content = new StringContent(JsonConvert.SerializeObject(complement), Encoding.UTF8, "application/json");
        var response = await client.PostAsync(configuration.BaseServicesEndpoints.ComplementRequest, content);

        if (response.IsSuccessStatusCode)
        {
            // Returns true only on success. Failures throw rather than returning false.
            return true;
        }
        else
        {
            throw new ExceptionHelper(response.StatusCode, await response.Content.ReadAsStringAsync());
        }
    }
}
