namespace CynoTo.Models.Configuration
{
    /// <summary>
    /// The "BaseService" configuration section: where the backend lives.
    /// </summary>
    public class BaseService
    {
        public string BaseUrl { get; set; }
    }
}
