namespace CynoTo.Strings.Home
{
    /// <summary>
    /// Greetings of the home page; the user's name and "!" follow them.
    /// </summary>
    public static class HomeRequestPageStrings
    {
        public const string Morning = "Bom dia, ";
        public const string Afternoon = "Boa tarde, ";
        public const string Night = "Boa noite, ";
    }
}
