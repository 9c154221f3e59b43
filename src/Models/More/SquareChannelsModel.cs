namespace CynoTo.Models.More
{
    /// <summary>
    /// A service square (in-person attendance point) with its address and phone.
    /// </summary>
    public class SquareChannelsModel
    {
        public string name { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
    }
}
