/*
 * One request type as listed by RequestTypeServices.GetRequestType.
 */
using System.Net.NetworkInformation;
using CynoTo.Strings;

namespace CynoTo.Models.Request
{
    public class TopRequestModel
    {
        private string _name;

        public int id { get; set; }
        public string name
        {

            get
            {
                // Returns the stored name uppercased on every read, so "Street light" reads as
                // "STREET LIGHT". Reading it throws when the name is null.
                return _name.ToUpper();
            }
            set
            {
                _name = value;
            }
        }
        public string urlImage { get; set; }
        public bool hasDynamicForm { get; set; }
        public int order { get; set; }
        public string externalUri { get; set; }
        public bool hasMap { get; set; }
    }
}
