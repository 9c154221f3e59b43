namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Texts of the service content and dynamic form pages.
    /// </summary>
    public static class RequestDynamicFormStrings
    {
        /// <summary>
        /// Accessibility name of the web view that shows the service content.
        /// </summary>
        public const string FormTitleAcessibilityNameStrings = "Informações do serviço";
    }
}
