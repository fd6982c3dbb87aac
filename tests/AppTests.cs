using Android.App;
using RentaTec.Command;
using RentaTecServer;
using Xunit;
using Preferences = SylaTor.Session.SharedPreferences;
using static NetworkJobsTests;
using static StartAndSignInTests;

/// <summary>
/// A screen's jobs on the device: each test begins with no screen open and fresh preferences, and ends with no screen
/// open and no stored messages, so that the next test's screens show only its own.
/// </summary>
public abstract class AppTests : IClassFixture<ServerFixture>, IDisposable
{
    protected readonly Preferences _preferences = new Preferences(Application.Context);
    protected readonly Server _server;

    protected AppTests(ServerFixture fixture)
    {
        _server = fixture.Server;
        Fresh(_preferences);
    }

    /// <summary>
    /// A device command; one that answers an error did not happen, and fails the test.
    /// </summary>
    internal static string Execute(string line)
    {
        var screen = SylaTorDevice.Device.Execute(line);
        Assert.False(screen.StartsWith("error:"), line + ": " + screen);
        return screen;
    }

    /// <summary>
    /// Gives the device command again until the screen it answers passes the check, for at most half a minute.
    /// </summary>
    internal static string Until(string line, Func<string, bool> check)
    {
        var screen = Execute(line);
        for (var start = DateTime.Now; !check(screen); screen = Execute(line))
        {
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(30), line + ": " + screen);
            Thread.Sleep(200);
        }
        return screen;
    }

    public void Dispose()
    {
        Close();
        Run(new ClearTableCommand());
    }
}
