/*
 * Runs the core's local commands one at a time through NetworkJobsTests.Run and checks the results
 * in the database through the data access classes on Database.Singleton. Messages get ids from one
 * shared counter. KeyFor sets up the process-wide session cryptography, which Session reads and
 * replaces by reflection, before any text is encrypted or decrypted. A test that replaces Session
 * leaves it replaced for the tests after it.
 */
using System.Reflection;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using Xunit;
using Cryptography = RentaTec.Utils.Security.Cryptography;
using DecryptedMessage = RentaTec.DataLayer.DecryptedMessage;
using EncryptedMessage = RentaTec.DataLayer.EncryptedMessage;
using Information = RentaTec.DataLayer.Information;

public class LocalJobsTests
{
    // Below zero, so that the highest id that reload sends the server stays the server's.
    private static int _nextId = -100000;

    /// <summary>
    /// This uses the network tests' runner, which waits up to a minute for the finished event, so
    /// each command is done before the asserts read the store.
    /// </summary>
    private static Invoker.InvokerEventArgs Run(ICommand command)
    {
        return NetworkJobsTests.Run(command);
    }

    private static EncryptedMessage Message(string box, long expire)
    {
        // Each call takes the next id from the counter: -99999, then -99998, and so on. Apart from
        // the id and the send time, only the box and the expiry change from call to call.
        return new EncryptedMessage(++_nextId, box, CryptoMode.None, "peer@example.org", "subject", "text", null, null, "", "", Utility.ToLong(DateTime.Now), expire, false);
    }

    /// <summary>
    /// The commands' session cryptography, which lives as long as the process.
    /// </summary>
    internal static Cryptography Session
    {
        // This reads Command's non-public static Cryptography property by reflection. If that
        // property were renamed, GetProperty would return null and this getter would throw.
        get { return (Cryptography)typeof(Command).GetProperty("Cryptography", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        set { typeof(Command).GetProperty("Cryptography", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value); }
    }

    /// <summary>
    /// Signed in as a user who has looked up a peer with the given message password.
    /// </summary>
    private static void KeyFor(Cryptography peer, string messagePassword)
    {
        // Both passwords are set before GeneratePasswordCommand runs. The text test expects the
        // key to follow whichever message password was given on the latest call.
        Session.UserPassword = Transform.Password("anna@example.org", "secret");
        Session.UserProvidedPassword = messagePassword;
        Run(new GeneratePasswordCommand(peer.PublicKeyRegistration));
    }

    [Fact]
    public void TheStoreKeepsAndUpdatesUserInformation()
    {
        // The first twelve of the new GUID's 32 hex digits give a name that is unlikely to clash
        // with rows from other tests.
        var information = new Information(Guid.NewGuid().ToString("N").Substring(0, 12), "info@example.org", 1, 2, 3) { Option = UserOption.RememberMe, LastLogin = DateTime.Now };
        Run(new InsertCommand(information));
        information.Credit = 7;
        information.Option = UserOption.RememberMe | UserOption.KeepMe;
        Run(new UpdateCommand(information));

        var stored = new RentaTec.DataAccessLayer.Information(Database.Singleton).GetInformation("info@example.org");
        Assert.Equal(7, stored.Credit);
        Assert.Equal(UserOption.RememberMe | UserOption.KeepMe, stored.Option);
    }

    [Fact]
    public void MessagesAreInsertedRefreshedByIdAndMarkedRead()
    {
        var store = new RentaTec.DataAccessLayer.EncryptedMessage(Database.Singleton);
        var future = Utility.ToLong(DateTime.Now.AddDays(1));
        EncryptedMessage first = Message("in", future), second = Message("in", future), third = Message("in", future);
        Run(new MultipleInsertCommand(new List<EncryptedMessage> { first, second }));
        Assert.Equal("text", store.GetMessageForID(second.Id).Text);

        first.Subject = "changed";
        // The list holds first, with its changed subject, and third, which was never stored. The
        // asserts expect first to be updated and third to be inserted.
        Run(new RefreshCommand(new List<IMessage> { first, third }, second.Id));
        Assert.Equal("changed", store.GetMessageForID(first.Id).Subject);
        Assert.NotNull(store.GetMessageForID(third.Id));

        Run(new UpdateReadMessage(first.Id));
        Assert.True(store.GetMessageForID(first.Id).IsRead);
        Assert.False(store.GetMessageForID(second.Id).IsRead);
    }

    [Fact]
    public void ExpiredMessagesGoWhileTheSecureBagStays()
    {
        var past = Utility.ToLong(DateTime.Now.AddDays(-1));
        var secure = Message("secure", past);
        Run(new InsertCommand(secure));
        var decrypted = new DecryptedMessage(++_nextId, "in", "peer@example.org", "subject", "text", "", past, past);
        Run(new InsertCommand(decrypted));
        var current = Message("in", Utility.ToLong(DateTime.Now.AddDays(1)));
        Run(new InsertCommand(current));

        // Only the expired decrypted message is expected to go. The expired one in the secure bag
        // and the encrypted one that expires tomorrow both stay.
        Run(new ExpiredCommand());
        Assert.Null(new RentaTec.DataAccessLayer.DecryptedMessage(Database.Singleton).GetMessage(decrypted.Id));
        Assert.NotNull(new RentaTec.DataAccessLayer.EncryptedMessage(Database.Singleton).GetMessageForID(secure.Id));
        Assert.NotNull(new RentaTec.DataAccessLayer.EncryptedMessage(Database.Singleton).GetMessageForID(current.Id));
    }

    [Fact]
    public void ClearTableEmptiesTheMessagesOfAKnownUser()
    {
        // A user row is stored first, so the clear runs for a known user.
        Run(new InsertCommand(new Information(Guid.NewGuid().ToString("N").Substring(0, 12), "clear@example.org", 0, 0, 0) { LastLogin = DateTime.Now }));
        Run(new InsertCommand(Message("in", Utility.ToLong(DateTime.Now.AddDays(1)))));
        Run(new ClearTableCommand());
        Assert.Equal(0, new RentaTec.DataAccessLayer.EncryptedMessage(Database.Singleton).Count);
        Assert.Equal(0, new RentaTec.DataAccessLayer.DecryptedMessage(Database.Singleton).Count);
        Assert.Equal(0, new RentaTec.DataAccessLayer.DecryptedMessage(Database.Singleton).MaxId);
    }

    [Fact]
    public void ATextForAPeerDecryptsOnlyWithTheSameMessagePassword()
    {
        var peer = new Cryptography { UserPassword = Transform.Password("ben@example.org", "secret") };
        KeyFor(peer, "pw");
        var text = Run(new EncryptTextCommand("hello")).Result;
        // A text made by EncryptTextCommand decrypts with SEND in front of it.
        Assert.Equal("SENDhello", Run(new DecryptTextCommand(text)).Result);

        KeyFor(peer, "guess");
        // With a different message password the result must not contain the plaintext, whatever
        // else it holds.
        Assert.DoesNotContain("hello", Run(new DecryptTextCommand(text)).Result);
    }

    [Fact]
    public void NoOneIsSignedInBeforeASessionStarts()
    {
        // A fresh Cryptography stands for a process with no session, and it stays in place for
        // every test that runs after this one.
        Session = new Cryptography();
        Assert.Equal("false", Run(new CheckIfSignedInCommand()).Result);
    }

    [Fact]
    public void ASavedPasswordSignsInWithTheSameHashAsTheTypedOne()
    {
        Assert.Equal(Transform.Password("anna@example.org", "secret1"),
            Transform.PasswordForLogin(Transform.PasswordToSave("anna@example.org", "secret1")));
    }
}
