/*
 * Checks the signed-in home page and the pages under "Mais": the greeting by hour, the store
 * prompt when the server reports another Android version, the buttons, the chat and dial links,
 * the Q&A search, and the evaluation that reaches the server. Each test boots Maria's phone
 * through the base class and reads screen text, the current page type, or the links and numbers
 * the phone recorded. The version tests change the server's shared configuration and put it back
 * in a finally block, so a failing assertion never leaves other tests facing a different version.
 */
using Xunit;

namespace CynoTo.Tests;

/// <summary>The home page and the "more" pages, with Maria signed in.</summary>
public class HomeTests(ServerFixture server) : AppTest(server)
{
    const string Store = "https://play.google.com/store/apps/details?id=com.example.citizenapp";

    /// <summary>
    /// Mirrors the app's greeting rule. Hours 13 to 17 give afternoon, 18 to 23 give night, and 0
    /// to 12 give morning. At 12:59 the result is "Bom dia, ", and at 13:00 it is "Boa tarde, ".
    /// </summary>
    static string Greeting() => DateTime.Now.Hour switch { > 12 and <= 17 => "Boa tarde, ", >= 18 => "Boa noite, ", _ => "Bom dia, " };

    [Fact]
    public void GreetsByTheHourWithTheSocialNameElseTheName()
    {
        Assert.Contains(Greeting() + "Maria da Silva!", BootSignedIn());
        // The stored user JSON is edited and the app relaunched, so the greeting prefers the
        // social name when it is present.
        phone.Preferences["User"] = phone.Preferences["User"].Replace("\"socialName\":null", "\"socialName\":\"Mari\"");
        phone.Relaunch();
        Assert.Contains(Greeting() + "Mari!", phone.Screen());
    }

    [Fact]
    public void NewerServerVersionAsksForTheStoreUntilTheVersionsAgree()
    {
        // The configuration object belongs to the server and is shared by every test.
        var config = server.Data.AppConfiguration;
        var current = config.AndroidVersion;
        Assert.DoesNotContain("diálogo", BootSignedIn());
        Assert.Null(Hud);
        try
        {
            // "1.1" is newer than the app's 1.0, so the outdated-app dialog appears. Going to the
            // store keeps it up while the versions still differ.
            config.AndroidVersion = "1.1";
            phone.Relaunch();
            Assert.Contains("Aplicativo desatualizado", phone.Screen());
            Assert.Contains("Aplicativo desatualizado", Tap("Ir para a loja"));
            config.AndroidVersion = current;
            // Once the versions agree, the next tap leaves no dialog. Both taps opened the store
            // link.
            Assert.DoesNotContain("diálogo", Tap("Ir para a loja"));
            Assert.Equal([Store, Store], phone.Opened);
        }
        finally
        {
            config.AndroidVersion = current;
        }
    }

    /// <summary>
    /// An older version and text that does not read as a version both leave the app silent, with no
    /// link opened.
    /// </summary>
    [Theory]
    [InlineData("0.9")]
    [InlineData("versão nova")]
    public void OlderOrUnreadableServerVersionAsksNothing(string version)
    {
        var config = server.Data.AppConfiguration;
        var current = config.AndroidVersion;
        try
        {
            config.AndroidVersion = version;
            Assert.DoesNotContain("diálogo", BootSignedIn());
            Assert.Empty(phone.Opened);
        }
        finally
        {
            config.AndroidVersion = current;
        }
    }

    [Fact]
    public void ButtonsReachTheirPages()
    {
        BootSignedIn();
        // "Nova solicitação" is visited again at the end, after the other round-trips through
        // "back".
        foreach (var (button, page) in new[] { ("Nova solicitação", "TopRequestView"), ("Minhas solicitações", "MyRequestView"),
            ("Todos os serviços", "MultiRequestView"), ("Perfil", "ProfileView"), ("Mais", "MoreHomePageView"), ("Nova solicitação", "TopRequestView") })
        {
            Tap(button);
            Assert.Equal(page, phone.Page.GetType().Name);
            Do("back");
        }
    }

    [Fact]
    public void ChatOpensItsLink()
    {
        BootSignedIn();
        Tap("Chat de atendimento");
        Assert.StartsWith("https://api.whatsapp.com/send?phone=", Assert.Single(phone.Opened));
    }

    [Fact]
    public void MoreReachesItsPages()
    {
        BootSignedIn();
        Tap("Mais");
        foreach (var (button, page) in new[] { ("Perguntas frequentes", "QnaView"), ("Praças de atendimento", "SquaresChannelsView"),
            ("Outros canais", "OthersChannelsView"), ("Descomplica", "DescomplicaPageView"), ("Política de privacidade", "PolicyOfPrivacyPageView"),
            ("Termos de uso", "TermsOfUsePageView"), ("Sobre o aplicativo", "AboutAppPageView"), ("Avalie o aplicativo", "EvaluateAppPageView") })
        {
            Tap(button);
            Assert.Equal(page, phone.Page.GetType().Name);
            Do("back");
        }
    }

    [Fact]
    public void QnaSearchIgnoresCaseOnQuestionOrAnswerAndEmptyRestores()
    {
        BootSignedIn();
        Tap("Mais");
        Tap("Perguntas frequentes");
        // Typing alone does not filter; the trailing "!" completes the entry and runs the search.
        string Search(string text)
        {
            Type("Buscar", text);
            return Do(phone.N("Buscar") + "!");
        }
        // "PROTOCOLO" in capitals matches only an answer's text, "Tempo" matches only a question,
        // and an empty search brings every item back.
        var byAnswer = Search("PROTOCOLO");
        Assert.Contains("Como acompanho minha solicitação?", byAnswer);
        Assert.DoesNotContain("Quanto tempo", byAnswer);
        var byQuestion = Search("Tempo");
        Assert.Contains("Quanto tempo leva uma poda?", byQuestion);
        Assert.DoesNotContain("Como acompanho", byQuestion);
        var all = Search("");
        Assert.Contains("Como acompanho", all);
        Assert.Contains("Posso pedir sem me identificar?", all);
        Assert.Contains("Quanto tempo", all);
    }

    [Fact]
    public void ChoosingASquareOrChannelShowsTheNoticeThenDials()
    {
        BootSignedIn();
        Tap("Mais");
        Tap("Praças de atendimento");
        // Choosing a square or channel shows the redirect notice first. The number is dialed only
        // after OK, and phone.Dialed accumulates across both choices.
        Assert.Contains("Você será redirecionado", Tap("Praça de Atendimento Jardim Aurora"));
        Assert.Empty(phone.Dialed);
        Tap("OK");
        Assert.Equal(["(11) 3333-2000"], phone.Dialed);
        Do("back");
        Tap("Outros canais");
        Assert.Contains("Você será redirecionado", Tap("Ouvidoria"));
        Tap("OK");
        // The channel's number is dialed as stored, with no mask.
        Assert.Equal(["(11) 3333-2000", "1133334000"], phone.Dialed);
    }

    [Fact]
    public void DescomplicaShowsTheServerTextAndAboutTheVersionAndBuild()
    {
        BootSignedIn();
        Tap("Mais");
        Assert.Contains(server.Data.Descomplica, Tap("Descomplica"));
        Do("back");
        // The about page shows the app's version and build.
        Assert.Contains("Versão: 1.0\nBuild: 1", Tap("Sobre o aplicativo"));
    }

    [Fact]
    public void EvaluationIsStoredOnTheServer()
    {
        // The GUID makes the comment unique, so Single finds this run's survey among earlier ones.
        var comment = "Muito prático " + Guid.NewGuid();
        BootSignedIn();
        Tap("Mais");
        Tap("Avalie o aplicativo");
        Tap("(4)");
        Type("Comentário", comment);
        Assert.Contains("Obrigado!", Tap("Enviar"));
        Tap("OK");
        Assert.Equal("MoreHomePageView", phone.Page.GetType().Name);
        // The lock guards the survey list against the server's request threads.
        lock (server.Data)
            Assert.Equal(4, server.Data.Surveys.Single(s => s.Comment == comment).Rating);
    }
}
