/*
 * Saves a request and returns an int, uploads a file from an image path and returns a string, and
 * saves a complement and returns a bool.
 */
using CynoTo.Models.Request;

namespace CynoTo.Services.Requests.Interface
{
    public interface IRequestSaveService
    {
        public Task<int> SaveRequest(RequestModel request);

        public Task<string> SaveFile(string imagePath);

        public  Task<bool> SaveComplement(ComplementRequestModel complement);
    }
}
