/*
 * Request type settings deserialized by RequestFormService.GetAllRequestData. They include the
 * map, dynamic form and content switches, the form id and HTML, and the Anonymous and Sigilous
 * flags.
 */
namespace CynoTo.Models.Request
{
    public class RequestDataModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool HasMap { get; set; }
       
        public bool HasDynamicForm { get; set; }
        
        public int IdDynamicForm { get; set; }

        public string HtmlForm { get; set; }
        
        public bool Anonymous { get; set; }
        
        public bool Sigilous { get; set; }
        
        public bool HasContent { get; set; }
        
        public string Content { get; set; }
       
    }
}
