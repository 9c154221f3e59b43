/*
 * Location utilities: reading and caching the device's last known position, a fixed fallback
 * coordinate, and a completeness check for addresses.
 */
using CynoTo.Models.Address;

namespace CynoTo.Helpers
{
    public class LocationHelper
    {
        /// <summary>
        /// Uses the platform's cached last known fix rather than a new reading, and stores a
        /// latitude/longitude copy in App.lastPosition before returning it.
        /// </summary>
        public static async Task<Location> GetLocation()
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            return App.lastPosition = new Location(location.Latitude, location.Longitude);
        }

        public static Location GetDefaultLocation()
        {
            // Coordenada do prefeitura sé
            return new Location(-23.54860, -46.63920);
        }

        /// <summary>
        /// Only null or empty fields fail, plus a Number of exactly "0"; a Number of " " passes.
        /// </summary>
        public static bool ValidateAddress(AddressModel address)
        {
            if (address == null)
                return false;
            if (string.IsNullOrEmpty(address.Address))
                return false;
            if (string.IsNullOrEmpty(address.Number))
                return false;
            if (address.Number.Equals("0"))
                return false;
            if (string.IsNullOrEmpty(address.City))
                return false;
            if (string.IsNullOrEmpty(address.Neighborhood))
                return false;
            if (string.IsNullOrEmpty(address.ZipCode))
                return false;
            return true;
        }
    }
}
