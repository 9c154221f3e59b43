/*
 * Declares async lookups of a user, by email or by cpf plus birth date, and an update.
 */
using CynoTo.Models.User;

namespace CynoTo.Services.User;

internal interface IPersonService
{
    Task<UserModel?> GetPersonByEmail(string email);
    Task<UserModel?> GetPersonByCpf(string cpf, string birthDate);
    Task UpdatePerson(UserModel user);
}
