/*
 * One phone entry of a user, with the area code and number held as integers.
 */
namespace CynoTo.Models.User;

public class PhoneNumberModel
{
    public int Id { get; set; }

    public int AreaCode { get; set; }

    public int PhoneNumber { get; set; }
}
