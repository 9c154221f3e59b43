/*
 * An internal asynchronous password recovery call that takes an e-mail string.
 */
namespace CynoTo.Services.User
{
    internal interface IPasswordService
    {
        public Task RecoveryPassword(string email);
    }
}
