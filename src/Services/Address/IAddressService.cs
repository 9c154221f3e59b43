/*
 * Asynchronous address lookups returning AddressModel data, by Location or by address string, plus
 * a list for autocomplete.
 */
using CynoTo.Models.Address;

namespace CynoTo.Services.Address
{
    public interface IAddressService
    {
        Task<AddressModel> GetAddressByLatLong(Location position);

        Task<AddressModel> GetByAddress(string endereco);

        Task<List<AddressModel>> GetAutoComplete(string endereco);
    }
}
