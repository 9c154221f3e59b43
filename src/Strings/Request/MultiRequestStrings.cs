namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Texts of the service list.
    /// </summary>
    public static class MultiRequestStrings
    {
        /// <summary>
        /// Title at the root level, where no section is chosen.
        /// </summary>
        public const string Title = "Serviços";
    }
}
