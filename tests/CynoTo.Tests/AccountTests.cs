/*
 * Drives the sign-up, login, gov.br, password recovery, policy and terms, profile and field-mask
 * flows on a phone booted against the shared city server. Each test taps and types by what the
 * screen shows, reads back the screen text, and checks the result in the phone's stored
 * preferences or in the server's data. Most tests start with the preference that skips the
 * tutorial. AccountRuleTests calls the field validators and the phone splitter directly, with no
 * phone.
 */
using System.Net.Http.Json;
using System.Text;
using CynoTo.Behaviors;
using CynoTo.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Xunit;

namespace CynoTo.Tests;

public class AccountTests(ServerFixture server) : AppTest(server)
{
    /// <summary>
    /// A new dictionary on each read, so a test that changes its preferences never affects another
    /// test.
    /// </summary>
    static Dictionary<string, string> PastTutorial => new() { ["Tutorial"] = "true" };

    /// <summary>A CPF nobody has, with its check digits.</summary>
    static string NewCpf()
    {
        // Nine random digits, followed by the two CPF check digits. For each check digit, the
        // digits so far are weighted from n+1 down to 2, and the sum is taken times 10 mod 11 mod
        // 10; a remainder of 10 becomes 0. For 111444777 the first sum is 162, and 1620 % 11 = 3.
        // With the 3 appended the second sum is 204, and 2040 % 11 = 5. That gives 11144477735.
        var d = Enumerable.Range(0, 9).Select(_ => Random.Shared.Next(10)).ToList();
        for (var n = 9; n <= 10; n++)
            d.Add(Enumerable.Range(0, n).Sum(i => d[i] * (n + 1 - i)) * 10 % 11 % 10);
        return string.Concat(d);
    }

    /// <summary>
    /// Finds the first Entry on the current page whose placeholder begins with the text, so a short
    /// prefix such as "CPF" matches a longer placeholder. First throws if no Entry matches.
    /// </summary>
    Entry Field(string placeholder) =>
        phone.Page.GetVisualTreeDescendants().OfType<Entry>().First(e => e.Placeholder.StartsWith(placeholder));

    /// <summary>Taps, checks the alert's text and answers OK.</summary>
    void Alert(string tap, string text)
    {
        // Tap returns the screen with the alert open. Do("1") then picks the alert's first button.
        Assert.Contains(text, Tap(tap));
        Do("1");
    }

    /// <summary>
    /// From the introduction, one button opens the login portal and the other opens the first
    /// sign-up step.
    /// </summary>
    [Fact]
    public void IntroductionButtonsReachLoginAndSignUp()
    {
        Boot(PastTutorial);
        Assert.Contains("LoginPortalView", Tap("(Entrar)"));
        Do("back");
        Assert.Contains("FirstSignupPageView", Tap("Cadastre-se"));
    }

    [Fact]
    public void SignUpStepOneGivesItsAlerts()
    {
        // The errors are raised one at a time, each with the other fields valid. This shows which
        // check fires for which input.
        Boot(PastTutorial);
        Tap("Cadastre-se");
        Alert("Próximo", "Preencha todos os campos.");
        Type("Nome completo", "Ana");
        Type("CPF", "11144477735");
        // Month 13 cannot form a date, so the field text turns red rather than being rejected.
        Type("Data de nascimento", "31131970");
        Assert.Equal(Colors.Red, Field("Data de nascimento").TextColor);
        Assert.Contains("Data de nascimento: 20/01/1970", Type("Data de nascimento", "20011970"));
        Assert.Equal(Colors.Black, Field("Data de nascimento").TextColor);
        // A single word is refused as a full name.
        Alert("Próximo", "nome completo (nome e sobrenome)");
        Type("Nome completo", "Ana Santos");
        // This CPF has valid check digits, so the server's duplicate check is what answers.
        Alert("Próximo", "Este CPF já está cadastrado.");
        // Ten digits give the short invalid message. Eleven digits with a wrong check digit give
        // the longer message.
        Type("CPF", "1114447773");
        Alert("Próximo", "\nCPF inválido.\n");
        Type("CPF", "11144477736");
        Alert("Próximo", "CPF inválido. Verifique");

        // Maria's CPF with her birth date brings up a dialog that shows her e-mail partly hidden.
        // Its second option leads to password recovery.
        Assert.Contains("CPF: 390.533.447-05", Type("CPF", "39053344705"));
        Type("Data de nascimento", "12041985");
        Assert.Contains("O CPF 390.533.447-05 já está cadastrado com o e-mail ma*********@vilamodelo.example", Tap("Próximo"));
        Assert.Contains("RecoverPasswordPageView", Do("2"));
    }

    [Fact]
    public void SignUpStoresThePersonAndItsLoginOpensTheHomeShell()
    {
        // A fresh CPF and an e-mail built from it, so a run can sign up again without hitting the
        // duplicate checks.
        var cpf = NewCpf();
        var email = $"ana.{cpf}@teste.example";
        Boot(PastTutorial);
        Tap("Cadastre-se");
        Type("Nome completo", "Ana Teste");
        Type("Nome social", "Aninha");
        Type("CPF", cpf);
        Type("Data de nascimento", "01021990");
        Assert.Contains("SecondSignupPageView", Tap("Próximo"));
        Alert("Cadastrar", "Preencha todos os campos.");
        // Each row has exactly one fault. The expected alert names that fault, and the last row
        // uses Maria's e-mail, which is already taken.
        foreach (var (mail, confirmMail, password, confirm, alert) in new[]
        {
            ("ana@x", "ana@x", "segredo", "segredo", "E-mail inválido."),
            (email, email, "12345", "12345", "no mínimo 6 caracteres"),
            (email, "outra@teste.example", "segredo", "segredo", "e-mails informados não são iguais"),
            (email, email, "segredo", "segredo1", "senhas informadas não são iguais"),
            ("maria.silva@vilamodelo.example", "maria.silva@vilamodelo.example", "segredo", "segredo", "Este e-mail já está cadastrado."),
        })
        {
            Type("E-mail", mail);
            Type("Confirme o e-mail", confirmMail);
            Type("Senha", password);
            Type("Confirme a senha", confirm);
            Alert("Cadastrar", alert);
        }
        Type("E-mail", email);
        Type("Confirme o e-mail", email);
        // A trailing "!" completes the entry. Completing one e-mail field must move focus to the
        // next field shown.
        Do($"{phone.N("E-mail")}!");
        Assert.True(((IView)Field("Confirme o e-mail")).IsFocused);
        Do($"{phone.N("Confirme o e-mail")}!");
        Assert.True(((IView)Field("Confirme a senha")).IsFocused);

        Assert.Contains("FinishSignupPageView", Tap("Cadastrar"));
        // Single also checks that the sign-up stored exactly one person with this CPF.
        var person = server.Data.People.Single(p => p.Cpf == cpf);
        Assert.Equal(("Ana Teste", "Aninha", email), (person.Name, person.SocialName, person.Email));
        // Logging in after sign-up greets the social name rather than the full name.
        Assert.Contains("Aninha", Tap("Entrar"));
        Assert.Contains(cpf, phone.Preferences["User"]);
        Assert.Empty(phone.Crashes);
    }

    [Theory]
    [InlineData("39053344705", "390.533.447-05")]
    [InlineData("maria.silva@vilamodelo.example", "maria.silva@vilamodelo.example")]
    [InlineData("Maria.Silva@VilaModelo.example", "Maria.Silva@VilaModelo.example")]
    public void LoginStoresTheUserAndOpensTheHomeShell(string document, string shown)
    {
        Boot(PastTutorial);
        Tap("Entrar");
        Alert("(Entrar)", "Preencha todos os campos.");
        // A CPF shows with its mask, while e-mails show exactly as typed, case included.
        Assert.Contains("CPF, CNPJ ou e-mail: " + shown + "\n", Type("CPF, CNPJ", document));
        Type("Senha", "errada");
        // The eye icons switch the password between plain text and asterisks.
        Assert.Contains("Senha: errada", Tap("eye.png"));
        Assert.Contains("Senha: ******", Tap("eyehide.png"));
        Alert("(Entrar)", "CPF ou senha incorretos.");
        // The push token is cleared first, so the assertion after login proves the login sent a
        // token again.
        server.Data.People.Single(p => p.Id == 1).PushToken = null;
        Type("Senha", MariaPassword);
        Assert.Contains("(Minhas solicitações)", Tap("(Entrar)"));
        Assert.Contains("\"IdUser\":1,", phone.Preferences["User"]);
        Assert.False(string.IsNullOrEmpty(server.Data.People.Single(p => p.Id == 1).PushToken));
    }

    [Fact]
    public void GovBrLoginStoresTheUserAndOpensTheHomeShell()
    {
        Boot(PastTutorial);
        Tap("Cadastre-se");
        Type("Nome completo", "Maria da Silva");
        Type("CPF", "39053344705");
        Type("Data de nascimento", "12041985");
        Tap("Próximo");
        // Maria's CPF and birth date raise the same dialog as at sign-up. Its first option opens
        // the gov.br login page.
        Assert.Contains("LoginGovBrPageView", Do("1"));
        Tap("Dicas");
        // phone.Opened records the links the app opened outside itself.
        Assert.Contains("gov.br", phone.Opened.Last());
        Assert.Contains(server.Data.Policy, Tap("Política"));
        Tap("Voltar");
        Assert.Contains(server.Data.Terms, Tap("Termos"));
        Assert.Contains("LoginGovBrPageView", Tap("Voltar"));
        Assert.Contains("(Minhas solicitações)", Tap("Entrar com gov.br"));
        Assert.Contains("\"IdUser\":1,", phone.Preferences["User"]);
        Assert.Empty(phone.Crashes);
    }

    [Fact]
    public void PasswordRecoveryReachesTheSuccessPage()
    {
        Boot(PastTutorial);
        Tap("Entrar");
        Tap("Esqueci minha senha");
        Type("E-mail", "ana@x");
        Alert("Enviar", "E-mail inválido.");
        Type("E-mail", "ninguem@teste.example");
        Alert("Enviar", "E-mail não cadastrado.");
        Type("E-mail", "maria.silva@vilamodelo.example");
        Assert.Contains("PasswordRecoverSucessPageView", Tap("Enviar"));
        Assert.Contains("IntroductionPageView", Tap("Voltar ao início"));
    }

    [Fact]
    public void PolicyAndTermsShowTheServerTextsAndGoBack()
    {
        // Each page shows its own name between "==" marks, which proves "Voltar" returned to the
        // page it came from.
        void ShowAndGoBackTo(string page)
        {
            Assert.Contains(server.Data.Policy, Tap("Política"));
            Assert.Contains($"== {page} ==", Tap("Voltar"));
            Assert.Contains(server.Data.Terms, Tap("Termos"));
            Assert.Contains($"== {page} ==", Tap("Voltar"));
        }
        Boot(PastTutorial);
        Tap("Entrar");
        ShowAndGoBackTo("LoginPortalView");
        // The first phone is disposed before a second, signed-in phone is booted in the same test.
        phone.Dispose();
        BootSignedIn();
        Tap("Mais");
        ShowAndGoBackTo("Mais");
    }

    [Fact]
    public void ProfilePhoneChangeIsSavedOnTheServerAndInTheStoredUser()
    {
        var cpf = NewCpf();
        using var http = new HttpClient { BaseAddress = new Uri(server.Server.Urls.First()) };
        // A person is created and logged in through the server's API, and the login reply is
        // stored as the User preference. The app therefore starts with that person signed in.
        http.PostAsJsonAsync("api/pessoas", new { Name = "Rosa Lima", Cpf = cpf, Email = $"rosa.{cpf}@teste.example", Password = "segredo" }).Result.EnsureSuccessStatusCode();
        http.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(cpf + ":segredo")));
        Boot(new Dictionary<string, string> { ["Tutorial"] = "true", ["User"] = http.PostAsync("api/login", null).Result.Content.ReadAsStringAsync().Result });
        var screen = Tap("Perfil");
        Assert.Contains("Rosa Lima", screen);
        Assert.Contains(cpf, screen);
        // Seven digits fail the phone rule. Eleven digits are masked as a mobile number and saved
        // split into area code and number.
        Type("(00)", "1191234");
        Alert("Salvar", "Telefone inválido");
        Assert.Contains("(11)91234-5678", Type("(00)", "11912345678"));
        Tap("Salvar");
        var saved = server.Data.People.Single(p => p.Cpf == cpf).PhoneNumbers.Single();
        Assert.Equal((11, 912345678), (saved.AreaCode, saved.PhoneNumber));
        Assert.Contains("\"AreaCode\":11,\"PhoneNumber\":912345678", phone.Preferences["User"]);
        // An empty line returns the current screen, which is still the profile.
        Assert.Contains("(Perfil)", Do(""));
    }

    /// <summary>The masks as typed into the field of the page that uses them.</summary>
    [Theory]
    [InlineData("Entrar", "CPF, CNPJ", "12345678000195", ": 12.345.678/0001-95\n")]
    [InlineData("Entrar", "CPF, CNPJ", "1234567890", ": 1234567890\n")]
    [InlineData("Entrar", "CPF, CNPJ", "ana@x", "O e-mail digitado não é válido")]
    [InlineData("Cadastre-se", "Data de nascimento", "120419851", ": 12/04/1985\n")]
    [InlineData("Perfil", "(00)", "1134567890", ": (11)3456-7890\n")]
    public void MasksFormatWhatIsTyped(string page, string field, string typed, string shown)
    {
        // Only the profile mask needs a signed-in phone; the other pages are reached from the
        // introduction.
        if (page == "Perfil")
            BootSignedIn();
        else
            Boot(PastTutorial);
        Tap(page);
        Assert.Contains(shown, Type(field, typed));
    }

    [Theory]
    [InlineData("01011000", "01011-000")]
    [InlineData("010110001", "01011-000")]
    public void CepMaskFormatsWhatIsTyped(string typed, string shown)
    {
        Boot();
        // The behavior is created by reflection, as a non-public type, and attached to a bare
        // Entry on the UI dispatcher. Text is added one character at a time, as typing would, so
        // the mask runs on each change. A ninth digit is dropped.
        Assert.Equal(shown, phone.Page.Dispatcher.DispatchAsync(() =>
        {
            var entry = new Entry();
            entry.Behaviors.Add((Behavior)Activator.CreateInstance(typeof(PhoneBehavior).Assembly.GetType("CynoTo.Behaviors.CepBehavior"), true));
            foreach (var c in typed)
                entry.Text += c;
            return entry.Text;
        }).Result);
    }
}

/// <summary>
/// Calls the validators and FormatHelper with no app or server behind them.
/// </summary>
public class AccountRuleTests
{
    /// <summary>
    /// The default arm serves the "phone" rows. A doubled inner space passes the name rule, while
    /// leading or trailing spaces fail it.
    /// </summary>
    [Theory]
    [InlineData("cpf", "390.533.447-05", true)]
    [InlineData("cpf", "390.533.447-0", false)]
    [InlineData("email", "maria.silva@vilamodelo.example", true)]
    [InlineData("email", "ana@x", false)]
    [InlineData("email", "ana silva@teste.example", false)]
    [InlineData("password", "123456", true)]
    [InlineData("password", "12345", false)]
    [InlineData("name", "Ana  Lima", true)]
    [InlineData("name", " Ana ", false)]
    [InlineData("phone", "(11)3456-7890", true)]
    [InlineData("phone", "(11)91234-5678", true)]
    [InlineData("phone", "(11)3456-789", false)]
    public void FieldRules(string rule, string value, bool valid) => Assert.Equal(valid, rule switch
    {
        "cpf" => FieldValidator.CpfValidatorWithMask(value),
        "email" => FieldValidator.EmailValidator(value),
        "password" => FieldValidator.PasswordValidator(value),
        "name" => FieldValidator.NameValidator(value),
        _ => FieldValidator.PhoneValidatorWithMask(value),
    });

    /// <summary>
    /// A landline keeps an eight-digit number and a mobile a nine-digit one, each after a two-digit
    /// area code.
    /// </summary>
    [Theory]
    [InlineData("(11)3456-7890", 11, 34567890)]
    [InlineData("(21)91234-5678", 21, 912345678)]
    public void PhoneSplitsIntoAreaCodeAndNumber(string phone, int areaCode, int number) =>
        Assert.Equal((areaCode, number), (FormatHelper.GetAreaCode(phone), FormatHelper.GetPhoneNumber(phone)));
}
