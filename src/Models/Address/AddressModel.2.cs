namespace CynoTo.Models.Address
{
    public class AddressModel
    {
        public string? Address { get; set; }
        public string? Neighborhood { get; set; }
        public string? City { get; set; }
        public string? State { get; set; }
        public string? ZipCode { get; set; }
        public string? Number { get; set; }
        public string? Reference { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string? Formatted { get; set; }

        /// <summary>
        /// Joins street and number with a comma; a null part becomes empty, so a missing number
        /// yields "Street, ".
        /// </summary>
        public string SimpleAddress
        {
            get
            {
                return Address + ", " + Number;
            }
        }
    }
}
