using Xunit;

namespace CynoTo.Tests;

public class StartTests(ServerFixture server) : AppTest(server)
{
    [Fact]
    public void FreshDeviceShowsTheTutorial()
    {
        var screen = Boot();
        Assert.Contains("TutorialPageView", screen);
    }
}
