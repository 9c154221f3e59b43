namespace CynoTo.Models.More
{
    /// <summary>
    /// The user's evaluation of the app: a rating from 1 to 5 and an optional comment.
    /// </summary>
    public class SurveyModel
    {
        public int rating { get; set; }
        public string comment { get; set; }
    }
}
