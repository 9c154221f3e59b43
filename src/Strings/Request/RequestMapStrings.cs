namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Texts of the request map.
    /// </summary>
    public static class RequestMapStrings
    {
        /// <summary>
        /// Shown in place of the address until one is chosen.
        /// </summary>
        public const string TempAddressText = "Selecione o local no mapa";
    }
}
