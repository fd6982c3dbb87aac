/*
 * Tests how the app reacts to each kind of push, fed in as "push key=value" commands: a message
 * from the conversation on screen, an announcement, an update notice and a message from another
 * sender. Each test drives the app through Execute's text commands and checks the screen dump that
 * comes back. Some tests also read the app's preferences directly. Tap links the two by pulling a
 * notification's number out of a dump and clicking it.
 */
using System.Text.RegularExpressions;
using Android;
using Xunit;
using Strings = SylaTor.Resource.String;
using static ContactTabTests;
using static NetworkJobsTests;
using static StartAndSignInTests;

/// <summary>
/// The push service's four kinds of message, each handed to the app by the device as the push system would.
/// </summary>
public class PushTests : AppTests
{
    public PushTests(ServerFixture fixture)
        : base(fixture)
    {
    }

    /// <summary>
    /// Taps the notification the screen shows as new with this text.
    /// </summary>
    private static string Tap(string screen, string text)
    {
        // The pattern captures the digits before the given text, which is escaped so that "!" and
        // ":" match literally. If no line matches, the group is empty and the command is sent with
        // no number.
        return Execute("notification " + Regex.Match(screen, @"notification (\d+): " + Regex.Escape(text)).Groups[1].Value);
    }

    [Fact]
    public void AMessageFromTheOpenConversationReloadsIt()
    {
        string anna, ben = Correspondent(1, out anna);
        SignIn(ben);
        Execute("item list 2");
        Aside(() => SendTexts(anna, ben, "two"));
        var screen = Execute("push sender=" + anna);
        // Two message rows and no notification on the returned screen show that the push reloaded
        // the open list rather than posting a notification.
        Assert.Equal(2, Regex.Matches(screen, @"\d: subject \|").Count);
        Assert.DoesNotContain("notification", screen);
    }

    [Fact]
    public void AnAnnouncementIsPostedWithTheNextIdAndOpensSignIn()
    {
        SignIn(SignUp());
        var id = int.Parse(_preferences["notifid"]);
        var screen = Execute("push title=News text=For all");
        // The announcement takes the next notification id, so a stored 7 must become 8.
        Assert.Equal((id + 1).ToString(), _preferences["notifid"]);
        Assert.StartsWith("== SignInActivity", Tap(screen, "News: For all"));
        // A title-only push still posts, with nothing after "News: ". Line endings are normalised
        // so the check holds for "\r\n" dumps too.
        Assert.Contains("News: \n", Execute("push title=News").ReplaceLineEndings("\n"));
    }

    [Fact]
    public void AnUpdateNoticeSetsThePreferenceAndTheOpenContactsScreenShowsItsDialog()
    {
        Restart();
        Execute("push update=1");
        Assert.Equal("true", _preferences["new_version"]);
        // The preference is dropped so the signed-in contacts screen must show the dialog in
        // response to the second push itself.
        _preferences.Remove("new_version");
        SignIn(SignUp());
        Assert.Contains(Text(Strings.new_version_message), Execute("push update=1"));
    }

    [Fact]
    public void AMessageFromAnotherAddressIsNotifiedAndItsTapOpensThatConversation()
    {
        string anna, ben = Correspondent(1, out anna), carl = SignUp();
        SignIn(ben);
        Aside(() => SendTexts(anna, ben, "two"));
        var screen = Execute("push sender=" + anna + " subject=hi");
        Assert.Matches(@"\| 2\r?\n", screen);
        screen = Tap(screen, anna + " sent you a secure message!: Subject: hi Tap to View!");
        Assert.Contains("1: " + anna, screen);
        Aside(() => SendTexts(carl, ben, "from carl"));
        screen = Tap(Execute("push sender=" + carl), carl + " sent you a secure message!: Tap to View!");
        Assert.Contains("1: " + carl, screen);
        // One message row and a single MessagesActivity show that opening carl's conversation did
        // not leave anna's conversation open beneath it.
        Assert.Single(Regex.Matches(screen, @"\d: subject \|"));
        Assert.Single(Host.Activities.OfType<SylaTor.Activities.MessagesActivity>());
    }
}
