namespace CynoTo.Models.Configuration
{
    /// <summary>
    /// The app configuration the server publishes: the current version for each store.
    /// </summary>
    public class AppConfigurationModel
    {
        public string AndroidVersion { get; set; }
        public string IosVersion { get; set; }
    }
}
