/*
 * Registers global Shell routes, each named with the same literal text as its page type, so that
 * relative GoToAsync calls such as ShellNavigationHelper.GoTo can create these pages. Global
 * routes like these are pushed onto the navigation stack. Shell does not accept them as targets of
 * the absolute "//" form used by NewMainPage and NewMainPageAsync.
 */
using CynoTo.Models.More;
using CynoTo.View.Home;
using CynoTo.View.Login;
using CynoTo.View.More;
using CynoTo.View.Request;
using CynoTo.Views.Login;
using CynoTo.Views.Request;

namespace CynoTo.Helpers
{
    public class RoutingHelper
    {
        /// <summary>
        /// Each route string is written out as a literal rather than taken from the type, so
        /// renaming a page class leaves the old route name in place. Callers navigating by that
        /// name keep working, but a new name would need the string changed here as well.
        /// </summary>
        public static void SetRoutes()
        {
            // These routes exist only after SetRoutes has run. Navigating to one of these names
            // before that finds no matching route, and GoToAsync fails.
            Routing.RegisterRoute("OthersChannelsView", typeof(OthersChannelsView));
            Routing.RegisterRoute("SquaresChannelsView", typeof(SquaresChannelsView));
            Routing.RegisterRoute("QnaView", typeof(QnaView));
            Routing.RegisterRoute("LoginPortalView", typeof(LoginPortalView));
            Routing.RegisterRoute("IntroductionPageView", typeof(IntroductionPageView));
            Routing.RegisterRoute("LoginGovBrPageView", typeof(LoginGovBrPageView));
            Routing.RegisterRoute("RecoverPasswordPageView", typeof(RecoverPasswordPageView));
            Routing.RegisterRoute("HomeRequestPageView", typeof(HomeRequestPageView));
            Routing.RegisterRoute("MoreHomePageView", typeof(MoreHomePageView));
            Routing.RegisterRoute("DescomplicaPageView", typeof(DescomplicaPageView));
            Routing.RegisterRoute("PolicyOfPrivacyPageView", typeof(PolicyOfPrivacyPageView));
            Routing.RegisterRoute("TermsOfUsePageView", typeof(TermsOfUsePageView));
            Routing.RegisterRoute("AboutAppPageView", typeof(AboutAppPageView));
            Routing.RegisterRoute("EvaluateAppPageView", typeof(EvaluateAppPageView));
            Routing.RegisterRoute("MyRequestView", typeof(MyRequestView));
            Routing.RegisterRoute("RequestDetails", typeof(RequestDetails));
            Routing.RegisterRoute("ProfileView", typeof(ProfileView));
            Routing.RegisterRoute("ComplementRequest", typeof(ComplementRequest));
            Routing.RegisterRoute("SuccessComplementRequest", typeof(SuccessComplementRequest));
            Routing.RegisterRoute("CancelRequest", typeof(CancelRequest));
            Routing.RegisterRoute("AnnexRequestPageView", typeof(AnnexRequestPageView));
            Routing.RegisterRoute("TutorialPageView", typeof(TutorialPageView));
            Routing.RegisterRoute("TopRequestView", typeof(TopRequestView));
            Routing.RegisterRoute("RequestMapView", typeof(RequestMapView));
            Routing.RegisterRoute("RequestBaseFormView", typeof(RequestBaseFormView));
            Routing.RegisterRoute("SaveRequestView", typeof(SaveRequestView));
            Routing.RegisterRoute("MultiRequestView", typeof(MultiRequestView));
            Routing.RegisterRoute("RequestDynamicFormView", typeof(RequestDynamicFormView));
            Routing.RegisterRoute("RequestContentView", typeof(RequestContentView));
            Routing.RegisterRoute("FirstSignupPageView", typeof(FirstSignupPageView));
            Routing.RegisterRoute("SecondSignupPageView", typeof(SecondSignupPageView));
            Routing.RegisterRoute("FinishSignupPageView", typeof(FinishSignupPageView));
            Routing.RegisterRoute("RequestServiceContentView", typeof(RequestServiceContentView));
        }
    }
}
