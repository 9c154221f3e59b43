namespace CynoTo.Models.More
{
    /// <summary>
    /// One question with its answer.
    /// </summary>
    public class QnaModel
    {
        public string question { get; set; }
        public string answer { get; set; }
    }
}
