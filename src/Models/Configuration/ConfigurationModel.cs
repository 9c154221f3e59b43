/*
 * Builds the app's service configuration by binding two required configuration sections into typed
 * objects.
 */
using Microsoft.Extensions.Configuration;

namespace CynoTo.Models.Configuration
{
    public class ConfigurationModel
    {
        public BaseService BaseService { get; set; }

        public BaseServicesEndpoints BaseServicesEndpoints { get; set; }

        /// <summary>
        /// GetRequiredSection throws InvalidOperationException when either section is missing; the
        /// sections are read again on each call, with no caching.
        /// </summary>
        public static ConfigurationModel GetConfiguration(IConfiguration configuration)
        {
            var baseService = configuration.GetRequiredSection("BaseService").Get<BaseService>();
            var baseServiceEndpoints = configuration.GetRequiredSection("BaseServicesEndpoints").Get<BaseServicesEndpoints>();

            return new ConfigurationModel {
                BaseService = baseService,
                BaseServicesEndpoints = baseServiceEndpoints
            };
        }
    }
}
