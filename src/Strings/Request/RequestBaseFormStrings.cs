namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Texts of the request description form.
    /// </summary>
    public static class RequestBaseFormStrings
    {
        public const string AtencaoText = "Atenção";
        public const string DescriptionMessage = "Descreva sua solicitação antes de continuar.";
        public const string OkText = "OK";
    }
}
