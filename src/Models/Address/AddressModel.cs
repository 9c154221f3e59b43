using System.ComponentModel;
using CynoTo.Helpers;

namespace CynoTo.Models.Address
{
    #nullable disable
    /// <summary>
    /// An address as both geocoding and the form use it. PropertyChanged is declared but never
    /// raised, so bindings do not see later edits.
    /// </summary>
    public class AddressModel : INotifyPropertyChanged
    {
        public string Address { get; set; }
        public string Number { get; set; }
        public string ZipCode { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Description { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool Selected { get; set; }
        public bool IsEditing { get; set; }
        public bool IsEditingNumber { get; set; }
        public int Id { get; set; }

        public AddressModel()
        {
            Selected = false;
            // New addresses start in editing mode and unselected.
            IsEditing = true;
        }

        public string AddressJoin
        {
            get
            {
                // Two-line display format: "street, number" here and "neighbourhood - city/state"
                // below.
                return $"{Address}, {Number}";
            }
        }

        public string Neighbourhood
        {
            get
            {
                return $"{Neighborhood} - {City}/{State}";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
