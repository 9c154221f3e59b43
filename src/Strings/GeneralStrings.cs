namespace CynoTo.Strings
{
    /// <summary>
    /// Texts and keys shared by many screens.
    /// </summary>
    public static class GeneralStrings
    {
        public const string Loading = "Carregando...";
        /// <summary>
        /// Preferences key of the signed-in user; must equal PreferenceStrings.User.
        /// </summary>
        public const string User = PreferenceStrings.User;
    }
}
