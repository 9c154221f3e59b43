// Stands in for the city's backend, which can't be reached from here: an in-memory ASP.NET Core
// minimal API serving every endpoint the CynoTo app calls (routes as src/appsettings.json gives
// them), seeded from seed.json. Start: dotnet run --project stubs/CityServer [--urls http://127.0.0.1:PORT]
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

CityServer.Create(args).Run();

/// <summary>
/// Builds the server (default http://127.0.0.1:5080); tests start it in-process with their own
/// --urls and read what it stored through the <see cref="CityData"/> singleton.
/// </summary>
public static class CityServer
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var d = CityData.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(d);
        var app = builder.Build();

        #region People
        // Basic base64("document:password"); the document is a CPF/CNPJ (any punctuation) or an e-mail.
        app.MapPost("/api/login", (HttpRequest http, string? tokenDispositivo) =>
        {
            var auth = http.Headers.Authorization.ToString();
            string plain;
            try { plain = auth.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..])) : ""; }
            catch (FormatException) { plain = ""; }
            var colon = plain.IndexOf(':');
            lock (d)
            {
                var person = colon < 0 ? null : plain[..colon].Contains('@') ? FindByEmail(d, plain[..colon]) : FindByCpf(d, plain[..colon]);
                if (person?.Password == null || person.Password != plain[(colon + 1)..])
                    return Fail(401, "CPF/CNPJ, e-mail ou senha incorretos.");
                person.PushToken = tokenDispositivo;
                return Results.Json(UserOut(d, person, true));
            }
        });

        // gov.br sign-in stand-in: the account linked to gov.br signs in without a form.
        app.MapGet("/api/login/govbr", () =>
        {
            lock (d)
                return d.People.FirstOrDefault(p => p.GovBr) is { } p ? Results.Json(UserOut(d, p, true)) : Fail(401, "Nenhuma conta gov.br vinculada.");
        });

        app.MapGet("/api/pessoas/cpf/{cpf}", (string cpf, string? nascimento) =>
        {
            cpf = Digits(cpf);
            if (!CpfValid(cpf)) return Fail(404, "CPF inválido.");
            if (!DateOnly.TryParseExact(nascimento, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birth))
                return Fail(400, "Data de nascimento inválida.");
            lock (d)
                return d.People.FirstOrDefault(p => p.Cpf == cpf && (p.BirthDate == null || p.BirthDate == birth.ToString("yyyy-MM-dd"))) is { } p
                    ? Results.Json(UserOut(d, p, false)) : Results.NoContent();
        });

        app.MapGet("/api/pessoas/email", (string? email) =>
        {
            lock (d)
                return FindByEmail(d, email) is { } p ? Results.Json(UserOut(d, p, false)) : Results.NoContent();
        });

        app.MapPost("/api/pessoas", (UserIn u) =>
        {
            var cpf = Digits(u.Cpf ?? "");
            if (!CpfValid(cpf)) return Fail(400, "cpf.invalido");
            if (string.IsNullOrWhiteSpace(u.Name) || string.IsNullOrWhiteSpace(u.Email) || string.IsNullOrEmpty(u.Password))
                return Fail(400, "dados.obrigatorios");
            lock (d)
            {
                if (FindByCpf(d, cpf) != null) return Fail(400, "cpf.cadastrado");
                if (FindByEmail(d, u.Email) != null) return Fail(400, "email.cadastrado");
                var p = new Person
                {
                    Id = d.People.Max(x => x.Id) + 1, Name = u.Name, SocialName = u.SocialName, Cpf = cpf, Email = u.Email.Trim(),
                    Password = u.Password, ZipCode = u.ZipCode, PhoneNumbers = u.PhoneNumbers ?? []
                };
                d.People.Add(p);
                return Results.Json(UserOut(d, p, false), statusCode: 201);
            }
        });

        app.MapPut("/api/pessoas/{id:int}", (int id, UserIn u, HttpRequest http) =>
        {
            lock (d)
            {
                if (UserOf(d, http) != id) return Fail(401, "Sessão inválida.");
                if (!string.IsNullOrWhiteSpace(u.Email) && FindByEmail(d, u.Email) is { } other && other.Id != id) return Fail(400, "email.cadastrado");
                var p = d.People.First(x => x.Id == id);
                if (!string.IsNullOrWhiteSpace(u.Name)) p.Name = u.Name;
                if (!string.IsNullOrWhiteSpace(u.Email)) p.Email = u.Email.Trim();
                p.SocialName = u.SocialName;
                p.ZipCode = u.ZipCode ?? p.ZipCode;
                p.PhoneNumbers = u.PhoneNumbers ?? p.PhoneNumbers;
                return Results.Json(UserOut(d, p, false));
            }
        });

        app.MapPost("/api/pessoas/senha/recuperacao", (string? email) =>
        {
            lock (d)
            {
                if (FindByEmail(d, email) is not { Password: not null } p) return Fail(404, "E-mail não cadastrado.");
                app.Logger.LogInformation("Instruções de nova senha enviadas para {Email}", p.Email);
                return Results.Ok();
            }
        });
        #endregion

        #region Services and forms
        app.MapGet("/api/secoes", (string? id) =>
        {
            int? parent = string.IsNullOrEmpty(id) ? null : int.TryParse(id, out var n) ? n : -1;
            if (parent != null && !d.Items.Any(i => i.Id == parent && i.Type == "SECAO")) return Fail(404, "Seção não encontrada.");
            return Results.Json(d.Items.Where(i => i.Parent == parent && i.Type != "LINK").OrderBy(i => i.Order)
                .Select(i => new { i.Id, i.Description, i.Type, i.UrlImage, i.Introduction }));
        });

        // todos=False: the featured types only (the app's top list); True: every type and link.
        app.MapGet("/api/solicitacoes/tipos", (string? plataforma, bool? todos) => Results.Json(d.Items
            .Where(i => todos == true ? i.Type is "SOLICITACAO" or "LINK" : i.Top)
            .Where(i => i.Platforms == null || i.Platforms.Contains(plataforma ?? "", StringComparer.OrdinalIgnoreCase))
            .OrderBy(i => i.Order)
            .Select(i => new { i.Id, Name = i.Description, i.UrlImage, HasDynamicForm = i.Form != null, i.Order, i.ExternalUri, i.HasMap })));

        app.MapGet("/api/solicitacoes/tipos/{id:int}", (int id) => RequestType(d, id) is { } t
            ? Results.Json(new
            {
                t.Id, Name = t.Description, t.HasMap, HasDynamicForm = t.Form != null, IdDynamicForm = t.FormId, HtmlForm = t.Form,
                t.Anonymous, t.Sigilous, HasContent = t.Content != null, t.Content
            })
            : Fail(404, "Serviço não encontrado."));

        app.MapGet("/api/solicitacoes/tipos/{id:int}/formulario", (int id, string? extra) => RequestType(d, id) is { Form: not null } t
            ? Results.Json(new { IdForm = t.FormId, HtmlForm = string.IsNullOrEmpty(extra) ? t.Form : t.Form.Replace("{Extra}", extra) })
            : Fail(404, "Formulário não encontrado."));

        // conteudo=1: the page of a content item; 0: the fixed form of a request type.
        app.MapGet("/api/solicitacoes/tipos/{id:int}/formulario-fixo", (int id, int? conteudo) =>
            (conteudo == 1 ? d.Items.FirstOrDefault(i => i.Id == id && i.Content != null) : RequestType(d, id)) is { } i
                ? Results.Json(new { IdForm = conteudo == 1 ? i.Id : i.FormId, i.Anonymous, i.Content })
                : Fail(404, "Conteúdo não encontrado."));

        app.MapGet("/api/conteudos/{id:int}", (int id) => d.Items.FirstOrDefault(i => i.Id == id && i.Content != null) is { } i
            ? Results.Json(new { IdForm = i.Id, i.Anonymous, i.Content })
            : Fail(404, "Conteúdo não encontrado."));
        #endregion

        #region Requests
        app.MapPost("/api/arquivos", async (HttpRequest http) =>
        {
            var file = http.HasFormContentType ? (await http.ReadFormAsync()).Files["image"] : null;
            if (file == null || file.Length == 0) return Fail(400, "arquivo.obrigatorio");
            var name = $"{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
            await using (var stream = File.Create(Path.Combine(d.FileFolder, name)))
                await file.CopyToAsync(stream);
            lock (d) d.Files.Add(name);
            return Results.Text(name);
        });

        app.MapPost("/api/solicitacoes", (RequestIn r, HttpRequest http) =>
        {
            lock (d)
            {
                var type = RequestType(d, r.RequestTypeId);
                if (type == null) return Fail(400, "tipo.invalido");
                if (r.IdUser > 0) { if (UserOf(d, http) != r.IdUser) return Fail(401, "Sessão inválida."); }
                else if (!type.Anonymous) return Fail(400, "anonimo.nao.permitido");
                if (string.IsNullOrWhiteSpace(r.Description) && string.IsNullOrWhiteSpace(r.RequestFormUrlResult)) return Fail(400, "descricao.obrigatoria");
                if (type.HasMap && string.IsNullOrWhiteSpace(r.Address?.Address)) return Fail(400, "endereco.obrigatorio");
                var files = r.AttachmentList?.Where(a => !string.IsNullOrEmpty(a)).ToList() ?? [];
                if (files.Any(a => !d.Files.Contains(a))) return Fail(400, "anexo.invalido");
                var req = new Req
                {
                    Id = d.Requests.Select(x => x.Id).DefaultIfEmpty(1000).Max() + 1, TypeId = type.Id, IdUser = r.IdUser > 0 ? r.IdUser : null,
                    Status = "ABERTA", Start = DateTime.Now, Description = r.Description, Address = type.HasMap ? r.Address : null,
                    FormResult = r.RequestFormUrlResult
                };
                foreach (var f in files) req.Attachments[f] = req.Start;
                req.History.Add(new Event { Date = req.Start, Text = "Solicitação aberta" });
                d.Requests.Add(req);
                return Results.Text(req.Id.ToString());
            }
        });

        app.MapGet("/api/pessoas/{id:int}/solicitacoes", (int id, int? pagina, int? tamanho, string? filtro, HttpRequest http) =>
        {
            lock (d)
            {
                if (UserOf(d, http) != id) return Fail(401, "Sessão inválida.");
                var size = Math.Clamp(tamanho ?? 10, 1, 100);
                var filter = Fold(filtro ?? "").Trim();
                return Results.Json(d.Requests.Where(r => r.IdUser == id)
                    .Where(r => Fold($"{r.Id} {TypeName(d, r)} {r.Status} {r.Description}").Contains(filter))
                    .OrderByDescending(r => r.Start).Skip((Math.Max(pagina ?? 1, 1) - 1) * size).Take(size)
                    .Select(r => new { IdRequest = r.Id, Name = TypeName(d, r), r.Status, d.Items.FirstOrDefault(i => i.Id == r.TypeId)?.UrlImage })
                    .ToList());
            }
        });

        app.MapGet("/api/solicitacoes/{id:int}", (int id, int? idUsuario, HttpRequest http) =>
        {
            lock (d)
            {
                var r = d.Requests.FirstOrDefault(x => x.Id == id);
                if (r == null) return Fail(400, "Solicitação não encontrada.");
                if (r.IdUser != null && UserOf(d, http) != r.IdUser) return Fail(401, "Sessão inválida.");
                var html = (string.IsNullOrEmpty(r.FormResult) ? "" : $"<h4>Formulário</h4><p>{WebUtility.HtmlEncode(r.FormResult)}</p>")
                    + (r.Attachments.Count == 0 ? "" : $"<h4>Anexos</h4><ul>{string.Concat(r.Attachments.Keys.Select(a => $"<li>{WebUtility.HtmlEncode(a)}</li>"))}</ul>");
                return Results.Json(new
                {
                    IdRequest = r.Id, Name = TypeName(d, r), r.Status, StartDate = r.Start, r.Description,
                    PesquisaSatisfacao = r.Status == "FINALIZADA" ? string.Format(d.SurveyLink, r.Id) : null,
                    Historic = string.Join("\n", r.History.Select(h => $"{h.Date:dd/MM/yyyy HH:mm} - {h.Text}")),
                    Endereco = r.Address == null ? "" : $"{r.Address.Address}, {r.Address.Number} - {r.Address.Neighborhood}",
                    IsCancel = IsOpen(r) && r.IdUser != null && r.IdUser == idUsuario, StringHtml = html, IsAnnon = r.IdUser == null,
                    Anexos = r.Attachments
                });
            }
        });

        app.MapGet("/api/solicitacoes/cancelamento/motivos", () => Results.Json(d.CancelReasons));

        app.MapPost("/api/solicitacoes/cancelamento", (CancelIn c, HttpRequest http) =>
        {
            lock (d)
            {
                if (Own(d, http, int.TryParse(c.IdRequest, out var n) ? n : 0, out var fail) is not { } r) return fail;
                if (!IsOpen(r)) return Fail(400, "solicitacao.nao.cancelavel");
                var reason = int.TryParse(c.Reason, out var rid) ? d.CancelReasons.FirstOrDefault(x => x.Id == rid)?.Reason : c.Reason;
                if (string.IsNullOrWhiteSpace(reason)) return Fail(400, "motivo.obrigatorio");
                r.Status = "CANCELADA";
                r.History.Add(new Event { Date = DateTime.Now, Text = $"Cancelada pelo cidadão: {reason}" + (string.IsNullOrWhiteSpace(c.ReasonDetail) ? "" : $" - {c.ReasonDetail}") });
                return Results.Ok();
            }
        });

        app.MapPost("/api/solicitacoes/complemento", (ComplementIn c, HttpRequest http) =>
        {
            lock (d)
            {
                if (Own(d, http, c.RequestId, out var fail) is not { } r) return fail;
                if (!IsOpen(r)) return Fail(400, "solicitacao.encerrada");
                var files = c.AttachmentList?.Where(a => !string.IsNullOrEmpty(a)).ToList() ?? [];
                if (files.Any(a => !d.Files.Contains(a))) return Fail(400, "anexo.invalido");
                if (string.IsNullOrWhiteSpace(c.Description) && files.Count == 0) return Fail(400, "descricao.obrigatoria");
                var now = DateTime.Now;
                foreach (var f in files) r.Attachments[f] = now;
                r.History.Add(new Event { Date = now, Text = $"Complemento do cidadão: {c.Description}" + (files.Count > 0 ? $" ({files.Count} anexo(s))" : "") });
                return Results.Ok();
            }
        });
        #endregion

        #region Addresses
        // Coordinates come with a dot as the decimal separator, such as "-23.5".
        app.MapGet("/api/enderecos/coordenadas", (string? lat, string? lng) =>
        {
            if (Num(lat) is not double la || Num(lng) is not double lo) return Fail(400, "coordenadas.invalidas");
            if (la < d.City.South || la > d.City.North || lo < d.City.West || lo > d.City.East)
                return Results.Json(new Addr
                {
                    Address = "", Number = "", Neighborhood = "", ZipCode = "", City = d.OutsideCity.Name, State = d.OutsideCity.State,
                    Latitude = la, Longitude = lo, Formatted = $"{d.OutsideCity.Name} - {d.OutsideCity.State}"
                });
            var (street, t) = d.Streets.Select(s => (s, t: Project(s, la, lo))).MinBy(x => Meters(x.s, x.t, la, lo));
            return Results.Json(AddressOn(d, street, t, street.FirstNumber is int a && street.LastNumber is int b ? ((int)Math.Round(a + t * (b - a))).ToString() : ""));
        });

        // Text such as "Avenida Brasil, 300 - Centro, Vila Modelo - SP, 01011-000" or "avenida brasil 300".
        app.MapGet("/api/enderecos", (string? texto) =>
        {
            var text = Fold(texto ?? "");
            if (d.Streets.Where(s => text.Contains(Fold(s.Name))).MaxBy(s => s.Name.Length) is not { } street) return Fail(404, "Endereço não encontrado.");
            var rest = text[(text.IndexOf(Fold(street.Name)) + street.Name.Length)..].Split(" - ")[0];
            return Results.Json(Located(d, street, int.TryParse(Regex.Match(rest, @"\d+").Value, out var n) ? n : null));
        });

        app.MapGet("/api/enderecos/sugestoes", (string? texto) =>
        {
            var m = Regex.Match(Fold(texto ?? ""), @"^\s*(.*?)[\s,]*(\d+)?\s*$");
            var name = m.Groups[1].Value;
            int? n = int.TryParse(m.Groups[2].Value, out var v) ? v : null;
            return Results.Json(name.Length == 0 ? [] : d.Streets.Where(s => Fold(s.Name).Contains(name)).Take(5).Select(s => Located(d, s, n)).ToList());
        });
        #endregion

        #region More
        app.MapGet("/api/mais/politica", () => Results.Text(d.Policy));
        app.MapGet("/api/mais/termos", () => Results.Text(d.Terms));
        app.MapGet("/api/mais/descomplica", () => Results.Text(d.Descomplica));
        app.MapGet("/api/mais/perguntas", () => Results.Json(d.Qna));
        app.MapGet("/api/mais/pracas", () => Results.Json(d.Squares));
        app.MapGet("/api/mais/canais", () => Results.Json(d.Channels));
        app.MapPost("/api/mais/avaliacao", (Survey s, HttpRequest http) =>
        {
            if (s.Rating is not (>= 1 and <= 5)) return Fail(400, "nota.invalida");
            lock (d)
            {
                s.Date = DateTime.Now;
                s.IdUser = UserOf(d, http);
                d.Surveys.Add(s);
            }
            return Results.Ok();
        });
        app.MapGet("/api/configuracao/app", () => Results.Json(d.AppConfiguration));
        #endregion

        return app;
    }

    #region Helpers
    static IResult Fail(int status, string text) => Results.Text(text, statusCode: status);

    static string Digits(string s) => new(s.Where(char.IsDigit).ToArray());

    /// <summary>Lower case without accents, one character for one, so indexes stay valid.</summary>
    static string Fold(string s) => new(s.ToLowerInvariant().Select(c => c.ToString().Normalize(NormalizationForm.FormD)[0]).ToArray());

    static double? Num(string? s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : null;

    /// <summary>The two check digits of a CPF; eleven equal digits are refused too.</summary>
    static bool CpfValid(string cpf)
    {
        if (cpf.Length != 11 || cpf.Distinct().Count() == 1) return false;
        for (var n = 9; n <= 10; n++)
        {
            var sum = 0;
            for (var i = 0; i < n; i++) sum += (cpf[i] - '0') * (n + 1 - i);
            if (sum * 10 % 11 % 10 != cpf[n] - '0') return false;
        }
        return true;
    }

    static Person? FindByCpf(CityData d, string document) => Digits(document) is { Length: > 0 } digits ? d.People.FirstOrDefault(p => p.Cpf == digits) : null;

    static Person? FindByEmail(CityData d, string? email) =>
        string.IsNullOrWhiteSpace(email) ? null : d.People.FirstOrDefault(p => string.Equals(p.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

    static string Token(CityData d, int id) =>
        $"{id}.{Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(d.TokenSecret), Encoding.UTF8.GetBytes(id.ToString())))}";

    /// <summary>The person whose Bearer token the request carries, or null.</summary>
    static int? UserOf(CityData d, HttpRequest http)
    {
        var auth = http.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ")) return null;
        var token = auth[7..];
        return int.TryParse(token.Split('.')[0], out var id) && token == Token(d, id) && d.People.Any(p => p.Id == id) ? id : null;
    }

    static object UserOut(CityData d, Person p, bool signIn) => new
    {
        IdUser = p.Id, p.Name, p.SocialName, p.ZipCode, CPF = p.Cpf, p.Email, Login = p.Email ?? p.Cpf,
        UserToken = signIn ? Token(d, p.Id) : null, p.PhoneNumbers, HasConflict = false
    };

    static Item? RequestType(CityData d, int id) => d.Items.FirstOrDefault(i => i.Id == id && i.Type == "SOLICITACAO");

    static string TypeName(CityData d, Req r) => d.Items.FirstOrDefault(i => i.Id == r.TypeId)?.Description ?? "";

    static bool IsOpen(Req r) => r.Status is "ABERTA" or "EM ANDAMENTO";

    /// <summary>The request if the caller's token is its owner's; otherwise null and the failure to answer.</summary>
    static Req? Own(CityData d, HttpRequest http, int id, out IResult fail)
    {
        var r = d.Requests.FirstOrDefault(x => x.Id == id);
        fail = r == null ? Fail(400, "Solicitação não encontrada.") : Fail(401, "Sessão inválida.");
        return r != null && r.IdUser != null && UserOf(d, http) == r.IdUser ? r : null;
    }

    /// <summary>Where along the street (0 = its start, 1 = its end) the point is closest.</summary>
    static double Project(Street s, double lat, double lng)
    {
        var k = Math.Cos(lat * Math.PI / 180);
        double dx = (s.To[1] - s.From[1]) * k, dy = s.To[0] - s.From[0];
        double px = (lng - s.From[1]) * k, py = lat - s.From[0];
        var len = dx * dx + dy * dy;
        return len == 0 ? 0 : Math.Clamp((px * dx + py * dy) / len, 0, 1);
    }

    static double Meters(Street s, double t, double lat, double lng)
    {
        double la = s.From[0] + t * (s.To[0] - s.From[0]), lo = s.From[1] + t * (s.To[1] - s.From[1]);
        double dy = (lat - la) * 111_320, dx = (lng - lo) * 111_320 * Math.Cos(lat * Math.PI / 180);
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>The street at a house number (its middle without one); streets without numbering give none.</summary>
    static Addr Located(CityData d, Street s, int? number) =>
        s.FirstNumber is int a && s.LastNumber is int b && number is int n
            ? AddressOn(d, s, b == a ? 0.5 : Math.Clamp((n - a) / (double)(b - a), 0, 1), n.ToString())
            : AddressOn(d, s, 0.5, "");

    static Addr AddressOn(CityData d, Street s, double t, string number) => new()
    {
        Address = s.Name, Number = number, Neighborhood = s.Neighborhood, City = d.City.Name, State = d.City.State, ZipCode = s.ZipCode,
        Latitude = Math.Round(s.From[0] + t * (s.To[0] - s.From[0]), 6), Longitude = Math.Round(s.From[1] + t * (s.To[1] - s.From[1]), 6),
        Formatted = $"{(number == "" ? s.Name : $"{s.Name}, {number}")} - {s.Neighborhood}, {d.City.Name} - {d.City.State}, {s.ZipCode}"
    };
    #endregion
}

#region Data (seed.json, then what users add)
public class CityData
{
    public string TokenSecret { get; set; } = "";
    public Area City { get; set; } = new();
    public Area OutsideCity { get; set; } = new();
    public List<Street> Streets { get; set; } = [];
    public List<Person> People { get; set; } = [];
    public List<Item> Items { get; set; } = [];
    public List<Req> Requests { get; set; } = [];
    public string SurveyLink { get; set; } = "";
    public List<CancelReason> CancelReasons { get; set; } = [];
    public string Policy { get; set; } = "";
    public string Terms { get; set; } = "";
    public string Descomplica { get; set; } = "";
    public List<Qna> Qna { get; set; } = [];
    public List<Square> Squares { get; set; } = [];
    public List<Channel> Channels { get; set; } = [];
    public AppVersions AppConfiguration { get; set; } = new();
    public List<Survey> Surveys { get; set; } = [];
    /// <summary>Attachments are stored in this temporary folder under the names in <see cref="Files"/>.</summary>
    [JsonIgnore] public string FileFolder { get; set; } = "";
    [JsonIgnore] public HashSet<string> Files { get; } = [];

    public static CityData Load(string path)
    {
        var d = JsonSerializer.Deserialize<CityData>(File.ReadAllText(path),
            new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip })!;
        d.FileFolder = Directory.CreateTempSubdirectory("CityServer-").FullName;
        return d;
    }
}

public class Area { public string Name { get; set; } = ""; public string State { get; set; } = ""; public double South { get; set; } public double North { get; set; } public double West { get; set; } public double East { get; set; } }
public class Street { public string Name { get; set; } = ""; public string Neighborhood { get; set; } = ""; public string ZipCode { get; set; } = ""; public double[] From { get; set; } = []; public double[] To { get; set; } = []; public int? FirstNumber { get; set; } public int? LastNumber { get; set; } }
public class Person
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string? SocialName { get; set; }
    public string Cpf { get; set; } = "";
    public string? BirthDate { get; set; }
    public string? Email { get; set; }
    public string? Password { get; set; }
    public string? ZipCode { get; set; }
    public bool GovBr { get; set; }
    public List<Phone> PhoneNumbers { get; set; } = [];
    public string? PushToken { get; set; }
}
public class Phone { public int Id { get; set; } public int AreaCode { get; set; } public int PhoneNumber { get; set; } }
/// <summary>A node of the service tree: SECAO (section), SOLICITACAO (request type), CONTEUDO (page) or LINK (external).</summary>
public class Item
{
    public int Id { get; set; }
    public int? Parent { get; set; }
    public string Type { get; set; } = "";
    public string Description { get; set; } = "";
    public string? Introduction { get; set; }
    public string? UrlImage { get; set; }
    public string? ExternalUri { get; set; }
    public bool Top { get; set; }
    public int Order { get; set; }
    public List<string>? Platforms { get; set; }
    public bool HasMap { get; set; }
    public bool Anonymous { get; set; }
    public bool Sigilous { get; set; }
    public string? Content { get; set; }
    public int FormId { get; set; }
    public string? Form { get; set; }
}
public class Req
{
    public int Id { get; set; }
    public int TypeId { get; set; }
    public int? IdUser { get; set; }
    public string Status { get; set; } = "";
    public DateTime Start { get; set; }
    public string? Description { get; set; }
    public Addr? Address { get; set; }
    public string? FormResult { get; set; }
    /// <summary>Each attachment's file name and when it was sent.</summary>
    public Dictionary<string, DateTime> Attachments { get; set; } = [];
    public List<Event> History { get; set; } = [];
}
public class Addr
{
    public string? Address { get; set; }
    public string? Number { get; set; }
    public string? Neighborhood { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? ZipCode { get; set; }
    public string? Complement { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public string? Formatted { get; set; }
}
public class Event { public DateTime Date { get; set; } public string Text { get; set; } = ""; }
public class CancelReason { public int Id { get; set; } public string Reason { get; set; } = ""; public string DeafaultAnswer { get; set; } = ""; }
public class Qna { public string Question { get; set; } = ""; public string Answer { get; set; } = ""; }
public class Square { public string Name { get; set; } = ""; public string Address { get; set; } = ""; public string Phone { get; set; } = ""; }
public class Channel { public string Name { get; set; } = ""; public string Number { get; set; } = ""; }
public class AppVersions { public string AndroidVersion { get; set; } = ""; public string IosVersion { get; set; } = ""; }
public class Survey { public int? Rating { get; set; } public string? Comment { get; set; } public DateTime Date { get; set; } public int? IdUser { get; set; } }

// Request bodies as the app's Newtonsoft models serialize them (extra members are ignored).
public class UserIn { public string? Name { get; set; } public string? SocialName { get; set; } public string? ZipCode { get; set; } public string? Cpf { get; set; } public string? Email { get; set; } public string? Password { get; set; } public List<Phone>? PhoneNumbers { get; set; } }
public class RequestIn { public string? Description { get; set; } public int RequestTypeId { get; set; } public string? RequestFormUrlResult { get; set; } public int? IdUser { get; set; } public Addr? Address { get; set; } public List<string>? AttachmentList { get; set; } }
public class CancelIn { public string? IdRequest { get; set; } public string? Reason { get; set; } public string? ReasonDetail { get; set; } }
public class ComplementIn { public string? Description { get; set; } public List<string>? AttachmentList { get; set; } public int RequestId { get; set; } }
#endregion
