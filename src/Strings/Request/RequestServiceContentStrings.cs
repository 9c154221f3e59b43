namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Texts of the service content page.
    /// </summary>
    public static class RequestServiceContentStrings
    {
        public const string Continue = "Continuar";
        public const string ButtonContinue = "Continuar";
        public const string ButtonContinueDescription = "Avança para a próxima etapa da solicitação.";
    }
}
