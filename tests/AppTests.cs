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

    public void Dispose()
    {
        Close();
        Run(new ClearTableCommand());
    }
}
