/*
 * Pairs a request's protocol and status values with their display strings.
 */
namespace CynoTo.Models.Request
{
    public class MyRequestListFormatterModel
    {
        public string ProtocolString { get; set; }
        public int Protocol { get; set; }
        public string StatusString { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Copies its four arguments into a new instance one for one. It applies no formatting or
        /// checks, so null strings stay null.
        /// </summary>
        public static MyRequestListFormatterModel GetMyRequestListFormatter(string protocolString, int protocol, string statusString, string status)
        {
            return new MyRequestListFormatterModel()
            {
                ProtocolString = protocolString,
                Protocol = protocol,
                StatusString = statusString,
                Status = status
            };
        }
    }
}
