/*
 * The request that RequestSaveService.SaveRequest serializes with default Newtonsoft settings and
 * posts. The server answers with the new numeric id.
 */
using CynoTo.Helpers;
using CynoTo.Models.Address;
using Newtonsoft.Json;

namespace CynoTo.Models.Request
{
    public class RequestModel
    {
        public string Description { get; set; }
        public string RequestTypeName { get; set; }
        public int RequestTypeId { get; set; }
        public int RequestFormId { get; set; }
        public string RequestFormUrlResult { get; set; }
        /// <summary>
        /// Because this is nullable, an unset user is sent as null rather than 0.
        /// </summary>
        public int? IdUser { get; set; }
        /// <summary>
        /// Serialized with every public property of AddressModel, including computed ones such as
        /// AddressJoin and the Selected and IsEditing flags.
        /// </summary>
        public AddressModel Address { get; set; }
        public List<string> AttachmentList { get; set; }
        public List<string> LocalAttachmentList { get; set; }
        public bool HasDynamicForm { get; set; }
        public bool NoDetail { get; set; }
        public bool hasMap { get; set; }
        public bool Sigilo { get; set; }
        public string Content { get; set; }
        public bool IsAllowAnnonymous { get; set; }
        public bool HasMap {  get; set; }
        public bool HasContent { get; set; }
        public string ContentString {  get; set; }
        public string HtmlString { get; set; }
        public bool Sigilous { get; set; }
        /// <summary>
        /// Sent under the JSON key "Metadados" with the MetadataModel fields nested inside.
        /// </summary>
        public MetadataModel Metadados { get; set; }
        
    }
}
