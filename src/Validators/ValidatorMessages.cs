/*
 * Inline messages for the name, CPF, e-mail, password and phone fields, plus the messages shown
 * when a confirmation field does not match.
 */
namespace CynoTo.Validators
{
    /// <summary>
    /// Error messages of the sign-up and password-recovery field validators.
    /// </summary>
    public static class ValidatorMessages
    {
        public const string InvalidName = "Informe o nome completo (nome e sobrenome).";
        /// <summary>
        /// This is shorter than ErrorStrings.InvalidCPF, which also tells the user to check the
        /// number.
        /// </summary>
        public const string InvalidCpf = "CPF inválido.";
        public const string InvalidEmail = "E-mail inválido.";
        /// <summary>
        /// Keep this minimum in step with SecondSignupPageStrings.EntryPasswordStrings.
        /// </summary>
        public const string InvalidPassword = "A senha deve ter no mínimo 6 caracteres.";
        public const string DiferentEmail = "Os e-mails informados não são iguais.";
        public const string DiferentPassword = "As senhas informadas não são iguais.";
        public const string InvalidPhone = "Telefone inválido. Informe o DDD e o número.";
    }
}
