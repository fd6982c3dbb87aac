/*
 * Tests the app's start, sign-up, sign-in, tutorials and info pages. Each test drives the app with
 * text commands and inspects the screen each command returns. The constructor calls Fresh, which
 * closes every activity, clears every stored preference key and marks the sign tutorial as seen;
 * Dispose closes the activities again. Restart closes and relaunches, returning the first screen.
 * Fresh, Close, Restart, Text and Type are internal static so that other test classes, such as
 * PushTests through using static, reuse them.
 */
using System.Xml.Linq;
using Android;
using Android.App;
using PushSharp.Client;
using RentaTec.Command;
using RentaTec.Utils.Xml;
using SylaTorDevice;
using Xunit;
using Preferences = SylaTor.Session.SharedPreferences;
using Strings = SylaTor.Resource.String;
using static AppTests;

/// <summary>
/// The app's first jobs on the device, as a new user does them. Each test begins with no screen open and the app's
/// preferences forgotten but for the tutorials already seen, and leaves no screen open for the core's tests.
/// </summary>
public class StartAndSignInTests : IClassFixture<ServerFixture>, IDisposable
{
    private readonly Preferences _preferences = new Preferences(Application.Context);

    public StartAndSignInTests()
    {
        Fresh(_preferences);
    }

    internal static void Fresh(Preferences preferences)
    {
        Close();
        // SYLATOR_DATA must be set, since Path.Combine throws ArgumentNullException on a null
        // part.
        var file = Path.Combine(Environment.GetEnvironmentVariable("SYLATOR_DATA"), "shared_prefs", "SylaTor.xml");
        // Each child of the root names its key in a "name" attribute. With no file there is
        // nothing to remove.
        if (File.Exists(file))
            foreach (var key in XDocument.Load(file).Root.Elements())
                preferences.Remove((string)key.Attribute("name"));
        // Set after the clearing so the sign tutorial stays hidden;
        // TutorialsShowUntilTheFirstSignUp removes it to see the tutorials.
        preferences["tutorial_sign"] = "true";
    }

    public void Dispose()
    {
        Close();
    }

    internal static void Close()
    {
        // Finish runs inside Host.Run over a ToList copy, and WaitIdle follows so the next command
        // starts with no screen open.
        Host.Run(() => Host.Activities.ToList().ForEach(activity => activity.Finish()));
        Host.WaitIdle();
    }

    internal static string Restart()
    {
        Close();
        return Device.Launch();
    }

    internal static string Text(int id)
    {
        return Application.Context.Resources.GetString(id);
    }

    internal static string Type(string address, string password, string repeated = null)
    {
        Execute("type emailText " + address);
        Execute("type passwordText " + password);
        // Only the three-argument form returns a screen; otherwise the result is empty. Callers
        // that need to see a dialog raised by typing must pass the repeated password.
        return repeated == null ? "" : Execute("type repasswordText " + repeated);
    }

    [Fact]
    public void StartRegistersForPushWhenItIsOnThenOpensSignIn()
    {
        // Unregistering first means "GCM Registered" can only come from the start that follows.
        PushClient.UnRegister(Application.Context);
        _preferences["push"] = "false";
        Assert.DoesNotContain("GCM Registered", Restart());
        _preferences["push"] = "true";
        var screen = Restart();
        Assert.StartsWith("== SignInActivity", screen);
        Assert.Contains("GCM Registered", screen);
    }

    [Fact]
    public void SignUpChecksTheFieldsThenOpensTheNewBox()
    {
        Restart();
        Execute("click signUpButton");
        // The first click opens the sign-up screen; a second click there with empty fields shows
        // the empty-fields message.
        Assert.Contains(Text(Strings.empty_sign_in_text), Execute("click signUpButton"));
        Execute("click OK");
        // The passwords differ ("secret" against "secrets"), so sign-up must refuse them.
        Type(Guid.NewGuid().ToString("N") + "@example.org", "secret", "secrets");
        Assert.Contains(Text(Strings.invalid_passwords_text), Execute("click signUpButton"));
        Execute("click OK");
        Type(Guid.NewGuid().ToString("N") + "@example.org", "secret", "secret");
        Assert.StartsWith("== ContactTab", Execute("click signUpButton"));
    }

    [Fact]
    public void SignInKeepsTheUserSignedInAndRemembersTheAddress()
    {
        var address = Guid.NewGuid().ToString("N") + "@example.org";
        // The account is made over the network, not through the screens: the session id parsed
        // from StartCommand's result is passed on to SignUpCommand.
        NetworkJobsTests.Run(new SignUpCommand(Xml.GetStart(Xml.ToXDocument(NetworkJobsTests.Run(new StartCommand()).Result)).SesId, address, "secret"));
        // The last user is the one with the latest sign-in, to the second: no earlier test's user may share it.
        Thread.Sleep(1000);
        Restart();
        Assert.Contains(Text(Strings.empty_sign_in_text), Execute("click signInButton"));
        Execute("click OK");
        Type(address, "wrong!");
        Assert.Contains(Text(Strings.error_405), Execute("click signInButton"));
        Execute("click OK");
        Type(address, "secret");
        Execute("check checkBox2");
        // Checking checkBox2 first is what makes the following Restart land on ContactTab instead
        // of sign-in.
        Assert.StartsWith("== ContactTab", Execute("click signInButton"));
        Assert.StartsWith("== ContactTab", Restart());
        Execute("click " + Text(Strings.no_emoti_text));
        Execute("back");
        Execute("click " + Text(Strings.yes_emoti_text));
        Assert.Contains("emailText EditText \"" + address + "\"", Restart());
        // Before this pass the address field held the address at start; after signing in with
        // checkBox1 checked, it starts empty.
        Execute("check checkBox1");
        Execute("type passwordText secret");
        Execute("click signInButton");
        Execute("back");
        Execute("click " + Text(Strings.yes_emoti_text));
        Assert.Contains("emailText EditText \"\"", Restart());
    }

    [Fact]
    public void TutorialsShowUntilTheFirstSignUp()
    {
        _preferences.Remove("tutorial_sign");
        Restart();
        // Typing into the address field is what raises the id tutorial.
        Assert.Contains(Text(Strings.tutorial_id_text), Execute("type emailText x"));
        Execute("back");
        Assert.Contains(Text(Strings.tutorial_signup_text), Execute("click signUpButton"));
        Assert.StartsWith("== SignUpActivity", Execute("back"));
        Assert.Contains(Text(Strings.tutorial_signup_password_text), Type(Guid.NewGuid().ToString("N") + "@example.org", "secret", "secret"));
        Assert.Contains(": tutorial |", Execute("click signUpButton"));
        Restart();
        // tutorial_sign was never restored, so the missing dialog shows that the first sign-up
        // itself ends the tutorials.
        Assert.DoesNotContain("dialog", Execute("type emailText x"));
    }

    [Fact]
    public void InfoPolicyAndTermsPagesOpen()
    {
        Restart();
        Assert.Contains("info_web_view WebView https://www.infopages.example/info", Execute("click infoButton"));
        Execute("back");
        Execute("click signUpButton");
        // Each entry pairs a view to click with the activity it must open, split on the space.
        foreach (var link in new[] { "textView3 ServiceActivity", "textView4 PolicyActivity" }.Select(l => l.Split(' ')))
        {
            var screen = Execute("click " + link[0]);
            Assert.StartsWith("== " + link[1], screen);
            Assert.Contains("WebView file:///android_asset/", screen);
            Execute("back");
        }
    }
}
