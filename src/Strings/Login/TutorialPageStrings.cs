/*
 * Title and body text for each of the three tutorial slides: a welcome, how to file a request, and
 * how to follow requests by protocol number.
 */
namespace CynoTo.Strings.Login
{
    /// <summary>
    /// Titles and texts of the three tutorial slides.
    /// </summary>
    public static class TutorialPageStrings
    {
        public const string LabelTitleTutorialHomeStrings = "Bem-vindo!";
        /// <summary>
        /// Names the same municipality as ErrorStrings.LocationOutsideOfCity.
        /// </summary>
        public const string LabelTipsHomeDetailStrings = "Os serviços da Prefeitura de Vila Modelo na palma da sua mão.";
        public const string LabelTitleTutorialPrimaryStrings = "Faça sua solicitação";
        public const string LabelTipsPrimaryDetailStrings = "Escolha o serviço, marque o local no mapa, descreva o problema e anexe fotos.";
        public const string LabelTitleTutorialSencondStrings = "Acompanhe seus pedidos";
        public const string LabelTipsSecondDetailStrings = "Veja a situação de cada solicitação pelo número de protocolo.";
    }
}
