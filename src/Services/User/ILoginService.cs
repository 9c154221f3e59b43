/*
 * An internal contract that turns an auth string and a token into a UserModel asynchronously.
 */
using CynoTo.Models.User;

namespace CynoTo.Services.User
{
    internal interface ILoginService
    {
        public Task<UserModel> Login(string auth, string token);
    }
}
