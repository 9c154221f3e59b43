/*
 * One attachment entry for display: a title, a type label and two image sources.
 */
namespace CynoTo.Models.Request
{
    public class AnnexModel
    {
        public string Title { get; set; }
        public string TipoAnexo { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource ImageEye { get; set; }
    }
}
