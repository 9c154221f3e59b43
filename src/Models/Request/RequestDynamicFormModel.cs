/*
 * The form id and HTML returned by RequestFormService.GetRequestDynamicForm.
 */
namespace CynoTo.Models.Request
{
    public class RequestDynamicFormModel
    {
        public int IdForm { get; set; }
        public string HtmlForm { get; set; }
    }
}
