/*
 * Client metadata carried on RequestModel.Metadados and serialized along with that request.
 */
namespace CynoTo.Models.Request
{
    public class MetadataModel
    {
        public string userIp { get; set; }
        public string platform { get; set; }
        public string build { get; set; }
        public string version { get; set; }
    }
}
