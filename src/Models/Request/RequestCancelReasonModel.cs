/*
 * One cancellation reason returned by RequestCancelService.GetReasons, with its DeafaultAnswer
 * text.
 */
namespace CynoTo.Models.Request;

public class RequestCancelReasonModel
{
    public int Id { get; set; }
    public string Reason { get; set; }
    public string DeafaultAnswer { get; set; }
}
