/*
 * The payload that RequestCancelService.CancelRequest serializes and posts to cancel a request.
 */
namespace CynoTo.Models.Request
{
    public class CancelRequestModel
    {
        public string IdRequest { get; set; }
        public string Reason { get; set; }
        public string ReasonDetail { get; set; }
    }
}
