/*
 * Settings class filled by configuration binding from the BaseServicesEndpoints section in
 * ConfigurationModel.GetConfiguration. It holds one string property per service endpoint or login
 * setting.
 */
namespace CynoTo.Models.Configuration
{
    /// <summary>
    /// Binding matches property names to configuration keys, so a renamed property needs a matching
    /// key in settings, and any key absent from the section leaves its property null.
    /// </summary>
    public class BaseServicesEndpoints
    {
        public string RequestType { get; set; }
        public string RequestDynamicForm { get; set; }
        public string RequestBaseForm { get; set; }
        public string SearchAddressByLatLong { get; set; }
        public string ContentService { get; set; }
        public string SearchAddress { get; set; }
        public string MyRequestsList { get; set; }
        public string RequestDetails { get; set; }
        public string RequestCancel { get; set; }
        public string RequestCancelReasons { get; set; }
        public string SaveRequest { get; set; }
        public string SaveFile { get; set; }
        public string Login { get; set; }
        public string SignUp { get; set; }
        public string PersonByEmail { get; set; }
        public string PersonByCpf { get; set; }
        public string UpdatePerson { get; set; }
        public string UpdateProfileImage { get; set; }
        public string PasswordRecovery { get; set; }
        public string ComplementRequest { get; set; }
        public string MorePolicy { get; set; }
        public string MoreDescomnplica { get; set; }
        public string MoreTermsOfService { get; set; }
        public string MoreQna { get; set; }
        public string MoreSquareChannels { get; set; }
        public string MoreOtherChannels { get; set; }
        public string MoreSurvey { get; set; }
        public string HistoricList { get; set; }
        public string AppLogout { get; set; }
        public string LoginGovBr { get; set; }
        public string LogoutGovBr { get; set; }
        public string LoginGovBrMobile { get; set; }
        public string AppLoginCallback { get; set; }
        /// <summary>
        /// This name and MoreDescomnplica are matched against configuration keys exactly as spelled
        /// here, apart from letter case.
        /// </summary>
        public string AppLoginbackScheme { get; set; }
        public string ResolveConflictUser { get; set; }
        public string RequestDefaultToken { get; set; }
        public string AutoComplete { get; set; }
        public string GetRequestData { get; set; }
        public string InfoContent { get; set; }
        public string AppConfiguration { get; set; }
    }
}
