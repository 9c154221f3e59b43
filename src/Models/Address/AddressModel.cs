/*
 * Holds one address as returned by the address lookup endpoints, with coordinates, selection and
 * editing flags and an Id. Three read-only properties build display text from the stored parts
 * each time they are read. A null part becomes empty text in the result.
 */
using System.ComponentModel;
using CynoTo.Helpers;

namespace CynoTo.Models.Address
{
    #nullable disable
    public class AddressModel : INotifyPropertyChanged
    {
        public string Address { get; set; }
        public string Number { get; set; }
        public string ZipCode { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Description { get; set; }
        public string Complement { get; set; }
        public string Reference { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Formatted { get; set; }
        public bool Selected { get; set; }
        public bool IsEditing { get; set; }
        public bool IsEditingNumber { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// A new instance starts unselected and in editing mode.
        /// </summary>
        public AddressModel()
        {
            Selected = false;
            IsEditing = true;
        }

        /// <summary>
        /// For example, Address "Rua A" and Number "12" give "Rua A, 12". With both parts null the
        /// result is ", ".
        /// </summary>
        public string AddressJoin
        {
            get
            {
                return $"{Address}, {Number}";
            }
        }

        /// <summary>
        /// Builds "Neighborhood - City/State", for example "Centro - Town/ST".
        /// </summary>
        public string Neighbourhood
        {
            get
            {
                return $"{Neighborhood} - {City}/{State}";
            }
        }

        /// <summary>
        /// Gives the same text as AddressJoin, built by concatenation instead of interpolation.
        /// </summary>
        public string SimpleAddress
        {
            get
            {
                return Address + ", " + Number;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
