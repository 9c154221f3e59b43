/*
 * Calls the app's request, person, account and address services directly against the test server,
 * without going through any screens. Config reads the configuration from the running app, so each
 * test boots first, and those that send user headers boot signed in. The tests check returned data
 * and, on failure, the status code or message carried by the thrown ExceptionHelper.
 */
using System.Globalization;
using System.Net;
using CynoTo.Helpers;
using CynoTo.Models.Address;
using CynoTo.Models.Configuration;
using CynoTo.Models.Request;
using CynoTo.Models.User;
using CynoTo.Services.Address;
using CynoTo.Services.Requests;
using CynoTo.Services.User;
using CynoTo.Strings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Devices.Sensors;
using Xunit;
using MauiApplication = Microsoft.Maui.Controls.Application;

namespace CynoTo.Tests;

/// <summary>
/// The app's services against the server, built as the view models build them: from the booted
/// app's IConfiguration, with the phone's stored user behind AddUserHeaders().
/// </summary>
public class ServiceTests(ServerFixture server) : AppTest(server)
{
    /// <summary>
    /// Only works after Boot, since it reads the IConfiguration registered in the first window's
    /// services.
    /// </summary>
    static ConfigurationModel Config() => ConfigurationModel.GetConfiguration(
        MauiApplication.Current!.Windows[0].Handler!.MauiContext!.Services.GetRequiredService<IConfiguration>());

    /// <summary>A CPF no one has: nine random digits and their two check digits.</summary>
    static string FreshCpf()
    {
        // The weight for digit i is n + 1 - i, so 10 down to 2 for the first check digit and 11
        // down to 2 for the second, which also covers the first check digit; for 123456789 the
        // sums 210 and 255 give check digits 0 and 9, making 12345678909.
        var c = Enumerable.Range(0, 9).Select(_ => Random.Shared.Next(10)).ToList();
        for (var n = 9; n <= 10; n++)
            c.Add(Enumerable.Range(0, n).Sum(i => c[i] * (n + 1 - i)) * 10 % 11 % 10);
        return string.Concat(c);
    }

    [Fact]
    public async Task SavedRequestWithFileIsReadBackInMyRequestsAndDetails()
    {
        BootSignedIn();
        var config = Config();
        var save = new RequestSaveService(config);
        // Needs the stored user from BootSignedIn; each service object adds its own headers, so
        // every new one below calls this too.
        save.AddUserHeaders();
        var path = Path.Combine(Path.GetTempPath(), $"svc-{Guid.NewGuid():N}.png");
        File.WriteAllBytes(path, [137, 80, 78, 71, 13, 10, 26, 10, 1, 2, 3]);

        // The returned name is where the server stored the file, relative to its FileFolder, which
        // is why it can be compared byte for byte.
        var stored = await save.SaveFile(path);
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(server.Data.FileFolder, stored)));
        File.Delete(path);

        // A fresh mark in the description makes the later search match only this run's request.
        var mark = Guid.NewGuid().ToString("N");
        var id = await save.SaveRequest(new RequestModel
        {
            RequestTypeId = 101, IdUser = 1, Description = $"Buraco fundo {mark}", AttachmentList = [stored],
            Address = new AddressModel { Address = "Rua das Flores", Number = "250", Neighborhood = "Centro", City = "Vila Modelo", State = "SP", ZipCode = "01010-000" }
        });

        var mine = new MyRequestsService(config);
        mine.AddUserHeaders();
        var found = Assert.Single(await mine.GetMyRequests(1, 1, mark));
        Assert.Equal((id, "Buraco na via", "ABERTA"), (found.IdRequest, found.Name, found.Status));

        var details = new RequestDetailsService(config);
        details.AddUserHeaders();
        var d = await details.GetRequestDetails(id, 1);
        // The status appears as "ABERTA" in the list but as "Aberta" in the details.
        Assert.Equal(("Aberta", $"Buraco fundo {mark}", "Rua das Flores, 250 - Centro"), (d.status, d.description, d.endereco));
        Assert.True(d.isCancel);
        Assert.Contains(stored, d.stringHtml);
    }

    [Fact]
    public async Task PersonByCpfIsFoundOrNoContentOrNotFoundForAnInvalidCpf()
    {
        Boot();
        var people = new PersonService(Config());

        var maria = await people.GetPersonByCpf(StringHelper.GetCpf(MariaCpf), StringHelper.GetDate("12/04/1985"));
        Assert.Equal((1, "maria.silva@vilamodelo.example"), (maria.IdUser, maria.Email));

        var none = await Assert.ThrowsAsync<ExceptionHelper>(() => people.GetPersonByCpf(FreshCpf(), StringHelper.GetDate("01/02/1990")));
        Assert.Equal(HttpStatusCode.NoContent, none.ErrorCode);

        // Differs from the test user's document only in its last digit, and the server answers
        // NotFound instead of NoContent.
        var invalid = await Assert.ThrowsAsync<ExceptionHelper>(() => people.GetPersonByCpf("39053344706", StringHelper.GetDate("12/04/1985")));
        Assert.Equal(HttpStatusCode.NotFound, invalid.ErrorCode);
    }

    [Fact]
    public async Task AccountFailuresCarryWhatTheViewModelsCheck()
    {
        Boot();
        var config = Config();

        // The credentials are the bare CPF and a wrong password, joined by a colon and
        // Base64-encoded.
        var login = await Assert.ThrowsAsync<ExceptionHelper>(() =>
            new LoginService(config).Login(StringHelper.ToBase64(StringHelper.GetCpf(MariaCpf) + ":errada"), "token"));
        Assert.Equal(HttpStatusCode.Unauthorized, login.ErrorCode);

        var signUp = await Assert.ThrowsAsync<ExceptionHelper>(() => new SignUpService(config).SignUp(new UserModel
        {
            Name = "Ana Souza", CPF = "123.456.789-00", Email = $"ana.{Guid.NewGuid():N}@vilamodelo.example", Password = "senha123"
        }));
        Assert.Contains("cpf.invalido", signUp.ErrorMessage);

        var recovery = await Assert.ThrowsAsync<ExceptionHelper>(() => new PasswordService(config).RecoveryPassword($"{Guid.NewGuid():N}@vilamodelo.example"));
        Assert.Equal("E-mail não cadastrado.", recovery.ErrorMessage);
    }

    [Fact]
    public async Task PositionIsTakenOnlyOnANumberedStreetInTheCity()
    {
        Boot();
        var addresses = new AddressServices(Config());

        var a = await addresses.GetAddressByLatLong(new Location(-23.5500, -46.6392));
        Assert.Equal(("Avenida Brasil", "251", "Vila Modelo"), (a.Address, a.Number, a.City));

        var outside = await Assert.ThrowsAsync<ExceptionHelper>(() => addresses.GetAddressByLatLong(new Location(-23.6000, -46.7000)));
        Assert.Equal(ErrorStrings.LocationOutsideOfCity, outside.ErrorMessage);

        var square = await Assert.ThrowsAsync<ExceptionHelper>(() => addresses.GetAddressByLatLong(new Location(-23.5500, -46.6420)));
        Assert.Equal(ErrorStrings.AddressWithoutNumber, square.ErrorMessage);

        // A phone set to a comma-decimal language sends the same point.
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        a = await addresses.GetAddressByLatLong(new Location(-23.5500, -46.6392));
        Assert.Equal(("Avenida Brasil", "251"), (a.Address, a.Number));
    }
}
