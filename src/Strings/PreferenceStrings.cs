namespace CynoTo.Strings
{
    /// <summary>
    /// Keys of the values kept in Preferences.
    /// </summary>
    public static class PreferenceStrings
    {
        /// <summary>
        /// Signed-in user as JSON.
        /// </summary>
        public const string User = "User";
        /// <summary>
        /// App-configuration response as JSON.
        /// </summary>
        public const string Configuration = "Configuration";
        /// <summary>
        /// "true" once the tutorial has been seen.
        /// </summary>
        public const string Tutorial = "Tutorial";
    }
}
