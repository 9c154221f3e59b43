/*
 * Holds Portuguese constant texts. The generic titles and button captions serve any alert; the
 * later entries explain location, camera and phone permission requests, a denied permission, an
 * incomplete address and an invalid CPF.
 */
namespace CynoTo.Strings
{
    /// <summary>
    /// Alert titles, button captions and permission messages shown through AlertHelper.
    /// </summary>
    public static class AlertStrings
    {
        public const string GeneralErrorTitle = "Erro";
        public const string GeneralAttentionTitle = "Atenção";
        public const string DisplayOkButton = "OK";
        public const string DisplayYesButton = "Sim";
        public const string DisplayNoButton = "Não";
        public const string CancelAction = "Cancelar";
        public const string DisplayEnterButton = "Entrar";
        public const string DisplayPasswordButton = "Recuperar senha";
        /// <summary>
        /// Shown once a permission has been denied; the text tells the user to allow access in the
        /// device settings.
        /// </summary>
        public const string PermissionRefused = "A permissão foi negada. Para usar este recurso, autorize o acesso nas configurações do aparelho.";
        public const string AskingLocationPermission = "O aplicativo precisa acessar sua localização para indicar o local da solicitação.";
        public const string AskingCameraPermission = "O aplicativo precisa acessar a câmera para tirar fotos da solicitação.";
        public const string DisplayPhonePermission = "O aplicativo precisa desta permissão para continuar.";
        /// <summary>
        /// The text asks whether to fill in the address data again, so it is a question rather than
        /// a plain notice.
        /// </summary>
        public const string AddressError = "O endereço está incompleto. Deseja preencher os dados novamente?";
        /// <summary>
        /// This has the same text as ErrorStrings.InvalidCPF, but the two are separate constants,
        /// so editing one leaves the other unchanged.
        /// </summary>
        public const string InvalidCPF = "CPF inválido. Verifique o número informado.";
    }
}
