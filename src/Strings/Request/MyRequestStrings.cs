namespace CynoTo.Strings.Request
{
    /// <summary>
    /// Labels of the "my requests" list; Smart.Format puts each in front of its value.
    /// </summary>
    public static class MyRequestStrings
    {
        public const string Protocol = "Protocolo:";
        public const string Status = "Situação:";
    }
}
