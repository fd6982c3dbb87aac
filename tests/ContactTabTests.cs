/*
 * Walks the contacts screen through device commands after a real sign-in, and holds helpers the
 * compose tests reuse. SignIn restarts the app, signs in with the password secret and answers the
 * address book question. Correspondent makes a user with numbered texts waiting from a new sender.
 * AddressBook rewrites the contacts file under SYLATOR_DATA and tells the host that it changed.
 */
using Android;
using Android.App;
using RentaTec.Command;
using RentaTecServer;
using Xunit;
using Preferences = SylaTor.Session.SharedPreferences;
using Strings = SylaTor.Resource.String;
using static NetworkJobsTests;
using static StartAndSignInTests;

/// <summary>
/// The contacts screen after sign-in, each of its jobs as a new user does them. Messages come from a second user
/// through the core's commands, which share the app's session key: it sends before the app signs in, or before the
/// app's session expires and is renewed.
/// </summary>
public class ContactTabTests : AppTests
{
    public ContactTabTests(ServerFixture fixture)
        : base(fixture)
    {
    }

    /// <summary>
    /// Signs the user in on the device and answers the address book question, unless the answer is 0.
    /// </summary>
    internal static string SignIn(string address, int answer = Strings.no_emoti_text)
    {
        Restart();
        Type(address, "secret");
        var screen = Execute("click signInButton");
        // An answer of 0 returns the screen right after sign-in, for tests that expect another
        // dialog or an emptied list there.
        return answer == 0 ? screen : Execute("click " + Text(answer));
    }

    /// <summary>
    /// A new user with messages waiting from another, whose address is the sender.
    /// </summary>
    internal static string Correspondent(int count, out string sender)
    {
        string user = SignUp();
        // The sender sends count texts numbered from 1, so a count of 2 gives "text 1" and "text
        // 2".
        SendTexts(sender = SignUp(), user, Enumerable.Range(1, count).Select(i => "text " + i).ToArray());
        return user;
    }

    /// <summary>
    /// The phone's address book becomes these lines, and the app hears that it changed.
    /// </summary>
    internal static void AddressBook(params string[] lines)
    {
        // Called with no lines, this writes an empty book, which tests use to clean up.
        File.WriteAllLines(Path.Combine(Environment.GetEnvironmentVariable("SYLATOR_DATA"), "contacts.txt"), lines);
        Host.ContactsChanged();
    }

    [Fact]
    public void TabsTurnWithThePagerAndShowComposeOnTheFirstOnly()
    {
        SignIn(SignUp());
        // Page 1 is the secure contacts tab with the compose bar gone. Pages 2 and 3 show their
        // own texts, and page 0 brings compose back.
        var screen = Execute("item pager 1");
        Assert.Contains("indicator TabPageIndicator \"" + Text(Strings.contact_tab_insec_contacts_text) + "\"", screen);
        Assert.Contains(Text(Strings.contact_tab_no_contacts_with_secure), screen);
        Assert.Contains("new_message LinearLayout gone", screen);
        Assert.Contains(Text(Strings.contact_tab_no_siob_contacts), Execute("item pager 2"));
        Assert.Contains(Text(Strings.settings_help_us), Execute("item pager 3"));
        Assert.Contains("new_message LinearLayout visible", Execute("item pager 0"));
    }

    [Fact]
    public void ACorrespondentOpensWithItsMessagesDecrypted()
    {
        string anna, screen = SignIn(Correspondent(2, out anna));
        // The sender's row is at index 2: the local part of the address, two fields, and the count
        // 2 at the end of the line.
        Assert.Matches("2: " + anna.Split('@')[0] + @" \| \S+ \S+ \| 2\r?\n", screen);
        screen = Execute("item list 2");
        Assert.StartsWith("== MessagesActivity", screen);
        Assert.Contains("1: " + anna, screen);
        Assert.Contains("| text 2 |", screen);
        // After returning, no row ends in the count 2 any more.
        Assert.DoesNotMatch(@"\| 2\r?\n", Execute("back"));
    }

    [Fact]
    public void SearchFiltersTheListUntilItIsEmptied()
    {
        string anna, ben = Correspondent(1, out anna);
        AddressBook("Anna Smith; " + anna);
        SignIn(ben, Strings.yes_emoti_text);
        // Six characters from index 3 of the address are typed; the named contact stays at row 2,
        // and no row 3 remains.
        var screen = Execute("type etxt_search " + anna.Substring(3, 6));
        Assert.Contains("2: Anna Smith", screen);
        Assert.DoesNotContain("3: ", screen);
        // A term with no match leaves only the add-contact row, and an empty term brings the
        // contact back.
        Assert.Contains("2: " + Text(Strings.mli_disabled_add_new_contact), Execute("type etxt_search zzz"));
        Assert.Contains("2: Anna Smith", Execute("type etxt_search "));
        AddressBook();
    }

    [Fact]
    public void RefreshShowsNewMessagesAndRenewsAnExpiredSession()
    {
        string anna, ben = Correspondent(1, out anna);
        SignIn(ben);
        SendTexts(anna, ben, "two", "three");
        // The store remembers an expired session's user for its client. The session the refresh
        // then opens continues as the same user, shown by a changed sesid and a count of 3.
        _server.Store.ExpireSessions();
        var session = _preferences["sesid"];
        var screen = Execute("click taptorefreshheader_button");
        Assert.Contains("0: " + Text(Strings.contact_tab_last_refresh), screen);
        Assert.Matches(@"\| 3\r?\n", screen);
        Assert.NotEqual(session, _preferences["sesid"]);
    }

    [Fact]
    public void ALongPressDeletesAllMessagesOfACorrespondent()
    {
        var ben = Correspondent(2, out _);
        SignIn(ben);
        // A long press asks first, and yes empties the list.
        Assert.Contains(Text(Strings.messages_ask_delete_messages), Execute("longitem list 2"));
        Assert.Contains("list ListView gone", Execute("click " + Text(Strings.messages_ask_delete_messages_yes)));
        // Signing in again, with no question answered, still shows the list gone, so the messages
        // were removed on the server.
        Assert.Contains("list ListView gone", SignIn(ben, 0));
    }

    [Fact]
    public void PhoneContactsAreReadAfterTheQuestionAndAgainFromTheMenu()
    {
        var book = Path.Combine(Environment.GetEnvironmentVariable("SYLATOR_DATA"), "contacts.txt");
        // The first contact has two addresses: page 2 shows the first, and opening it lists the
        // second in brackets.
        File.WriteAllLines(book, new[] { "Carl Jones; carl@example.org; carl@example.net", "Anna Smith; anna@example.org" });
        SignIn(SignUp(), Strings.yes_emoti_text);
        Assert.Contains("2: Carl Jones | carl@example.org", Execute("item pager 2"));
        Assert.Contains("[carl@example.net]", Execute("item list 2"));
        Assert.Contains("1: carl@example.net", Execute("click carl@example.net"));
        Execute("back");
        // A contact appended to the file shows after the menu's refresh, with no new sign-in.
        File.AppendAllLines(book, new[] { "Bert; bert@example.org" });
        Assert.Contains("2: Bert | bert@example.org", Execute("menu " + Text(Strings.read_contacts_refresh)));
    }

    [Fact]
    public void SettingsRowsOpenPagesDialogsAndOtherApps()
    {
        SignIn(SignUp());
        var rows = Execute("item pager 3");
        // Rows 0 and 1 leave the settings screen unchanged.
        Assert.Equal(rows, Execute("item list 0"));
        Assert.Equal(rows, Execute("item list 1"));
        // Rows 2 and 3 open web pages whose path is the second word.
        foreach (var page in new[] { "2 faq_android", "3 updates_android" }.Select(p => p.Split(' ')))
        {
            Assert.Contains("info_web_view WebView http://www.secure-messenger.example/" + page[1], Execute("item list " + page[0]));
            Execute("back");
        }
        Assert.Contains("intent: Intent { act=android.intent.action.VIEW dat=" + Text(Strings.settings_info_darkmarket), Execute("item list 4"));
        Execute("item list 5");
        // Row 5 asks first: yes opens the app's market page, and no opens a mail intent.
        Assert.Contains("dat=market://details?id=sylaTor.sylaTor", Execute("click " + Text(Strings.yes_emoti_text)));
        Execute("item list 5");
        Assert.Contains("act=android.intent.action.SEND typ=message/rfc822", Execute("click " + Text(Strings.no_emoti_text)));
        Assert.Contains("dat=" + Text(Strings.settings_info_mailto_alternative), Execute("item list 6"));
        Assert.Contains("EMAIL=" + Text(Strings.settings_info_email), Execute("item list 7"));
        Execute("item list 8");
        Assert.Contains("WebView http://www.surveymonkey.com/s/QHQNPNN", Execute("click " + Text(Strings.contact_tab_error_dialog_ok)));
    }

    [Fact]
    public void TheNewVersionDialogOpensTheMarket()
    {
        // Setting new_version before sign-in brings up the dialog, and answering yes removes the
        // preference.
        _preferences["new_version"] = "true";
        var screen = SignIn(SignUp(), 0);
        Assert.Contains(Text(Strings.new_version_message), screen);
        Assert.Contains("dat=market://details?id=sylaTor.sylaTor", Execute("click " + Text(Strings.yes_emoti_text)));
        Assert.Null(_preferences["new_version"]);
    }

    [Fact]
    public void BackAsksThenSignsOut()
    {
        SignIn(SignUp());
        Execute("back");
        var screen = Execute("click " + Text(Strings.yes_emoti_text));
        Assert.StartsWith("== SignInActivity", screen);
        // Signing out unregisters GCM and removes sesid from the preferences.
        Assert.Contains("GCM Unregistered", screen);
        Assert.Null(_preferences["sesid"]);
    }
}
