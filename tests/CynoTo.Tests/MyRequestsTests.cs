/*
 * Seeds Maria's requests straight into the server's data, then checks how the app lists, pages,
 * filters and details them, and how it sends complements, cancellations and annexes. Save builds a
 * request under the data lock and returns its id. Select and OpenList reach that request through
 * the screen, and Stored reads back what the server holds after an action. The final theory checks
 * RequestDetailsModel's status mapping without a phone.
 */
using CynoTo.Models.Request;
using CynoTo.ViewModels.Requests;
using Microsoft.Maui.Graphics;
using Xunit;

namespace CynoTo.Tests;

/// <summary>My requests, their details, complement, cancel and annexes, with Maria signed in.</summary>
public class MyRequestsTests(ServerFixture server) : AppTest(server)
{
    /// <summary>Saves a request of Maria's ("Elogio ou sugestão") on the server, opened now.</summary>
    int Save(string status, Action<Req> change = null)
    {
        // The server's request threads share this data, so every read and write here holds its
        // lock.
        var d = server.Data;
        lock (d)
        {
            // The new id is one more than the highest, so Max needs at least one stored request.
            // IdUser 1 makes the request Maria's.
            var r = new Req { Id = d.Requests.Max(x => x.Id) + 1, TypeId = 40, IdUser = 1, Status = status, Start = DateTime.Now, Description = "Pedido de teste" };
            r.History.Add(new Event { Date = r.Start, Text = "Solicitação aberta" });
            // The change runs before the request is added, so the list never holds a half-built
            // request.
            change?.Invoke(r);
            d.Requests.Add(r);
            return r.Id;
        }
    }

    Req Stored(int id)
    {
        lock (server.Data)
            return server.Data.Requests.Single(r => r.Id == id);
    }

    /// <summary>Taps the list item that shows this protocol.</summary>
    string Select(int id)
    {
        var n = "";
        // Each list item begins with a line such as "[7] …", whose bracketed number is what Do
        // taps. The last number seen before the matching "Protocolo: 42 " line is tapped. The
        // trailing space stops 42 from matching 420.
        foreach (var line in phone.Screen().Split('\n').Select(l => l.TrimStart()))
        {
            if (line.StartsWith('['))
                n = line[1..line.IndexOf(']')];
            if (line == $"Protocolo: {id} ")
                return Do(n);
        }
        Assert.Fail($"protocol {id} is not listed:\n{phone.Screen()}");
        return null;
    }

    string OpenList()
    {
        BootSignedIn();
        return Tap("Minhas solicitações");
    }

    [Fact]
    public void ListShowsProtocolStatusAndItsColour()
    {
        // Each server status is paired with its shown text and colour. SUSPENSA shares ABERTA's
        // green.
        var cases = new[] { ("ABERTA", "Aberta", Colors.Green), ("EM ANDAMENTO", "Em andamento", Colors.Gold), ("FINALIZADA", "Finalizada", Colors.Black),
            ("CANCELADA", "Cancelada", Colors.Red), ("SUSPENSA", "Suspensa", Colors.Green) };
        var ids = cases.Select(c => Save(c.Item1)).ToArray();
        var screen = OpenList();
        var vm = (MyRequestViewModel)phone.Page.BindingContext;
        for (var i = 0; i < ids.Length; i++)
        {
            Assert.Contains($"Protocolo: {ids[i]} \n  Situação:\n  {cases[i].Item2}\n", screen);
            Assert.Equal(cases[i].Item3, vm.Model.Single(m => m.IdRequest == ids[i]).ColorByStatus);
        }
    }

    [Fact]
    public void ScrollingToTheEndLoadsTheNextPage()
    {
        var start = DateTime.Now;
        // Eleven requests get start times a millisecond apart, ids[10] being newest. The first
        // page shows ids[1] but not the oldest, ids[0]; scrolling to the end loads the next page,
        // and then both appear.
        var ids = Enumerable.Range(0, 11).Select(i => Save("ABERTA", r => r.Start = start.AddMilliseconds(i))).ToArray();
        var screen = OpenList();
        Assert.Contains($"Protocolo: {ids[1]} ", screen);
        Assert.DoesNotContain($"Protocolo: {ids[0]} ", screen);
        screen = Do("scroll");
        Assert.Contains($"Protocolo: {ids[0]} ", screen);
        Assert.Contains($"Protocolo: {ids[10]} ", screen);
    }

    [Fact]
    public void FilterPopupTakesTextOrProtocolAndClears()
    {
        // A random suffix makes the word appear only in this run's request.
        var word = "goteira" + Guid.NewGuid().ToString("N")[..8];
        var found = Save("ABERTA", r => r.Description = "Pingando: " + word);
        var other = Save("ABERTA");
        OpenList();
        var vm = (MyRequestViewModel)phone.Page.BindingContext;
        string Filter(string text)
        {
            Tap("Filtrar");
            Type("Protocolo ou texto", text);
            return Tap("Filtrar");
        }

        var screen = Filter(word);
        Assert.Contains($"Protocolo: {found} ", screen);
        Assert.DoesNotContain($"Protocolo: {other} ", screen);
        // An active filter turns the button into a close icon. Tapping it again clears the filter
        // and restores the filter icon.
        Assert.Equal("close.png", ((FileImageSource)vm.FilterImage).File);

        Assert.Contains($"Protocolo: {other} ", Tap("Filtrar"));
        Assert.Equal("filter.png", ((FileImageSource)vm.FilterImage).File);

        // Opening the popup and going back leaves the list unfiltered.
        Tap("Filtrar");
        Assert.Contains($"Protocolo: {other} ", Do("back"));
        Assert.Equal("MyRequestView", phone.Page.GetType().Name);

        // Filtering by a protocol number opens that request's details directly. There the protocol
        // line ends without the list's trailing space.
        Assert.Contains($"Protocolo: {other}\n", Filter(other.ToString()));
        Assert.Equal("RequestDetails", phone.Page.GetType().Name);
    }

    [Fact]
    public void NewRequestOpensTheTopList()
    {
        OpenList();
        Tap("Nova solicitação");
        Assert.Equal("TopRequestView", phone.Page.GetType().Name);
    }

    [Fact]
    public void DetailsShowStatusStepsAndWhatTheRequestHas()
    {
        var open = Save("ABERTA", r =>
        {
            r.FormResult = "Cor: azul";
            // Blank address fields hide the address section, and an empty history hides the
            // history section.
            r.Address = new Addr { Address = "", Number = "", Neighborhood = "" };
        });
        var done = Save("FINALIZADA", r =>
        {
            r.History.Clear();
            r.Address = new Addr { Address = "Rua das Flores", Number = "9", Neighborhood = "Centro" };
        });
        OpenList();

        var screen = Select(open);
        // An open request is at step 3 of 4 and can be complemented or cancelled, but not
        // evaluated.
        Assert.Contains("Aberta\n<imagem>\nEtapa 3 de 4\nDescrição\nPedido de teste\nHistórico\n", screen);
        Assert.Contains(" - Solicitação aberta\n", screen);
        Assert.Contains("Cor: azul", screen);
        Assert.DoesNotContain("Endereço", screen);
        Assert.Contains("(Complementar)", screen);
        Assert.Contains("(Cancelar solicitação)", screen);
        Assert.DoesNotContain("(Avaliar atendimento)", screen);

        Do("back");
        screen = Select(done);
        Assert.Contains("Finalizada\n<imagem>\nEtapa 4 de 4\n", screen);
        Assert.Contains("Endereço\nRua das Flores, 9 - Centro\n", screen);
        Assert.DoesNotContain("Histórico", screen);
        Assert.DoesNotContain("(Complementar)", screen);
        Assert.DoesNotContain("(Cancelar solicitação)", screen);
        Tap("Avaliar atendimento");
        // The evaluation link is the server's survey link with the request id filled in.
        Assert.Equal([string.Format(server.Data.SurveyLink, done)], phone.Opened);
    }

    [Fact]
    public void ComplementIsSavedWithItsAttachmentAndReturnsToDetailsOrList()
    {
        var id = Save("EM ANDAMENTO");
        // Any temp file serves as the photo. The picker is answered with its path, and its
        // contents are compared after upload.
        var photo = Path.Combine(Path.GetTempPath(), "t-home-portao.png");
        File.WriteAllText(photo, "foto do portão");
        OpenList();
        Select(id);
        Tap("Complementar");
        Type("Descreva o complemento", "Portão azul");
        Tap("Anexar foto");
        Do(photo);
        Assert.Contains("Complemento enviado com sucesso!", Tap("Enviar"));
        var stored = Stored(id);
        // The history entry counts the attachments, and the uploaded bytes are stored in the
        // server's file folder under the attachment's name.
        Assert.Equal("Complemento do cidadão: Portão azul (1 anexo(s))", stored.History.Last().Text);
        Assert.Equal("foto do portão", File.ReadAllText(Path.Combine(server.Data.FileFolder, Assert.Single(stored.Attachments.Keys))));

        // After a complement, "Ver solicitação" returns to the details, and "Minhas solicitações"
        // returns to the list.
        Assert.Contains("Complemento do cidadão: Portão azul", Tap("Ver solicitação"));
        Tap("Complementar");
        Type("Descreva o complemento", "Sem foto");
        Tap("Enviar");
        Tap("Minhas solicitações");
        Assert.Equal("MyRequestView", phone.Page.GetType().Name);
        Assert.Equal("Complemento do cidadão: Sem foto", Stored(id).History.Last().Text);
    }

    [Fact]
    public void CancelWithAReasonCancelsOnTheServerAndDetailsShowIt()
    {
        var id = Save("ABERTA");
        OpenList();
        Select(id);
        Tap("Cancelar solicitação");
        Tap("Motivo do cancelamento");
        Tap("Abri a solicitação por engano");
        Type("Detalhe", "Era outro endereço");
        var screen = Tap("Confirmar cancelamento");
        Assert.Equal("CANCELADA", Stored(id).Status);
        // The chosen reason and the typed detail are joined with " - " in the history entry.
        Assert.Equal("Cancelada pelo cidadão: Abri a solicitação por engano - Era outro endereço", Stored(id).History.Last().Text);
        Assert.Equal("RequestDetails", phone.Page.GetType().Name);
        Assert.Contains("Cancelada\n<imagem>\nEtapa 4 de 4\n", screen);
        Assert.DoesNotContain("(Cancelar solicitação)", screen);
        Assert.DoesNotContain("(Complementar)", screen);
    }

    [Fact]
    public void AnnexListIsReachableFromDetails()
    {
        var id = Save("ABERTA", r =>
        {
            // Attachments are keyed by file name with their date. The list shows each date as
            // dd/MM/yyyy followed by "ás" and the hour, for example 09h05. Another request's
            // attachment must not appear.
            r.Attachments["buraco.png"] = new DateTime(2026, 3, 4, 9, 5, 0);
            r.Attachments["complemento.pdf"] = new DateTime(2026, 3, 6, 18, 30, 0);
        });
        OpenList();
        Select(id);
        var screen = Tap("Anexos");
        Assert.Equal("AnnexRequestPageView", phone.Page.GetType().Name);
        Assert.Contains("04/03/2026 ás 09h05\n  buraco.png\n", screen);
        Assert.Contains("06/03/2026 ás 18h30\n  complemento.pdf\n", screen);
        Assert.DoesNotContain("Carro_Abandonado.png", screen);
    }

    [Theory]
    [InlineData("EM_ANDAMENTO", "Em andamento", "Gold", 3)]
    [InlineData("SUSPENSA", "Suspensa", "Green", 2)]
    public void DetailsStatusTextColourAndSteps(string status, string text, string colour, int steps)
    {
        // Setting the status code turns it into display text, so reading status back gives "Em
        // andamento" rather than "EM_ANDAMENTO". Colour and step count follow from the same code.
        var details = new RequestDetailsModel { status = status };
        Assert.Equal(text, details.status);
        Assert.Equal(typeof(Colors).GetField(colour).GetValue(null), details.ColorByStatus);
        Assert.Equal(steps, details.steps);
    }
}
