/*
 * Starts one local server for the whole run on a free loopback port and points the core at it, and
 * at a fresh data folder, through environment variables. Run puts one command on a new Invoker and
 * blocks until the command finishes. The helpers chain such runs into start, sign-up, sign-in,
 * send, reload and receive, and other test classes reuse them through static imports. Server,
 * database, environment and session cryptography are all shared, so the assembly's tests run one
 * at a time.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using RentaTecServer;
using Xunit;
using Cryptography = RentaTec.Utils.Security.Cryptography;
using DecryptedMessages = RentaTec.DataAccessLayer.DecryptedMessage;
using EncryptedMessage = RentaTec.DataLayer.EncryptedMessage;
using EncryptedMessages = RentaTec.DataAccessLayer.EncryptedMessage;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServerFixture
{
    /// <summary>
    /// The data folder is fresh for each run, before anything opens the database.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseFreshDataFolder()
    {
        // This runs when the test module loads, ahead of any test code, so the database is created
        // in a new temporary folder and not in one left by an earlier run.
        Environment.SetEnvironmentVariable("SYLATOR_DATA", Directory.CreateTempSubdirectory("sylator").FullName);
    }

    /// <summary>
    /// One server for the whole run, so that message ids, and the files kept under them, are never given twice.
    /// </summary>
    private static readonly Lazy<Server> Shared = new Lazy<Server>(() =>
    {
        // Binding port 0 lets the system pick a free port, and the listener is stopped at once so
        // the server can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var server = new Server(port);
        server.Start();
        // This is set only after the server has started, on first use of the fixture, so the
        // commands that tests run reach it.
        Environment.SetEnvironmentVariable("RENTATEC_SERVER", "http://127.0.0.1:" + port + "/");
        return server;
    });

    public ServerFixture()
    {
        Server = Shared.Value;
    }

    public Server Server { get; }
}

public class NetworkJobsTests : IClassFixture<ServerFixture>
{
    private const string Password = "secret";
    private readonly Server _server;

    public NetworkJobsTests(ServerFixture fixture)
    {
        _server = fixture.Server;
    }

    internal static Invoker.InvokerEventArgs Run(ICommand command)
    {
        // A fresh Invoker per call keeps handlers from piling up. The task completes from the
        // finished event, and a command that has not finished within 60 seconds fails the test.
        var finished = new TaskCompletionSource<Invoker.InvokerEventArgs>();
        var invoker = new Invoker();
        invoker.CommandFinished += (sender, args) => finished.SetResult(args);
        invoker.Put(command);
        Assert.True(finished.Task.Wait(60000));
        return finished.Task.Result;
    }

    internal static string Decrypt(Invoker.InvokerEventArgs args)
    {
        // Replies pass through DecryptionCommand before the asserts and the Xml parsers read them.
        return Run(new DecryptionCommand(args.Result)).Result;
    }

    private static int Error(Invoker.InvokerEventArgs args)
    {
        Assert.Equal(Invoker.CommandTypes.Error, args.CommandType);
        // This asserts that the command failed and returns the error number from its XML, for
        // example 406 for an address that is already taken.
        return Xml.GetError(Xml.ToXDocument(args.Result)).ErrorNo;
    }

    private static string Start()
    {
        return Xml.GetStart(Xml.ToXDocument(Run(new StartCommand()).Result)).SesId;
    }

    /// <summary>
    /// A new user whose address begins with a letter, as the app's address check wants.
    /// </summary>
    internal static string SignUp()
    {
        // The letter u followed by 32 hex digits gives a new address on each call.
        var address = "u" + Guid.NewGuid().ToString("N") + "@example.org";
        Assert.Contains("success", Decrypt(Run(new SignUpCommand(Start(), address, Password))));
        return address;
    }

    /// <summary>
    /// A new session for the address, as when another user signs in on the same phone.
    /// </summary>
    private static string SignIn(string address)
    {
        var session = Start();
        Assert.Contains("box", Decrypt(Run(new SignInCommand(session, address, Password, "", false))));
        return session;
    }

    internal static List<EncryptedMessage> Reload(string session)
    {
        return Xml.GetFiles(Xml.ToXDocument(Decrypt(Run(new ReloadCommand(session))))).List.ToList();
    }

    internal static string Send(string session, string address, string text, string messagePassword, CryptoMode mode, int seconds = 86400, string encrypted = null)
    {
        // The addressee is looked up with the message password before the text is encrypted. The
        // receiving side repeats this lookup with the same password before it decrypts.
        Run(new MailCommand(session, address, messagePassword));
        // Expiry is now plus the given seconds, one day by default. PullToRefresh passes 5 so the
        // message expires during the test.
        var message = new EncryptedMessage { Address = address, Subject = "subject", Mode = mode, Expire = Utility.ToLong(DateTime.Now.AddSeconds(seconds)) };
        // A given encrypted value, even an empty string, is sent as it is instead of encrypting
        // text. UploadFileCommand takes the returned path to finish the send.
        return Xml.GetSend(Xml.ToXDocument(Decrypt(Run(new SendCommand(session, message, encrypted ?? Run(new EncryptTextCommand(text)).Result))))).Path;
    }

    /// <summary>
    /// Another phone: the commands run with a session of their own, and the app's session is as it was after.
    /// </summary>
    internal static void Aside(Action action)
    {
        var app = LocalJobsTests.Session;
        LocalJobsTests.Session = new Cryptography();
        // The app's session is restored in finally, so a failing action cannot leave the other
        // phone's session in place.
        try
        {
            action();
        }
        finally
        {
            LocalJobsTests.Session = app;
        }
    }

    internal static string SendTexts(string from, string to, params string[] texts)
    {
        var session = SignIn(from);
        foreach (var text in texts)
            Run(new UploadFileCommand(session, Send(session, to, text, "", CryptoMode.None)));
        return session;
    }

    private static List<EncryptedMessage> Receive(string address, out string session)
    {
        session = SignIn(address);
        var messages = Reload(session);
        Run(new MultipleInsertCommand(messages));
        // Every reloaded message must then be in the local store with the same text.
        Assert.All(messages, message => Assert.Equal(message.Text, new EncryptedMessages(Database.Singleton).GetMessageForID(message.Id).Text));
        return messages;
    }

    [Fact]
    public void StartOpensASession()
    {
        var start = Run(new StartCommand());
        Assert.Equal(Invoker.CommandTypes.Start, start.CommandType);
        Assert.NotEmpty(Xml.GetStart(Xml.ToXDocument(start.Result)).SesId);
        Assert.Equal("true", Run(new CheckIfSignedInCommand()).Result);
    }

    [Fact]
    public void SignUpTakesANewAddressOnly()
    {
        var address = SignUp();
        Assert.Equal(406, Error(Run(new SignUpCommand(Start(), address, Password))));
    }

    [Fact]
    public void SignInNeedsTheRightPasswordAndALiveSession()
    {
        var address = SignUp();
        var session = SignIn(address);
        // After the server's sessions expire, the old session fails with error 100. A wrong
        // password is refused with 405.
        _server.Store.ExpireSessions();
        Assert.Equal(100, Error(Run(new ReloadCommand(session))));
        Assert.Equal(405, Error(Run(new SignInCommand(Start(), address, "wrong", "", false))));
    }

    [Fact]
    public void MailTellsWhetherAnAddressIsRegistered()
    {
        var address = SignUp();
        var session = SignIn(address);
        var registered = Xml.GetMail(Xml.ToXDocument(Decrypt(Run(new MailCommand(session, address)))));
        Assert.True(registered.IsRegistered);
        Assert.NotEmpty(registered.Public);
        Assert.False(Xml.GetMail(Xml.ToXDocument(Decrypt(Run(new MailCommand(session, "nobody@example.org"))))).IsRegistered);
    }

    [Fact]
    public void AMessageWithPasswordAndTwoFilesReachesItsAddressee()
    {
        string anna = SignUp(), ben = SignUp();
        var folder = Directory.CreateTempSubdirectory().FullName;
        var files = new[] { "a.txt", "b.bin" }.Select(name => Path.Combine(folder, name)).ToList();
        files.ForEach(file => File.WriteAllBytes(file, RandomNumberGenerator.GetBytes(1000)));
        // The info file carries only an encrypted password entry, with no place or dots, matching
        // this message's Password mode.
        var info = new FileManager("encrypt.plist", FileManager.BelnevikFolder.Temp, 0) { ReadWrite = Xml.ToUTF8(Xml.Info(new Cryptography().EncryptInfo("1"), null, null)) };
        var session = SignIn(anna);
        var path = Send(session, ben, "Hello Ben", "pw", CryptoMode.Password);
        Assert.Equal("1", Run(new UploadFileCommand(session, path, info, files.Select(file => new FileManager(file)).ToList())).Result);

        session = SignIn(ben);
        var message = Reload(session).Single(item => item.Address == anna);
        var download = Xml.GetDownload(Xml.ToXDocument(Decrypt(Run(new DownloadCommand(session, message.Id)))));
        Run(new DownloadInfoFile(session, message.Id, download));
        // DownloadInfoFile stores encrypt.plist in the XmlData folder, and the parsed info there
        // must have CryptKey set.
        Assert.True(Xml.GetInfo(Xml.ToXDocument(new FileManager("encrypt.plist", FileManager.BelnevikFolder.XmlData).ReadWrite)).CryptKey);
        // The message password is given again on the receiving side before the text will decrypt.
        Run(new MailCommand(session, anna, "pw"));
        Assert.Equal("SENDHello Ben", Run(new DecryptTextCommand(message.Text)).Result);
        var encrypted = Run(new DownloadFile(session, message.Id, download, message.FileName)).Result;
        // Decrypting the downloaded file writes the original files next to it, and each one is
        // compared byte for byte.
        Assert.NotEmpty(Run(new DecryptFileCommand(encrypted, message.Id)).Result);
        foreach (var file in files)
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(encrypted), Path.GetFileName(file))));
    }

    [Fact]
    public void AutoDecryptsAWaitingMessageWithNoExtraLock()
    {
        string anna = SignUp(), ben = SignUp(), session = SendTexts(anna, ben, "Hi Ben");
        var voice = LockedMessagesTests.File(Guid.NewGuid() + ".3gp", 100);
        // This message has an empty encrypted text and one voice file.
        Run(new UploadFileCommand(session, Send(session, ben, null, "", CryptoMode.None, encrypted: ""), null, new List<FileManager> { new FileManager(voice) }));
        // This text is encrypted directly with the app's session and its key file instead of
        // through EncryptTextCommand, so its plaintext lacks the SEND prefix.
        var unmarked = LocalJobsTests.Session.Encrypt("Hi", Encoding.ASCII.GetBytes(LocalJobsTests.Session.PasswordFile)).ToBase64();
        Run(new UploadFileCommand(session, Send(session, ben, null, "", CryptoMode.None, encrypted: unmarked)));
        // The ids are taken in reload order, and the asserts expect that order to match the order
        // the messages were sent.
        var ids = Receive(ben, out session).Select(message => message.Id).ToList();
        Run(new AutoCommand(anna, session));
        Assert.Equal("Hi Ben", new DecryptedMessages(Database.Singleton).GetMessage(ids[0]).Text);
        Assert.Null(new EncryptedMessages(Database.Singleton).GetMessageForID(ids[0]));
        // Once decrypted, the text message answers 302 on the server. The voice file lands in the
        // External folder, and the message without the prefix stays encrypted.
        Assert.Equal(302, Error(Run(new DownloadCommand(session, ids[0]))));
        Assert.Equal(File.ReadAllBytes(voice), File.ReadAllBytes(new FileManager(Path.GetFileName(voice), FileManager.BelnevikFolder.External, ids[1]).FullPath));
        Assert.NotNull(new EncryptedMessages(Database.Singleton).GetMessageForID(ids[2]));
    }

    [Fact]
    public void DeletesRemoveMessagesHereAndOnTheServer()
    {
        string anna = SignUp(), ben = SignUp(), session;
        SendTexts(anna, ben, "one", "two", "three");
        var messages = Receive(ben, out session);
        Action<IMessage> gone = message =>
        {
            Assert.Null(new EncryptedMessages(Database.Singleton).GetMessageForID(message.Id));
            Assert.Equal(302, Error(Run(new DownloadCommand(session, message.Id))));
        };

        Assert.Equal("1", Run(new DeleteCommand(session, messages[0])).Result);
        gone(messages[0]);
        Run(new MultipleDeleteCommand(session, new List<IMessage> { messages[1] }));
        gone(messages[1]);
        // Deleting the contact's inbox removes the last message from anna both here and on the
        // server.
        Run(new DeleteContactCommand(anna, Utility.FilterType.Inbox, session));
        gone(messages[2]);
    }

    [Fact]
    public void BuyIsAnsweredUnpaid()
    {
        var buy = Run(new BuyCommand("credit_1000", SignIn(SignUp())));
        Assert.Equal(Invoker.CommandTypes.Buy, buy.CommandType);
        Assert.Contains("<state>unpaid</state>", Decrypt(buy));
    }

    [Fact]
    public void LogsAreKeptByTheServer()
    {
        var session = SignIn(SignUp());
        string plain = Guid.NewGuid().ToString(), secure = Guid.NewGuid().ToString();
        // The plain log needs no session, while the secure log goes through the signed-in one.
        Assert.Equal("1", Run(new LogCommand(plain)).Result);
        Assert.Equal("1", Run(new SecureLogCommand(session, secure)).Result);
        Assert.Contains(plain, _server.Store.Logs);
        Assert.Contains(secure, _server.Store.Logs);
    }

    [Fact]
    public void MapAutoCompleteReturnsTheMatchingPlaces()
    {
        var places = Xml.ToXDocument(Run(new MapAutoCompleteCommand("BER")).Result).GetPlaces().Select(place => place.Description);
        // The places come back in exactly this order, including ones where BER is not at the
        // start.
        Assert.Equal(new[] { "Berlin, Germany", "Bern, Switzerland", "Aberdeen, United Kingdom", "Kurfürstendamm, Berlin, Germany" }, places);
    }
}
