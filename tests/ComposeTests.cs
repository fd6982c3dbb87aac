/*
 * Drives the device through the compose form by text commands, sending from one new user to
 * another, and checks what the addressee got through Receive rather than through a second screen.
 * Receive finds the last message from the sender in the addressee's reloaded list and downloads
 * it. It reads and decrypts its encrypt.plist when the download answer names one, opens the mail
 * with the given message password, decrypts the text, and decrypts any file into the message's
 * download folder. Compose, Write, Tap, Draw and SetPassword each issue a fixed series of device
 * commands, so a test signs in, through Compose or SignIn, before it touches the form.
 */
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Android;
using Android.App;
using RentaTec.Command;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using Xunit;
using Cryptography = RentaTec.Utils.Security.Cryptography;
using Preferences = SylaTor.Session.SharedPreferences;
using Strings = SylaTor.Resource.String;
using static ContactTabTests;
using static NetworkJobsTests;
using static StartAndSignInTests;

/// <summary>
/// The compose form of the messages screen and the screens it opens, each job as a new user does it; the addressee, a
/// second user on the same server, takes what arrived with the core's commands.
/// </summary>
public class ComposeTests : AppTests
{
    /// <summary>
    /// Write puts its files under this root, and the gallery test hands the device the same full
    /// path with pick.
    /// </summary>
    private static readonly string SdCard = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

    /// <summary>
    /// Passing the fixture on runs the base constructor, which resets the preferences before each
    /// test.
    /// </summary>
    public ComposeTests(ServerFixture fixture)
        : base(fixture)
    {
    }

    /// <summary>
    /// What reached the addressee: the message, its text as decrypted, its encrypt.plist with each lock decrypted (null
    /// when it has none) and its files by name.
    /// </summary>
    internal record Received(EncryptedMessage Message, string Text, Info Info, Dictionary<string, byte[]> Files);

    /// <summary>
    /// The user signs in on the device, opens a new message and types the address and the text.
    /// </summary>
    private static void Compose(string user, string address, string text)
    {
        // SignIn answers the address book question with its default no, so composeButton is
        // clicked on the contacts screen.
        SignIn(user);
        Execute("click composeButton");
        Execute("type mail_to_input " + address);
        Execute("type messages_reader " + text);
    }

    /// <summary>
    /// The addressee signs in on a second phone and takes the message from the sender, opened with this message password.
    /// </summary>
    internal static Received Receive(string addressee, string sender, string password = "")
    {
        // Receive returns whatever the callback assigns here; it stays null if the callback is not
        // run.
        Received received = null;
        Aside(() =>
        {
            // The session returned here is the one every core command below runs with.
            var session = SendTexts(addressee, sender);
            // Last takes the last message in the reloaded list whose address is the sender. The
            // test that sends a locked message and then a file relies on this being the later of
            // the two.
            var message = Reload(session).Last(item => item.Address == sender);
            // The download answer is decrypted and parsed. Its UrlInfo is empty when the server
            // holds no info token for the message, since an upload's info token starts as an empty
            // string in the store.
            var download = Xml.GetDownload(Xml.ToXDocument(Decrypt(Run(new DownloadCommand(session, message.Id)))));
            Info info = null;
            // Only a message with a lock gets an info file here; for a plain message Info stays
            // null, as the first test asserts.
            if (download.UrlInfo != "")
            {
                Run(new DownloadInfoFile(session, message.Id, download));
                var plist = new FileManager("encrypt.plist", FileManager.BelnevikFolder.XmlData);
                info = Xml.GetInfo(Xml.ToXDocument(plist.ReadWrite));
                // The plist is deleted after reading, so a later Receive in the same run cannot
                // read this message's copy.
                plist.Delete();
                // Each location and pattern entry is decrypted one by one. The null-conditional
                // keeps a missing list null, which the password test asserts for LockPattern.
                info.Location = info.Location?.Select(new Cryptography().DecryptInfo).ToArray();
                info.LockPattern = info.LockPattern?.Select(new Cryptography().DecryptInfo).ToArray();
            }
            // MailCommand runs before the text and file are decrypted, with the sender and the
            // message password. Only the password test passes "pw"; the others pass the empty
            // default.
            Run(new MailCommand(session, sender, password));
            // The decrypted text carries SEND before the typed words, so typing "Hi Anna" yields
            // "SENDHi Anna".
            var text = Run(new DecryptTextCommand(message.Text)).Result;
            var files = new Dictionary<string, byte[]>();
            // No file name means no file download, and Files stays the empty dictionary.
            if (!string.IsNullOrEmpty(message.FileName))
            {
                Run(new DecryptFileCommand(Run(new DownloadFile(session, message.Id, download, message.FileName)).Result, message.Id));
                // Every file found in the message's download folder is collected under its bare
                // name. The file test expects c.txt and d.txt here while the message's FileName
                // ends with .zip.
                files = Directory.GetFiles(new FileManager(FileManager.BelnevikFolder.Download, message.Id).Folder).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            }
            received = new Received(message, text, info, files);
        });
        return received;
    }

    /// <summary>
    /// A file of random bytes on the sd card.
    /// </summary>
    private static byte[] Write(string path)
    {
        // Missing folders such as Docs or DCIM are created first, since File.WriteAllBytes throws
        // when the directory does not exist.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(SdCard, path)));
        // Random content makes each file distinct, so the byte comparison after receiving proves
        // the same file arrived.
        var bytes = RandomNumberGenerator.GetBytes(2000);
        File.WriteAllBytes(Path.Combine(SdCard, path), bytes);
        return bytes;
    }

    /// <summary>
    /// Taps the row of the list on the screen that shows this text first.
    /// </summary>
    private static string Tap(string screen, string text)
    {
        // List rows read "index: text". The regex takes the index of the first row whose text
        // follows "N: ", so a row "3: a.txt" gives "item list 3". With no match the group is empty
        // and the command carries no index.
        return Execute("item list " + Regex.Match(screen, @"(\d+): " + Regex.Escape(text)).Groups[1].Value);
    }

    private static string Draw(string dots)
    {
        // The dots are passed through unchanged as space-separated cell numbers of the pattern
        // view.
        return Execute("draw lpv_lock_pattern_view " + dots);
    }

    private static string SetPassword(string password, string repeated)
    {
        // The password dialog is opened, both fields are filled and saved. The screen after saving
        // is returned so a caller can look for the mismatch error.
        Execute("click messages_first_icon");
        Execute("type PasswordText " + password);
        Execute("type PasswordTextRe " + repeated);
        return Execute("click SaveBtn");
    }

    [Fact]
    public void ATextWithSubjectReachesItsAddresseeThenTheFormIsEmptyAndTheListShowsIt()
    {
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "Hi Anna");
        // Cc/bcc is clicked before the subject is typed. After sending, the reader is found empty
        // and visible, the subject empty and gone, and the list shows a row with the subject.
        Execute("click messages_cc_bcc");
        Execute("type messages_subject Hello");
        var screen = Execute("click messages_send_button");
        Assert.Contains("messages_reader EditText \"\" visible", screen);
        Assert.Contains("messages_subject EditText \"\" gone", screen);
        Assert.Matches(@"\d: Hello \|", screen);
        var received = Receive(anna, ben);
        Assert.Equal("Hello", received.Message.Subject);
        Assert.Equal("SENDHi Anna", received.Text);
        Assert.Equal(CryptoMode.None, received.Message.Mode);
        // With no date picked, the expiry is the start of the day 30 days on, in the form
        // Utility.ToLong gives.
        Assert.Equal(Utility.ToLong(DateTime.Now.Date.AddDays(30)), received.Message.Expire);
        Assert.Null(received.Info);
        Assert.Empty(received.Files);
    }

    [Fact]
    public void ARecipientPickedByNameAmongTheKnownOnesGetsTheMessage()
    {
        // The user gets one waiting text from the sender, so the sender is already a correspondent
        // before sign-in.
        string anna, ben = Correspondent(1, out anna);
        AddressBook("Anna Smith; " + anna);
        // The address book names the sender, and the question is answered yes, so that name
        // becomes the first suggestion in the address field.
        SignIn(ben, Strings.yes_emoti_text);
        Execute("click composeButton");
        Assert.Contains("1: Anna Smith", Execute("item mail_to_input 1"));
        Execute("type messages_reader Hi");
        Assert.Contains("| text 1 |", Execute("click messages_send_button"));
        Assert.Equal("SENDHi", Receive(anna, ben).Text);
        // Emptying the address book again keeps the named contact out of later tests.
        AddressBook();
    }

    [Fact]
    public void ToAnUnregisteredAddressOnlyAMessagePasswordWillDoAndEmptyFieldsShowTheirErrors()
    {
        var ben = SignUp();
        Compose(ben, "", "Hi");
        // Errors come in this order: an empty address gives the email error, and an unregistered
        // address with no message password gives the password error.
        Assert.Contains(Text(Strings.view_error_email), Execute("click messages_send_button"));
        Execute("click Ok");
        Execute("type mail_to_input nobody@example.org");
        Assert.Contains(Text(Strings.message_without_password), Execute("click messages_send_button"));
        Execute("click Ok");
        SetPassword("pw", "pw");
        Execute("click messages_third_icon");
        // The pattern is drawn twice alike so that it is confirmed before b_save_button.
        Draw("0 1 2");
        Draw("0 1 2");
        Execute("click b_save_button");
        // A message password together with a lock pattern gives the password-and-location error.
        // Only after the pattern is deleted does sending go through and leave the reader empty.
        Assert.Contains(Text(Strings.message_password_and_location), Execute("click messages_send_button"));
        Execute("click Ok");
        Execute("click messages_third_icon");
        Execute("click b_delete_button");
        Assert.Contains("messages_reader EditText \"\"", Execute("click messages_send_button"));
    }

    [Fact]
    public void FilesPickedInTheBrowserGoZippedWithoutTheOnesRemovedAgain()
    {
        // Four files of random bytes are written under Docs, keyed by name for the byte comparison
        // at the end.
        var files = new[] { "a.txt", "b.txt", "c.txt", "d.txt" }.ToDictionary(name => name, name => Write(Path.Combine("Docs", name)));
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "files");
        Execute("click messages_attach_icon");
        Execute("click messages_file");
        // Row 0 is tapped once for each path segment of SYLATOR_DATA plus sdcard; the segment
        // itself is not used.
        foreach (var folder in Path.Combine(Environment.GetEnvironmentVariable("SYLATOR_DATA"), "sdcard").Split('/', StringSplitOptions.RemoveEmptyEntries))
            Execute("item list 0");
        // Back inside the browser shows the exit toast; the second back leaves the browser before
        // it is opened again.
        Assert.Contains("toast: " + Text(Strings.toast_exit), Execute("back"));
        Execute("back");
        // The first pick walks into Docs and taps a.txt. The later picks tap the name right away,
        // which needs the reopened browser to show Docs.
        var screen = Tap(Tap(Execute("click messages_file"), "Docs"), "a.txt");
        foreach (var name in files.Keys.Skip(1))
            screen = Tap(Execute("click messages_file"), name);
        // The toast of the last pick names d.txt.
        Assert.Contains("toast: " + Text(Strings.add_file_successful) + "d.txt", screen);
        // Two clicks on the check button remove two picked files. The received zip then holds only
        // c.txt and d.txt, so a.txt and b.txt were the ones removed.
        Execute("click files_item_check_button");
        screen = Execute("click files_item_check_button");
        Assert.DoesNotContain("\"b.txt\"", screen);
        Assert.Contains("files_item_text TextView \"d.txt\"", screen);
        Execute("click messages_send_button");
        var received = Receive(anna, ben);
        Assert.EndsWith(".zip", received.Message.FileName);
        // Order sorts the names, because Directory.GetFiles gives no fixed order.
        Assert.Equal(new[] { "c.txt", "d.txt" }, received.Files.Keys.Order());
        Assert.Equal(files["d.txt"], received.Files["d.txt"]);
    }

    [Fact]
    public void APicturePickedInTheGalleryIsTheMessagesFile()
    {
        var picture = Write(Path.Combine("DCIM", "photo.jpg"));
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "look");
        Execute("click messages_attach_icon");
        // The gallery click starts a chooser intent, and pick answers it with the picture's full
        // path.
        Assert.Contains("act=android.intent.action.CHOOSER", Execute("click messages_gallery"));
        Assert.Contains("files_item_text TextView \"photo.jpg\"", Execute("pick " + Path.Combine(SdCard, "DCIM", "photo.jpg")));
        Execute("click messages_send_button");
        Assert.Equal(picture, Receive(anna, ben).Files["photo.jpg"]);
    }

    [Fact]
    public void AVoiceRecordingMadeInTheFormIsTheMessagesFile()
    {
        string anna = SignUp(), ben = SignUp();
        SignIn(ben);
        Execute("click composeButton");
        Execute("type mail_to_input " + anna);
        Assert.Contains("messages_reader EditText \"\" gone", Execute("click messages_attach_audio"));
        Execute("click messages_record_start_button");
        Thread.Sleep(1100);
        Assert.Contains("messages_record_after_layout LinearLayout visible", Execute("click messages_record_stop_button"));
        Assert.Contains("messages_record_playback_stop_button ImageButton visible", Execute("click messages_record_play_button"));
        Assert.Contains("messages_record_play_button ImageButton visible", Execute("click messages_record_playback_stop_button"));
        // After deleting, the recorder's stop button shows again and is clicked once more without
        // a pause. Single below then requires exactly one file to reach the addressee.
        Assert.Contains("messages_record_stop_button RecorderProgressBar visible", Execute("click messages_delete_audio"));
        Execute("click messages_record_stop_button");
        Execute("click messages_send_button");
        var voice = Receive(anna, ben).Files.Single();
        Assert.EndsWith(".3gp", voice.Key);
        // The received bytes must equal the recording kept in the Record folder under the same
        // name.
        Assert.Equal(File.ReadAllBytes(new FileManager(voice.Key, FileManager.BelnevikFolder.Record).FullPath), voice.Value);
    }

    [Fact]
    public void TheExpiryIsChosenWithinItsLimitsAndGoesWithTheMessage()
    {
        string anna = SignUp(), ben = SignUp();
        // This is midnight five days from today. The 14:30 typed below makes the expected expiry
        // 14:30 on that day.
        var day = DateTime.Now.Date.AddDays(5);
        Compose(ben, anna, "soon");
        Execute("click messages_calendar");
        Execute("click expiration_date_button");
        // The picker keeps the date in range: a date a year ahead shows the date three months
        // ahead, and 2000-01-01 shows today.
        Assert.Contains(DateTime.Now.AddMonths(3).ToString("yyyy-MM-dd"), Execute("type datePicker " + DateTime.Now.AddYears(1).ToString("yyyy-MM-dd")));
        Assert.Contains(DateTime.Now.ToString("yyyy-MM-dd"), Execute("type datePicker 2000-01-01"));
        Execute("type datePicker " + day.ToString("yyyy-MM-dd"));
        Execute("click Set");
        Execute("type expiration_time_label 14:30");
        Execute("click save_button");
        // Reopening the calendar shows the time was kept, and save closes it again.
        Assert.Contains("expiration_time_label EditText \"14:30\"", Execute("click messages_calendar"));
        Execute("click save_button");
        Execute("click messages_send_button");
        Assert.Equal(Utility.ToLong(day.AddHours(14.5)), Receive(anna, ben).Message.Expire);
    }

    [Fact]
    public void AMessagePasswordTypedTwiceAlikeLocksTheMessage()
    {
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "secret");
        // The different entries pw and px give the mismatch error. After OK only the repeat field
        // is retyped, so both then read pw.
        Assert.Contains(Text(Strings.password_not_match), SetPassword("pw", "px"));
        Execute("click OK");
        Execute("type PasswordTextRe pw");
        Assert.Contains("messages_first_icon ImageButton @CreatePasswordA", Execute("click SaveBtn"));
        Execute("click messages_send_button");
        var received = Receive(anna, ben, "pw");
        Assert.Equal(CryptoMode.Password, received.Message.Mode);
        // A password lock sets CryptKey in the info file and leaves the pattern out.
        Assert.True(received.Info.CryptKey);
        Assert.Null(received.Info.LockPattern);
        Assert.Equal("SENDsecret", received.Text);
    }

    [Fact]
    public void ALockPatternDrawnTwiceAlikeLocksTheMessage()
    {
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "pattern");
        Execute("click messages_third_icon");
        // Two dots are too few. The pattern 0 4 8 is taken, 0 4 7 is refused, and 0 4 8 again
        // confirms it. The 0 4 7 drawn after confirmation does not replace it, as the received
        // pattern shows.
        Assert.Contains(Text(Strings.PatternInfoFewDot), Draw("0 1"));
        Draw("0 4 8");
        Assert.Contains(Text(Strings.PatternInfoNoMatched), Draw("0 4 7"));
        Assert.Contains(Text(Strings.PatternInfoConfirmed), Draw("0 4 8"));
        Draw("0 4 7");
        Assert.Contains("messages_third_icon ImageButton @CreateDotLockA", Execute("click b_save_button"));
        Execute("click messages_send_button");
        var received = Receive(anna, ben);
        Assert.Equal(CryptoMode.Dot, received.Message.Mode);
        Assert.Equal(new[] { "0", "4", "8" }, received.Info.LockPattern);
        Assert.False(received.Info.CryptKey);
        Assert.Equal("SENDpattern", received.Text);
    }

    [Fact]
    public void APlaceChosenOnTheMapLocksTheMessage()
    {
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "here");
        // The device's location is set before the map is opened.
        Execute("location 48.2 16.37");
        Execute("click messages_second_icon");
        // Deleting leaves the plain CreateGPS drawable, and opening the map again must not crash.
        Assert.Contains("messages_second_icon ImageButton @CreateGPS ", Execute("click b_delete_button"));
        Assert.DoesNotContain("FATAL", Execute("click messages_second_icon"));
        // Typing a prefix offers place suggestions, and row 0 is picked.
        Assert.Contains("0: Berlin, Germany", Execute("type actv_address_text Ber"));
        Execute("item actv_address_text 0");
        Assert.Contains("messages_second_icon ImageButton @CreateGPSA", Execute("click b_save_button"));
        Execute("click messages_send_button");
        var received = Receive(anna, ben);
        Assert.Equal(CryptoMode.Location, received.Message.Mode);
        // The first two entries are the picked place's coordinates; the third must lie between 40
        // and 50.
        Assert.Equal(new[] { 52.52, 13.405 }, received.Info.Location.Take(2).Select(double.Parse));
        Assert.InRange(double.Parse(received.Info.Location[2]), 40, 50);
    }

    [Fact]
    public void AFileSentAfterALockedMessageGoesWithoutTheLock()
    {
        Write(Path.Combine("Docs", "a.txt"));
        string anna = SignUp(), ben = SignUp();
        Compose(ben, anna, "locked");
        // The first send carries the password lock. The second, with new text and a file, must
        // arrive with no info file and is the one Receive takes.
        SetPassword("pw", "pw");
        Execute("click messages_send_button");
        Execute("type messages_reader open");
        Execute("click messages_attach_icon");
        Tap(Tap(Execute("click messages_file"), "Docs"), "a.txt");
        Execute("click messages_send_button");
        var received = Receive(anna, ben);
        Assert.Null(received.Info);
        Assert.Equal("SENDopen", received.Text);
    }
}
