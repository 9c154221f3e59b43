/*
 * A section name with a string id and an integer ordem value.
 */
namespace CynoTo.Models.Request
{
    public class SectionModelOrder
    {
        public string id { get; set; }
        public string name { get; set; }
        public int ordem { get; set; }
    }
}
