/*
 * The body that RequestSaveService.SaveComplement serializes and posts to add text and
 * attachments.
 */
using System.Collections.Generic;

namespace CynoTo.Models.Request;

public class ComplementRequestModel
{
    public string description { get; set; }
    public List<string> attachmentList { get; set; }
    public int requestId { get; set; }
}
