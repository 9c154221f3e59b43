/*
 * Captions for the personal-data step of sign-up: the title and hint, placeholders for full name,
 * optional social name, CPF and birth date, and the button that moves on.
 */
namespace CynoTo.Strings.Login
{
    /// <summary>
    /// Texts of the first sign-up page (personal data).
    /// </summary>
    public static class FirstSignupPageStrings
    {
        public const string LabelTitleStrings = "Cadastro";
        public const string LabelTipsStrings = "Informe seus dados pessoais para criar sua conta.";
        public const string EntryFullNameStrings = "Nome completo";
        public const string EntrySocialNameStrings = "Nome social (opcional)";
        public const string EntryCPFStrings = "CPF";
        public const string EntryBirthDateStrings = "Data de nascimento";
        /// <summary>
        /// The second step's button of the same name reads as the final register action.
        /// </summary>
        public const string ButtonNextStrings = "Próximo";
    }
}
