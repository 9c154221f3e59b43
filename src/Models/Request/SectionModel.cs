/*
 * One section entry: id, description, type, image URL and introduction text.
 */
namespace CynoTo.Models.Request
{
    public class SectionModel
    {
        public int id { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string urlImage { get; set; }
        public string introduction { get; set; }
    }
}
