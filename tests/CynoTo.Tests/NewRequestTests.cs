/*
 * End-to-end tests for creating a new request in the app booted against the test server with the
 * stored test user signed in, plus two table-driven helper checks. Each screen step goes through
 * AppTest's Boot, Tap, Type and Do, which return the rendered screen as text for the asserts.
 * Tests that need their own request types add them to the shared server data through Offer and may
 * pull them mid-test with Withdraw to hit the not-found and save-failure paths. The explicit
 * Dispose withdraws every offered type so later tests see the server's data as before.
 */
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.ViewModel.Request;
using Xunit;

namespace CynoTo.Tests;

/// <summary>New requests (issue 6), with Maria signed in, typed on the phone.</summary>
public class NewRequestTests(ServerFixture server) : AppTest(server), IDisposable
{
    /// <summary>
    /// Created once when the class is first used and shared by every test in it; only the extension
    /// matters to the app, the text inside is filler.
    /// </summary>
    static readonly string Photo = TempFile(".jpg"), Pdf = TempFile(".pdf");
    /// <summary>
    /// Every type passed to Offer, so Dispose can remove it again even when the test failed
    /// part-way.
    /// </summary>
    readonly List<Item> offered = new();

    static string TempFile(string extension)
    {
        var path = Path.Combine(Path.GetTempPath(), $"anexo-{Guid.NewGuid():N}{extension}");
        File.WriteAllText(path, "anexo");
        return path;
    }

    /// <summary>A request type of this test's own, offered by the server until the test ends.</summary>
    Item Offer(Item type)
    {
        // Item list edits on the shared server data are made under a lock on server.Data, as every
        // other read or write of it in these tests is.
        lock (server.Data) server.Data.Items.Add(type);
        offered.Add(type);
        return type;
    }

    void Withdraw(Item type)
    {
        lock (server.Data) server.Data.Items.Remove(type);
    }

    void IDisposable.Dispose()
    {
        offered.ForEach(Withdraw);
        // The unqualified call does not reach this explicit interface implementation, so it runs
        // the class's other Dispose member after the offered types are gone.
        Dispose();
    }

    [Fact]
    public void ContentMapFormAndDynamicFormSaveTheRequestOnTheServer()
    {
        // Top and Order put the type in the quick list, HasMap and Content add the content and map
        // steps, and Form carries the {Extra} placeholder checked once the dynamic form loads.
        Offer(new Item
        {
            Id = 9602, Type = "SOLICITACAO", Description = "Entulho na calçada", Top = true, Order = 9, HasMap = true, FormId = 9,
            Content = "<p>Veja <a href='https://entulho.vilamodelo.example/'>as regras</a>.</p>",
            Form = "<html><body><script>var dados = { {Extra} }; function CallForm() { }</script></body></html>"
        });
        BootSignedIn();
        Tap("Nova solicitação");

        // Service content first (it has content and a map); a link opens in the browser once loaded.
        var screen = Tap("ENTULHO NA CALÇADA");
        Assert.Contains("ENTULHO NA CALÇADA", screen);
        Assert.Contains("<web: Veja as regras .>", screen);
        // Tapping the link records the URL in phone.Opened and leaves the content page on screen.
        screen = Tap("(link) as regras");
        Assert.Contains("https://entulho.vilamodelo.example/", phone.Opened);
        Assert.Contains("<web: Veja as regras .>", screen);

        // The map starts at the city's default point; select reverse-geocodes its centre.
        screen = Tap("Continuar");
        Assert.Contains("<mapa: -23.5486, -46.6392>", screen);
        // Three points are tried in turn: one outside the city, one on a street without a number,
        // then a valid one; each Do("1") dismisses the error dialog before the next move.
        Do("map -23.60 -46.70");
        Assert.Contains("fora de Vila Modelo", Tap("Selecionar"));
        Do("1");
        Do("map -23.5500 -46.6424");
        Assert.Contains("não tem número", Tap("Selecionar"));
        Do("1");
        Do("map -23.548 -46.6392");
        Assert.Contains("Avenida Brasil, 501 - Centro", Tap("Selecionar"));

        // Search with autocomplete; the chosen one is geocoded and the map moves there.
        Tap("Buscar");
        // "praca da" has no accents, yet the suggestion offered is the accented street name.
        screen = Type("Digite o endereço", "praca da");
        screen = Tap("Praça da Matriz - Centro");
        Assert.Contains("<mapa: -23.55, -46.642>", screen);
        Assert.Contains("Praça da Matriz - Centro, Vila Modelo - SP, 01010-100", screen);

        // Without a number the address is completed first; continue asks again until it is complete.
        screen = Tap("Continuar");
        Assert.Contains("Complete o endereço", screen);
        Assert.Contains("Preencha todos os campos", Tap("Continuar"));
        Do("1");
        // Targets the entry just after the one phone.N finds for the street and sets it to 10, the
        // number the saved address later holds.
        Do($"{phone.N("Praça da Matriz") + 1}=10");
        screen = Tap("Continuar");
        Assert.Contains("Praça da Matriz - Centro", screen);
        Assert.Contains("Alterar endereço", screen);

        // Base form: a description is required; change address goes back to the map with the request.
        Assert.Contains("Descreva sua solicitação antes de continuar", Tap("Continuar"));
        Do("1");
        Assert.Contains("<mapa: -23.55, -46.642>", Tap("Alterar endereço"));
        Tap("Continuar");
        Assert.Contains("<mapa:", Tap("Editar"));
        Tap("Continuar");
        Tap("OK");
        Type("Descreva", "Entulho na frente da escola");

        // Attachments: pick photo and pick file show the preview; taking a photo fails here.
        Tap("Anexar");
        Tap("Escolher foto");
        // Do(Photo) answers the file picker with the temporary .jpg, and the preview shows the
        // image itself, while the PDF below shows only a paperclip.
        Assert.Contains($"<imagem {Photo}>", Do(Photo));
        Tap("Anexar");
        Assert.Contains("Erro", Tap("Tirar foto"));
        Do("1");
        Tap("Anexar");
        Tap("Escolher arquivo");
        Assert.Contains("<imagem paperclip>", Do(Pdf));

        // Dynamic form: {Extra} has Maria's data and the coordinates; the script's result goes on.
        Tap("Continuar");
        var web = ((ContentPage)phone.Page).FindByName<HybridWebView.HybridWebView>("webView");
        var html = ((HtmlWebViewSource)web.Source).Html;
        // The placeholder is replaced with the chosen point's coordinates followed by the user's
        // document, name, email and phone, with an empty birth date, anonimo 0 and isProd 1.
        Assert.Contains("{ Latitude:-23.55,Longitude:-46.642,documento:'39053344705',nome:'Maria da Silva',email:'maria.silva@vilamodelo.example',telefone:'11987654321',nascimento:'',anonimo:0,isProd:1 }", html);
        Tap("Enviar");
        // Enviar does not save by itself; it only calls the page's CallForm() script, exactly
        // once.
        Assert.Equal(["CallForm()"], web.InvokedJsMethods);
        // A js reply with no payload shows an error, and the request is saved only once a JSON
        // result arrives.
        Assert.Contains("Não foi possível concluir", Do("js"));
        Do("1");
        screen = Do("js {\"relato\":\"caçamba cheia\"}");

        // Save: protocol shown, and the request with its address, attachment and form result stored.
        var lines = screen.Split('\n');
        // The protocol number is the line right after the "Número do protocolo:" label on the
        // success screen.
        var protocol = int.Parse(lines[Array.IndexOf(lines, "Número do protocolo:") + 1]);
        var metadata = ((SaveRequestViewModel)phone.Page.BindingContext).RequestModel.Metadados;
        Assert.Equal(("Android", "1.0", "1"), (metadata.platform, metadata.version, metadata.build));
        Req saved;
        lock (server.Data) saved = server.Data.Requests.Single(r => r.Id == protocol);
        Assert.Equal((9602, 1, "Entulho na frente da escola", "{\"relato\":\"caçamba cheia\"}"), (saved.TypeId, saved.IdUser, saved.Description, saved.FormResult));
        Assert.Equal(("Praça da Matriz", "10", "01010-100"), (saved.Address.Address, saved.Address.Number, saved.Address.ZipCode));
        // A photo and then a PDF were attached, yet the saved request holds a single attachment
        // ending in .pdf, so the later pick replaced the earlier one.
        Assert.EndsWith(".pdf", Assert.Single(saved.Attachments.Keys));
        Assert.Contains(saved.Attachments.Keys.Single(), server.Data.Files);
        Assert.Contains("== Início ==", Tap("Voltar ao início"));
    }

    [Fact]
    public void TopListConfirmsTheLinkOpensMapOrFormAndASaveFailureAsksToRetry()
    {
        // Platforms lists only Android, the platform the request metadata reports, so the type
        // still appears in the list.
        var type = Offer(new Item { Id = 9601, Type = "SOLICITACAO", Description = "Muro pichado", Top = true, Order = 9, Platforms = ["Android"] });
        BootSignedIn();
        Tap("Minhas solicitações");
        var screen = Tap("Nova solicitação");
        Assert.Contains("[1] BURACO NA VIA", screen);
        Assert.Contains("MURO PICHADO", screen);
        // This type exists in the services tree, which the next test opens, but is not offered in
        // the quick list.
        Assert.DoesNotContain("CALÇADA DANIFICADA", screen);

        Assert.Contains("redirecionado para um site externo", Tap("AGENDAMENTO DE VACINAS"));
        // Nothing opens until the redirect warning is confirmed with "1".
        Assert.Empty(phone.Opened);
        Do("1");
        Assert.Equal(["https://vacina.vilamodelo.example/"], phone.Opened);

        // With the type gone from the server, opening it shows "Serviço não encontrado"; the
        // asserts after dismissing it check for no crash and no loading overlay left behind.
        Withdraw(type);
        Assert.Contains("Serviço não encontrado", Tap("MURO PICHADO"));
        Do("1");
        Assert.Empty(phone.Crashes);
        Assert.Null(Hud);
        Offer(type);
        Assert.Contains("<mapa:", Tap("BURACO NA VIA"));
        Do("back");
        Assert.Contains("Descreva sua solicitação", Tap("MURO PICHADO"));
        Type("Descreva", "Muro da escola pichado");
        // Pulled again after the description is typed, so the save fails: retrying with "1" fails
        // and asks again, and "2" gives up and returns home.
        Withdraw(type);
        Assert.Contains("Deseja tentar novamente?", Tap("Continuar"));
        Assert.Contains("Deseja tentar novamente?", Do("1"));
        Assert.Contains("== Início ==", Do("2"));
    }

    [Fact]
    public void ServicesTreeOpensSectionsContentPagesAndRequests()
    {
        // Parent 30 puts both new items in an existing section, which the test later reaches
        // through "Atendimento social".
        Offer(new Item { Id = 9603, Parent = 30, Type = "CONTEUDO", Description = "Cadastro único", Order = 9,
            Content = "<p>Inscreva-se <a href=\"https://cadunico.vilamodelo.example/\">no site</a>.</p>" });
        var request = Offer(new Item { Id = 9604, Parent = 30, Type = "SOLICITACAO", Description = "Poda de árvore", Order = 9 });
        BootSignedIn();
        var screen = Tap("Todos os serviços");
        Assert.Contains("== Serviços ==", screen);
        Assert.Contains("Vias e calçadas", screen);
        // The top level lists sections only; their requests appear once a section is opened.
        Assert.DoesNotContain("Buraco na via", screen);

        screen = Tap("Vias e calçadas");
        Assert.Contains("== Vias e calçadas ==", screen);
        screen = Tap("Calçada danificada");
        Assert.Contains("Calçada danificada", screen);
        Assert.Contains("<web: Antes de pedir A calçada é do proprietário", screen);
        Assert.Contains("== Vias e calçadas ==", Do("back"));
        Assert.Contains("<mapa:", Tap("Buraco na via"));
        Do("back");
        Do("back");

        Tap("Atendimento social");
        // Withdrawn before its entry is tapped, so the section lists it but opening it shows not
        // found.
        Withdraw(request);
        Assert.Contains("Serviço não encontrado", Tap("Poda de árvore"));
        Do("1");
        screen = Tap("Cadastro único");
        Assert.Contains("Cadastro único", screen);
        Assert.Contains("<web: Inscreva-se no site .>", screen);
        Tap("(link) no site");
        Assert.Equal(["https://cadunico.vilamodelo.example/"], phone.Opened);
        Assert.Contains("== Atendimento social ==", Do("back"));
        Assert.Contains("Descreva sua solicitação", Tap("Denúncia de violência"));
    }

    [Fact]
    public void HomePresetRequestFillsTheFormAndSavesItsResult()
    {
        BootSignedIn();
        // A preset on the home screen goes straight to the dynamic form, skipping list, map and
        // description.
        var screen = Tap("Violência contra a mulher");
        Assert.Contains("<web: Denúncia Local: Relato:>", screen);
        var html = ((HtmlWebViewSource)((ContentPage)phone.Page).FindByName<WebView>("webView").Source).Html;
        Assert.Contains("var dados = { documento:'39053344705',nome:'Maria da Silva',", html);
        // The script's reply alone saves the request as type 4161 for user 1, carrying the JSON as
        // its form result.
        screen = Do("js {\"local\":\"Rua das Flores\"}");
        var lines = screen.Split('\n');
        var protocol = int.Parse(lines[Array.IndexOf(lines, "Número do protocolo:") + 1]);
        lock (server.Data)
            Assert.Contains(server.Data.Requests, r => r.Id == protocol && r.TypeId == 4161 && r.IdUser == 1 && r.FormResult == "{\"local\":\"Rua das Flores\"}");

        // A quote in the name is escaped, so the form's script still holds it.
        phone.Preferences["User"] = phone.Preferences["User"].Replace("Maria da Silva", "Maria D'Ávila");
        phone.Relaunch();
        Tap("Violência contra a mulher");
        html = ((HtmlWebViewSource)((ContentPage)phone.Page).FindByName<WebView>("webView").Source).Html;
        Assert.Contains("nome:'Maria D\\u0027Ávila',", html);
    }

    /// <summary>
    /// Only the first row has every field; each other row empties or nulls one field, and a number
    /// of "0" counts as missing.
    /// </summary>
    [Theory]
    [InlineData("Rua das Flores", "120", "Centro", "Vila Modelo", "01010-000", true)]
    [InlineData("Rua das Flores", "0", "Centro", "Vila Modelo", "01010-000", false)]
    [InlineData("Rua das Flores", "", "Centro", "Vila Modelo", "01010-000", false)]
    [InlineData("", "120", "Centro", "Vila Modelo", "01010-000", false)]
    [InlineData("Rua das Flores", "120", null, "Vila Modelo", "01010-000", false)]
    [InlineData("Rua das Flores", "120", "Centro", "", "01010-000", false)]
    [InlineData("Rua das Flores", "120", "Centro", "Vila Modelo", null, false)]
    public void AddressIsCompleteWithStreetNumberNeighbourhoodCityAndCep(string street, string number, string neighbourhood, string city, string cep, bool complete) =>
        Assert.Equal(complete, LocationHelper.ValidateAddress(new AddressModel { Address = street, Number = number, Neighborhood = neighbourhood, City = city, ZipCode = cep }));

    /// <summary>
    /// The extension's case is ignored, and any extension other than an image or PDF gets no type
    /// at all.
    /// </summary>
    [Theory]
    [InlineData(".JPG", "image/jpeg")]
    [InlineData(".png", "image/png")]
    [InlineData(".pdf", "application/pdf")]
    [InlineData(".txt", null)]
    public void AttachmentTypeComesFromTheExtension(string extension, string type) =>
        Assert.Equal(type, FileHelper.GetFileType(extension));
}
