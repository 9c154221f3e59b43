/*
 * Captions for the credentials step of sign-up: e-mail and password entries, each with a
 * confirmation entry, the register button, and labels for the privacy policy and terms of use.
 */
namespace CynoTo.Strings.Login
{
    /// <summary>
    /// Texts of the second sign-up page (e-mail and password).
    /// </summary>
    public static class SecondSignupPageStrings
    {
        public const string LabelTitleStrings = "Cadastro";
        public const string LabelTipsStrings = "Informe seu e-mail e crie uma senha de acesso.";
        public const string EntryEmailStrings = "E-mail";
        public const string EntryConfirmEmailStrings = "Confirme o e-mail";
        /// <summary>
        /// The six-character minimum stated here also appears in ValidatorMessages.InvalidPassword.
        /// </summary>
        public const string EntryPasswordStrings = "Senha (mínimo de 6 caracteres)";
        public const string EntryConfirmPasswordStrings = "Confirme a senha";
        /// <summary>
        /// Despite the name, this caption is the final register action, not a step forward.
        /// </summary>
        public const string ButtonNextStrings = "Cadastrar";
        public const string LabelPrivacityStrings = "Política de privacidade";
        public const string LabelThermsStrings = "Termos de uso";
    }
}
