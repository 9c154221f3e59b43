using Xunit;

namespace CynoTo.Tests;

public class MoreTests(ServerFixture server) : AppTest(server)
{
    string OpenMore()
    {
        BootSignedIn();
        return Tap("Mais");
    }

    [Fact]
    public void MoreMenuReachesEachOfItsPages()
    {
        OpenMore();
        foreach (var (button, title) in new[] {
            ("Perguntas frequentes", "== Perguntas frequentes"), ("Praças de atendimento", "== Praças de atendimento"),
            ("Outros canais", "== Outros canais"), ("Descomplica", "== Descomplica"),
            ("Política de privacidade", "PolicyOfPrivacyPageView"), ("Termos de uso", "TermsOfUsePageView"),
            ("Sobre o aplicativo", "== Sobre o aplicativo"), ("Avalie o aplicativo", "== Avalie o aplicativo") })
        {
            Assert.Contains(title, Tap(button));
            Assert.Contains("== Mais", Do("back"));
        }
    }

    [Fact]
    public void QnaSearchFiltersByQuestionOrAnswerIgnoringCase()
    {
        OpenMore();
        Tap("Perguntas frequentes");
        Type("Buscar", "VISTORIA");
        var screen = Do($"{phone.N("Buscar")}!");
        Assert.Contains("Quanto tempo leva uma poda?", screen);
        Assert.DoesNotContain("Como acompanho minha solicitação?", screen);

        Type("Buscar", "identificar");
        screen = Do($"{phone.N("Buscar")}!");
        Assert.Contains("Posso pedir sem me identificar?", screen);
        Assert.DoesNotContain("Quanto tempo leva uma poda?", screen);

        Type("Buscar", "");
        screen = Do($"{phone.N("Buscar")}!");
        foreach (var qna in server.Data.Qna)
            Assert.Contains(qna.Question, screen);
    }

    [Fact]
    public void ChoosingAChannelShowsTheNoticeThenDials()
    {
        OpenMore();
        var square = server.Data.Squares[1];
        Tap("Praças de atendimento");
        Assert.Contains("redirecionado para um aplicativo externo", Tap(square.Name));
        Assert.Empty(phone.Dialed);
        Tap("OK");
        Assert.Equal([square.Phone], phone.Dialed);

        Do("back");
        var channel = server.Data.Channels[0];
        Tap("Outros canais");
        Tap(channel.Name);
        Tap("OK");
        Assert.Equal([square.Phone, channel.Number], phone.Dialed);
    }

    [Fact]
    public void DescomplicaAndAboutShowTheServerTextAndTheAppVersion()
    {
        OpenMore();
        Assert.Contains(server.Data.Descomplica, Tap("Descomplica"));
        Do("back");
        var screen = Tap("Sobre o aplicativo");
        Assert.Contains("Versão: 1.0", screen);
        Assert.Contains("Build: 1", screen);
    }

    [Fact]
    public void EvaluationIsStoredOnTheServer()
    {
        OpenMore();
        Tap("Avalie o aplicativo");
        var comment = "Muito bom " + Guid.NewGuid().ToString("N");
        Type("Comentário", comment);
        Assert.Contains("diálogo", Tap("Enviar"));
        Tap("OK");
        Assert.DoesNotContain(server.Data.Surveys, s => s.Comment == comment);

        Tap("4");
        Tap("Enviar");
        Assert.Contains("== Mais", Tap("OK"));
        Assert.Contains(server.Data.Surveys, s => s.Comment == comment && s.Rating == 4);
    }
}
