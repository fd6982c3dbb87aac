/*
 * Sends messages locked with a message password, a lock pattern, a place or files from a second
 * user through the core's commands. It then drives the app as the addressee and asserts on the
 * screen text that comes back. Open builds the mode and the encrypted info file the way the
 * compose form does and uploads them with the files. It then signs the addressee in, opens the
 * conversation and taps decrypt. Each test goes on from that screen through the lock screens.
 */
using System.Security.Cryptography;
using System.Text.RegularExpressions;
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
/// Messages with extra locks or files, sent by a second user as the compose form sends them and opened on the device.
/// </summary>
public class LockedMessagesTests : AppTests
{
    private static readonly string[] NewYork = { "40.7128", "-74.006", "1000" };
    private static readonly int[] Pattern = { 0, 4, 8 };

    public LockedMessagesTests(ServerFixture fixture)
        : base(fixture)
    {
        // With auto off, each message stays encrypted until decrypt is tapped, so the lock screens
        // come up.
        _preferences["auto"] = "false";
    }

    /// <summary>
    /// A new user sends a new one a message with these locks, its mode and encrypt.plist made as the compose form makes
    /// them, and these files; the addressee signs in, opens the conversation and taps decrypt.
    /// </summary>
    private static string Open(string password = "", string[] location = null, int[] dots = null, CryptoMode mode = CryptoMode.None, params string[] files)
    {
        // With no texts, SendTexts only signs anna in and returns her session.
        string anna = SignUp(), ben = SignUp(), session = SendTexts(anna, ben);
        var crypto = new Cryptography();
        dots = dots ?? new int[0];
        // One flag is added for each lock given. The dot lock needs more than two dots, so
        // Pattern's three set it, while one or two dots would go into the info file with no flag.
        mode |= (dots.Length > 2 ? CryptoMode.Dot : 0) | (location != null ? CryptoMode.Location : 0) | (password != "" ? CryptoMode.Password : 0);
        // With no lock at all, no info file is uploaded. Otherwise each value is encrypted as its
        // own entry, and the password entry holds an encrypted "1" rather than the password.
        var info = password == "" && location == null && dots.Length == 0 ? null : new FileManager("encrypt.plist", FileManager.BelnevikFolder.Temp, 0)
        {
            ReadWrite = Xml.ToUTF8(Xml.Info(password == "" ? null : crypto.EncryptInfo("1"), location == null ? null : location.Select(crypto.EncryptInfo).ToArray(),
                dots.Select(dot => crypto.EncryptInfo(dot.ToString())).ToArray()))
        };
        Run(new UploadFileCommand(session, Send(session, ben, "locked", password, mode), info, files.Length == 0 ? null : files.Select(file => new FileManager(file)).ToList()));
        SignIn(ben);
        Execute("item list 2");
        return Execute("click decryptImageButton");
    }

    internal static string File(string name, int length)
    {
        // A new temporary folder for each call keeps the given name, so two files with the same
        // name never overwrite each other.
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
        System.IO.File.WriteAllBytes(path, RandomNumberGenerator.GetBytes(length));
        return path;
    }

    [Fact]
    public void AMessagePasswordIsAskedForAndOnlyTheRightOneDecryptsTextAndFile()
    {
        Assert.StartsWith("== PasswordDecryptionActivity", Open("pw", files: File("a.txt", 1000)));
        Execute("type PasswordText wrong");
        var screen = Execute("click SaveBtn");
        Assert.Contains(Text(Strings.message_corrupted), screen);
        Assert.DoesNotContain("| locked |", screen);
        Assert.DoesNotContain("FATAL", screen);
        Execute("click Ok");
        Execute("click decryptImageButton");
        Execute("type PasswordText pw");
        Assert.Matches(@"\| locked \|.*\| a\.txt", Execute("click SaveBtn"));
    }

    [Fact]
    public void ALockPatternOpensOnlyWhenDrawnTheSameWay()
    {
        Assert.StartsWith("== LockPatternDecryptionActivity", Open(dots: Pattern));
        // The same three dots drawn in reverse order must fail.
        Execute("draw lpv_lock_pattern_view 8 4 0");
        Assert.Contains(Text(Strings.lockpattern_decryption_failed), Execute("click b_save_button"));
        Execute("click Ok");
        Execute("click decryptImageButton");
        Execute("draw lpv_lock_pattern_view 0 4 8");
        Assert.Contains("| locked |", Execute("click b_save_button"));
    }

    [Fact]
    public void APlaceOpensOnlyWithinItsRadius()
    {
        // The latitude is the same but the longitude has its sign flipped, which is far from the
        // stored place, so decrypting is refused. The later position lies right beside the place.
        Execute("location 40.7128 74.006");
        var screen = Open(location: NewYork);
        Assert.Contains(Text(Strings.location_decryption_failed), screen);
        Execute("click Ok");
        Execute("location 40.713 -74.006");
        Assert.Contains("| locked |", Execute("click decryptImageButton"));
    }

    [Fact]
    public void SeveralLocksAreTakenInTurn()
    {
        Execute("location 40.713 -74.006");
        // The position is set inside the place before opening, so only the password and pattern
        // screens come up, with the password first.
        Open("pw", NewYork, Pattern);
        Execute("type PasswordText pw");
        Assert.StartsWith("== LockPatternDecryptionActivity", Execute("click SaveBtn"));
        Execute("draw lpv_lock_pattern_view 0 4 8");
        Assert.Contains("| locked |", Execute("click b_save_button"));
    }

    [Fact]
    public void FilesAreDownloadedDecryptedUnzippedListedAndOpened()
    {
        var screen = Open(files: new[] { File("a.txt", 1000), File("b.txt", 2000) });
        // The two files may be listed in either order.
        Assert.Matches(@"\| locked \|.*\| (a\.txt \| b|b\.txt \| a)\.txt", screen);
        var file = Regex.Match(Execute("click imageText"), @"intent: Intent { act=android.intent.action.VIEW dat=file://(\S+) typ=text/plain").Groups[1].Value;
        // The path in the intent leads to the decrypted copy, whose length must match the file it
        // was made from.
        Assert.Equal(file.EndsWith("a.txt") ? 1000 : 2000, new FileInfo(file).Length);
    }

    [Fact]
    public void AVoiceMessagePlaysPausesAndStopsAtItsEnd()
    {
        // For a file of this size the player is expected to show a length of 00:02.
        Assert.Contains("| 00:00 | 00:02", Open(files: File("voice.3gp", 6 + 13 * 125)));
        Execute("click PlayPauseButton");
        Until("screen", screen => screen.Contains("| 00:01 | 00:02"));
        // Tapping while it plays brings the position back to 00:00.
        Assert.Contains("| 00:00 | 00:02", Execute("click PlayPauseButton"));
        Execute("click PlayPauseButton");
        Until("screen", screen => screen.Contains("| 00:01 | 00:02"));
        // Left alone, playback reaches its end and returns to 00:00.
        Until("screen", screen => screen.Contains("| 00:00 | 00:02"));
    }

    [Fact]
    public void AMessageThatCanNotBeOpenedHereShowsItsError()
    {
        // A message sent with the Decrypted flag is expected to show the can-not-decrypt text
        // instead of a lock screen.
        var screen = Open(mode: CryptoMode.Decrypted);
        Assert.Contains(Text(Strings.message_can_not_decrypt), screen);
    }
}
