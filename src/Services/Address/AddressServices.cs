/*
 * Looks up addresses on configured endpoints by coordinates, by free text and as autocomplete
 * suggestions, deserializing each JSON reply into AddressModel. The coordinate and text lookups
 * accept only results whose City equals one fixed city name. Other results become ExceptionHelper
 * errors carrying the HTTP status and an ErrorStrings message. The HTTP client and configuration
 * come from BaseService. CheckAllAddressFields is a local check on an address that has already
 * been loaded.
 */
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;
using CynoTo.Models.Configuration;
using Microsoft.Maui.Devices.Sensors;
using CynoTo.Models.Address;
using Newtonsoft.Json;
using CynoTo.Helpers;
using CynoTo.Strings;

namespace CynoTo.Services.Address;

public class AddressServices : BaseService,IAddressService
{
    public AddressServices(ConfigurationModel configuration) : base(configuration)
    {
    }

    public async Task<AddressModel> GetAddressByLatLong(Location position)
    {
        // InvariantCulture keeps a decimal point in the coordinates whatever the device locale,
        // giving -8.05 rather than -8,05.
        var response = await client.GetAsync(string.Format(CultureInfo.InvariantCulture, configuration.BaseServicesEndpoints.SearchAddressByLatLong, position.Latitude, position.Longitude));
        if (response.IsSuccessStatusCode)
        {
            var model = JsonConvert.DeserializeObject<AddressModel>(
                await response.Content.ReadAsStringAsync());

            // The address is accepted only if the city matches and FormatHelper.GetNumbers(Number)
            // is non-empty. A null City throws here.
            if (model.City.Equals("Vila Modelo") && !string.IsNullOrEmpty(FormatHelper.GetNumbers(model.Number)))
            {
                return model;
            }
            // Because of this order, a wrong city is reported before a missing house number.
            if (!model.City.Equals("Vila Modelo"))
            {
                throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationOutsideOfCity);
            }
            if (string.IsNullOrEmpty(FormatHelper.GetNumbers(model.Number)))
            {
                throw new ExceptionHelper(response.StatusCode, ErrorStrings.AddressWithoutNumber);
            }
            throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationError);
        }

        throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationError);
    }
    public async Task<AddressModel> GetByAddress(string endereco)
    {
        // The text is escaped before it goes into the URL, so "Rua A 12" becomes "Rua%20A%2012".
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.SearchAddress,Uri.EscapeDataString(endereco)));
        if (response.IsSuccessStatusCode)
        {
            var model = JsonConvert.DeserializeObject<AddressModel>(
                await response.Content.ReadAsStringAsync());

            // Unlike the coordinate lookup, this one does not require a house number.
            if (model.City.Equals("Vila Modelo"))
            {
                return model;
            }
            if (!model.City.Equals("Vila Modelo"))
            {
                throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationOutsideOfCity);
            }
            throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationError);
        }

        throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationError);
    }

    public async Task<List<AddressModel>> GetAutoComplete(string endereco)
    {
        var response = await client.GetAsync(string.Format(configuration.BaseServicesEndpoints.AutoComplete, Uri.EscapeDataString(endereco)));

        if (response.IsSuccessStatusCode)
        {
            // Suggestions are returned as the server sends them, with no city filter.
            return JsonConvert.DeserializeObject<List<AddressModel>>(
                await response.Content.ReadAsStringAsync());
        }
        throw new ExceptionHelper(response.StatusCode, ErrorStrings.LocationError);
    }

    public bool CheckAllAddressFields(AddressModel address)
    {
        // Returns true when the address is incomplete, that is, when any listed field is empty or
        // Number is "0". A null field throws because Equals is called on it.
        return address.City.Equals(string.Empty) || address.State.Equals(string.Empty) || address.Neighborhood.Equals(string.Empty) || address.Number.Equals("0")
            || address.ZipCode.Equals(string.Empty) || address.Address.Equals(string.Empty);
    }
}
