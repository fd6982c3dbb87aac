/*
 * Drives the app's conversation screen as a new user, while the other side's messages are made and
 * sent with the core's commands through the shared helpers. Encrypted and the decrypted access
 * class read the device store. OnServer asks the server, using the app's session id from
 * preferences, whether a message can still be downloaded. Each test can therefore check the
 * screen, the device store and the server. Aside sends from a separate session without losing the
 * app's session.
 */
using System.Text.RegularExpressions;
using Android.App;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTecServer;
using Xunit;
using Cryptography = RentaTec.Utils.Security.Cryptography;
using DecryptedMessages = RentaTec.DataAccessLayer.DecryptedMessage;
using EncryptedMessages = RentaTec.DataAccessLayer.EncryptedMessage;
using Preferences = SylaTor.Session.SharedPreferences;
using Strings = SylaTor.Resource.String;
using static ComposeTests;
using static ContactTabTests;
using static NetworkJobsTests;
using static StartAndSignInTests;

/// <summary>
/// The conversation with one address, each of its jobs as a new user does them; the other user's messages come
/// through the core's commands.
/// </summary>
public class MessagesTests : AppTests
{
    public MessagesTests(ServerFixture fixture)
        : base(fixture)
    {
    }

    /// <summary>
    /// Signs the user in and opens the conversation on the first row of the contacts screen.
    /// </summary>
    private static string Open(string user)
    {
        SignIn(user);
        return Execute("item list 2");
    }

    private static IList<RentaTec.DataLayer.EncryptedMessage> Encrypted(string address, Utility.FilterType filter = Utility.FilterType.Inbox)
    {
        return new EncryptedMessages(Database.Singleton).GetMessagesForAddress(address, filter);
    }

    private bool OnServer(int id)
    {
        // Any reply other than an error means the message is still on the server. Decrypted and
        // deleted messages are expected to answer with an error.
        return Run(new DownloadCommand(_preferences["sesid"], id)).CommandType != Invoker.CommandTypes.Error;
    }

    private static string Day(int days)
    {
        return Regex.Escape(DateTime.Now.AddDays(days).ToShortDateString());
    }

    [Fact]
    public void TheListShowsEachDayWithInAndOutRowsUnderTheAddressOrKnownNamesWhenComposing()
    {
        string anna, ben = Correspondent(1, out anna);
        // Moving the server's store back one day puts the earlier message under yesterday's date,
        // while the reply sent next falls under today.
        _server.Store.Backdate(TimeSpan.FromDays(1));
        SendTexts(ben, anna, "reply");
        SignIn(ben);
        Execute("click composeButton");
        Assert.Contains("1: " + anna, Execute("item mail_to_input 0"));
        Execute("back");
        // Day headers and message rows alternate, with the newest day first. The reply shows its
        // time and +23 hour because it was just sent with the default expiry of 86400 seconds.
        var rows = @"1: " + anna + @"\s+2: " + Day(0) + @"\s+3: subject \| [\d:]+ \| \+23 hour\s+4: " + Day(-1) + @"\s+5: subject \| text 1 \|";
        Assert.Matches(rows, Execute("item list 2"));
    }

    [Fact]
    public void PullToRefreshBringsNewMessagesInAndTakesExpiredOnesOut()
    {
        string anna, ben = Correspondent(1, out anna);
        Open(ben);
        Aside(() =>
        {
            var session = SendTexts(anna, ben, "new");
            // This message expires after five seconds, so repeated refreshes must eventually drop
            // it from the list.
            Run(new UploadFileCommand(session, Send(session, ben, "brief", "", CryptoMode.None, 5)));
        });
        var screen = Execute("click pulltorefreshlistview_imagebutton");
        Assert.Contains("| brief |", screen);
        Assert.Contains("| new |", screen);
        Until("click pulltorefreshlistview_imagebutton", refreshed => !refreshed.Contains("| brief |"));
    }

    [Fact]
    public void DecryptShowsTheTextAndKeepsItDecryptedHereOnly()
    {
        string anna, ben = Correspondent(1, out anna);
        _preferences["auto"] = "false";
        Assert.DoesNotContain("text 1", Open(ben));
        var id = Encrypted(anna).Single().Id;
        Assert.Contains("| text 1 |", Execute("click decryptImageButton"));
        Assert.Empty(Encrypted(anna));
        Assert.Equal("text 1", new DecryptedMessages(Database.Singleton).GetMessage(id).Text);
        // Decrypting moves the message from the encrypted table to the decrypted one under the
        // same id, and after that the server no longer gives it out.
        Assert.False(OnServer(id));
    }

    [Fact]
    public void TrashButtonsDeleteOneMessageAndSeveralHereAndOnTheServer()
    {
        string anna, ben = Correspondent(2, out anna);
        SendTexts(ben, anna, "reply");
        Open(ben);
        var reply = Encrypted(anna).Single().Id;
        Execute("item list 3");
        Execute("click trashImageButton");
        // The screen after the second tap is expected to list the two remaining messages.
        Assert.Equal(2, Regex.Matches(Execute("click trashImageButton"), @"\d: subject \|").Count);
        Assert.False(OnServer(reply));
        string screen = null;
        // Two rounds of selecting the third row and tapping the small trash button twice must
        // leave no message rows and nothing for anna in either local table.
        for (var i = 0; i < 2; i++)
        {
            Execute("item list 3");
            Execute("click SmallTrashButton");
            screen = Execute("click SmallTrashButton");
        }
        Assert.DoesNotMatch(@"\d: subject \|", screen);
        Assert.Empty(Encrypted(anna));
        Assert.Empty(new DecryptedMessages(Database.Singleton).GetMessagesForAddress(anna));
    }

    [Fact]
    public void AMessageIsForwardedAndMovedIntoTheSecureBagWhereReadingKeepsItEncrypted()
    {
        string anna = SignUp(), ben = SignUp(), carl = SignUp(), session = SendTexts(anna, ben);
        var files = new[] { LockedMessagesTests.File("a.txt", 1000), LockedMessagesTests.File("b.txt", 2000) };
        // The message carries two files so that both forwarding and the secure bag can be checked
        // to keep them byte for byte.
        Run(new UploadFileCommand(session, Send(session, ben, "text 1", "", CryptoMode.None), null, files.Select(file => new FileManager(file)).ToList()));
        _preferences["auto"] = "false";
        Open(ben);
        Execute("click decryptImageButton");
        Execute("item list 3");
        var screen = Execute("click forwardMailButton");
        Assert.Contains("messages_reader EditText \"text 1\"", screen);
        Assert.All(files, file => Assert.Contains("files_item_text TextView \"" + Path.GetFileName(file), screen));
        Execute("type mail_to_input " + carl);
        Execute("click messages_send_button");
        // carl gets the forward, whose subject gains "FWD: ", and each file arrives under its own
        // name with the same bytes.
        var forward = Receive(carl, ben);
        Assert.Equal("FWD: subject", forward.Message.Subject);
        Assert.Equal(files.Select(System.IO.File.ReadAllBytes), files.Select(file => forward.Files[Path.GetFileName(file)]));
        Execute("item list 3");
        screen = Execute("click addToSecureBagButton");
        Assert.Contains(Text(Strings.message_list_id_3), screen);
        Assert.All(files, file => Assert.Contains("files_item_text TextView \"" + Path.GetFileName(file), screen));
        // Sending from this form puts the message into the secure bag, which is listed on the
        // pager's second page.
        Execute("click messages_send_button");
        Execute("back");
        Execute("item pager 1");
        Assert.DoesNotContain("text 1", Execute("item list 1"));
        var id = Encrypted(anna, Utility.FilterType.SecureBag).Single().Id;
        Assert.Matches(@"\| text 1 \|.*\| (a\.txt \| b|b\.txt \| a)\.txt", Execute("click decryptImageButton"));
        // Decrypting in the secure bag writes the files into the Download folder under the message
        // id. The message itself stays encrypted, appears once, and is still on the server.
        Assert.Equal(files.Select(System.IO.File.ReadAllBytes), files.Select(file => System.IO.File.ReadAllBytes(new FileManager(Path.GetFileName(file), FileManager.BelnevikFolder.Download, id).FullPath)));
        Assert.Single(Encrypted(anna, Utility.FilterType.SecureBag));
        Assert.True(OnServer(id));
    }

    [Fact]
    public void OpenedAgainAfterTheAppRestartedItGoesBackToSignIn()
    {
        string anna, ben = Correspondent(1, out anna);
        SignIn(ben);
        Close();
        // A new session cryptography stands for the restarted process, so no one is signed in when
        // the notification is opened.
        LocalJobsTests.Session = new Cryptography();
        var screen = Execute("push sender=" + anna);
        screen = Execute("notification " + Regex.Match(screen, @"notification (\d+):").Groups[1].Value);
        Assert.StartsWith("== SignInActivity", screen);
        // The app is expected to set resume to true on its way to sign-in.
        Assert.Equal("true", _preferences["resume"]);
    }
}
