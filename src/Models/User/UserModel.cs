/*
 * A user profile: identity fields, contact data, phones, token and password, plus the
 * ResolveRegistry conflict record with its HasConflict flag and a Panic flag.
 */
using System.Collections.Generic;

namespace CynoTo.Models.User;

public class UserModel
{
    public int IdUser { get; set; }

    public string Name { get; set; }

    public string SocialName { get; set; }

    public string ZipCode { get; set; }

    public string CPF { get; set; }

    public string Email { get; set; }

    public string UserToken { get; set; }

    public string Login { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// Nothing here sets this list, so it stays null until a caller or deserialization fills it.
    /// </summary>
    public List<PhoneNumberModel> PhoneNumbers { get; set; }

    public string ProfileImageUrl { get; set; }

    public ResponseConflict ResolveRegistry { get; set; }

    public bool HasConflict { get; set; }

    public bool Panic { get; set; }
}
