namespace CynoTo.Models.More
{
    /// <summary>
    /// A service channel reached by phone; number is what the dialer opens.
    /// </summary>
    public class ChannelModel
    {
        public string name { get; set; }
        public string number { get; set; }
    }
}
