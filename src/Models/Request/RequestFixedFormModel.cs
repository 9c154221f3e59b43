/*
 * The form id, anonymity flag and content returned by GetRequestFixedForm and GetContentInfo.
 */
namespace CynoTo.Models.Request;

public class RequestFixedFormModel
{
    public int idForm { get; set; }

    public bool anonymous { get; set; }

    public string Content { get; set; }
}
