/*
 * Portuguese constant messages grouped by topic: service failures, login, sign-up conflicts with
 * an existing CPF or e-mail, CPF checks, map location and address, attachments and permissions,
 * and loading or saving a request.
 */
namespace CynoTo.Strings
{
    /// <summary>
    /// Error messages thrown by services and helpers or shown in alerts.
    /// </summary>
    public static class ErrorStrings
    {
        /// <summary>
        /// ConfigurationService and ContentService throw this for every non-success response.
        /// </summary>
        public const string GeneralServiceError = "Não foi possível concluir a operação. Tente novamente mais tarde.";
        public const string FillAllFilds = "Preencha todos os campos.";
        public const string LoginFail = "CPF ou senha incorretos.";
        public const string LoginGeneralFail = "Não foi possível entrar. Tente novamente mais tarde.";
        /// <summary>
        /// string.Format pattern: {0} is the censored e-mail, {1} the formatted CPF.
        /// </summary>
        public const string CpfEmailAlreadyExists = "O CPF {1} já está cadastrado com o e-mail {0}. Deseja entrar ou recuperar a senha?";
        /// <summary>
        /// CpfAlreadyExists and EmailAlreadyExists are short, placeholder-free forms;
        /// CpfEmailAlreadyExists is the variant that takes the e-mail and CPF values.
        /// </summary>
        public const string CpfAlreadyExists = "Este CPF já está cadastrado.";
        public const string EmailAlreadyExists = "Este e-mail já está cadastrado.";
        /// <summary>
        /// This has the same text as AlertStrings.InvalidCPF; changing one does not change the
        /// other.
        /// </summary>
        public const string InvalidCPF = "CPF inválido. Verifique o número informado.";
        public const string LocationError = "Não foi possível localizar o endereço. Tente novamente.";
        /// <summary>
        /// The municipality's name is written into this text.
        /// </summary>
        public const string LocationOutsideOfCity = "O local escolhido fica fora de Vila Modelo. Escolha um local dentro do município.";
        /// <summary>
        /// Reports an address found without a number and asks the user to pick a more precise point
        /// on the map.
        /// </summary>
        public const string AddressWithoutNumber = "O endereço encontrado não tem número. Escolha um ponto mais preciso no mapa.";
        public const string ImageNotSelected = "Nenhuma imagem foi selecionada.";
        public const string FileNotSelected = "Nenhum arquivo foi selecionado.";
        public const string CameraNotAvailable = "A câmera não está disponível neste aparelho.";
        public const string PermissionsNotGranted = "Permissão não concedida. Autorize o acesso nas configurações do aparelho.";
        /// <summary>
        /// Worded as a confirmation before the user leaves for an external site.
        /// </summary>
        public const string RedirectMessage = "Você será redirecionado para um site externo. Deseja continuar?";
        public const string RequestDetailError = "Não foi possível carregar os detalhes da solicitação.";
        /// <summary>
        /// Asks whether to try again, so the alert that shows it needs two answers.
        /// </summary>
        public const string RequestSaveError = "Não foi possível enviar sua solicitação. Deseja tentar novamente?";
    }
}
