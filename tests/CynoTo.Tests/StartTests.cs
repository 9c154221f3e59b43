/*
 * Checks the first screens: the tutorial on a device with no stored preference, its two ways out,
 * and the home shell when a user is already stored.
 */
using Xunit;

namespace CynoTo.Tests;

public class StartTests(ServerFixture server) : AppTest(server)
{
    [Fact]
    public void FreshDeviceShowsTheTutorial()
    {
        var screen = Boot();
        Assert.Contains("TutorialPageView", screen);
        Assert.Contains("(Pular)", screen);
        Assert.Contains("IntroductionPageView", Tap("Pular"));
        // Either way out sets the Tutorial preference to "true", and the third relaunch shows it
        // is what skips the tutorial.
        Assert.Equal("true", phone.Preferences["Tutorial"]);

        phone.Preferences.Remove("Tutorial");
        phone.Relaunch();
        // Two swipes reach the last page, which drops the skip and swipe prompts and offers
        // "Começar a explorar" instead.
        Tap("deslizar");
        screen = Tap("deslizar");
        Assert.DoesNotContain("(Pular)", screen);
        Assert.DoesNotContain("deslizar", screen);
        Assert.Contains("IntroductionPageView", Tap("Começar a explorar"));
        Assert.Equal("true", phone.Preferences["Tutorial"]);

        phone.Relaunch();
        // An empty action just reads the screen after relaunch.
        Assert.Contains("IntroductionPageView", Do(""));
    }

    [Fact]
    public void StoredUserOpensOnTheHomeShell()
    {
        var screen = BootSignedIn();
        Assert.Contains("Maria", screen);
        Assert.Contains("(Minhas solicitações)", screen);
    }
}
