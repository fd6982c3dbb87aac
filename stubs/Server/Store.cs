// The replacement of the app's server: its state, in memory: users, sessions, messages with their uploaded files and logs.
using System.Collections.Specialized;
using System.Xml.Linq;
using RentaTec.Utils.Security;

namespace RentaTecServer
{
    public class Store
    {
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly List<Message> _messages = new List<Message>();
        private readonly Dictionary<string, string> _renewals = new Dictionary<string, string>();
        private readonly TimeSpan _idle;
        private int _lastId;

        public Store(TimeSpan idle)
        {
            _idle = idle;
        }

        public List<string> Logs { get; } = new List<string>();

        public static XElement Error(int number, string message)
        {
            return new XElement("error", new XElement("errorno", number), new XElement("message", message));
        }

        /// <summary>
        /// A client whose session was found expired goes on as the same user in the next session it starts.
        /// </summary>
        public string Open(byte[] key, string client)
        {
            var id = Guid.NewGuid().ToString("N");
            string user;
            _renewals.Remove(client, out user);
            _sessions[id] = new Session { Key = key, Client = client, User = user, Seen = DateTime.UtcNow };
            return id;
        }

        /// <summary>
        /// Null for an unknown session or one that has been idle for longer than the setting allows.
        /// </summary>
        public Session Session(string id)
        {
            Session session;
            if (id == null || !_sessions.TryGetValue(id, out session))
                return null;

            if (DateTime.UtcNow - session.Seen > _idle)
            {
                _renewals[session.Client] = session.User;
                return null;
            }

            session.Seen = DateTime.UtcNow;
            return session;
        }

        public void ExpireSessions()
        {
            lock (this)
                foreach (var session in _sessions.Values)
                    session.Seen = DateTime.MinValue;
        }

        /// <summary>
        /// As if the messages kept so far had been sent this much earlier.
        /// </summary>
        public void Backdate(TimeSpan span)
        {
            lock (this)
                foreach (var message in _messages)
                    message.Xml.SetElementValue("time", (long)message.Xml.Element("time") - (long)span.TotalSeconds);
        }

        public XElement Answer(Session session, string[] path, NameValueCollection form, XElement request)
        {
            User user;
            var email = (string)request.Element("email");
            switch (path[0])
            {
                case "registration":
                    if (_users.ContainsKey(email))
                        return Error(406, "The address is already registered.");

                    _users[email] = new User((string)request.Element("password"), (string)request.Element("public_key"));
                    return new XElement("registration", "success");
                case "login":
                    if (!_users.TryGetValue(email, out user) || user.Password != (string)request.Element("password"))
                        return Error(405, "Wrong address or password.");

                    session.User = email;
                    return Files(email, request);
            }

            if (session.User == null)
                return Error(100, "Not signed in.");

            switch (path[0])
            {
                case "reload":
                    return Files(session.User, request);
                case "mail":
                    var registered = _users.TryGetValue((string)request.Element("address"), out user);
                    return new XElement("mail", new XElement("registered", registered ? "true" : "false"), new XElement("public", registered ? user.PublicKey : ""));
                case "send":
                    return Send(session.User, request);
                case "upload":
                    return Upload(session.User, path[1], form);
                case "download":
                    var message = _messages.FirstOrDefault(item => item.Owner == session.User && item.Id == (int)request.Element("id"));
                    return message == null ? Error(302, "Unknown message.") : new XElement("download", new XElement("url_info", message.Upload.InfoToken),
                        new XElement("url_file", message.Upload.FileToken), new XElement("password", message.Upload.Password));
                case "delete":
                    var ids = request.Descendants("id").Select(id => (int)id).ToList();
                    _messages.RemoveAll(item => item.Owner == session.User && ids.Contains(item.Id));
                    return null;
                case "buy":
                    return new XElement("buy", request.Element("item"), new XElement("state", "unpaid"));
            }

            return Error(501, "Unknown request.");
        }

        /// <summary>
        /// A file of a message at the url {md5hex(md5hex(id))}/{token}/{password}/{session id}, or null.
        /// </summary>
        public byte[] Fetch(string[] path)
        {
            var session = path.Length == 4 ? Session(path[3]) : null;
            var upload = _messages.Where(item => session != null && item.Owner == session.User && Transform.Hexa(Transform.ToMD5(Transform.Hexa(Transform.ToMD5(item.Id.ToString())))) == path[0])
                .Select(item => item.Upload).FirstOrDefault(item => item.Password == path[2]);
            return upload == null ? null : path[1] == upload.InfoToken ? upload.Info : path[1] == upload.FileToken ? upload.File : null;
        }

        /// <summary>
        /// The addressee gets the message in its box "in" and the sender a copy in "out"; a message to the secure bag is only kept for the sender.
        /// </summary>
        private XElement Send(string user, XElement request)
        {
            var upload = new Upload { Token = Guid.NewGuid().ToString("N"), Password = Guid.NewGuid().ToString("N") };
            var address = (string)request.Element("address");
            if ((string)request.Element("box") == "secure")
                Keep(user, "secure", address, request, upload);
            else
            {
                Keep(user, "out", address, request, upload);
                Keep(address, "in", user, request, upload);
            }

            return new XElement("send", new XElement("url", "upload/" + upload.Token));
        }

        private void Keep(string owner, string box, string address, XElement request, Upload upload)
        {
            var id = ++_lastId;
            _messages.Add(new Message { Id = id, Owner = owner, Upload = upload, Xml = new XElement("message", new XElement("id", id), new XElement("box", box),
                request.Element("mode"), new XElement("address", address), request.Element("subject"), request.Element("text"), request.Element("size"),
                new XElement("download"), new XElement("public_key"), new XElement("file_name"), new XElement("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
                request.Element("expire")) });
        }

        private XElement Upload(string user, string token, NameValueCollection form)
        {
            var upload = _messages.Where(item => item.Owner == user).Select(item => item.Upload).FirstOrDefault(item => item.Token == token);
            if (upload == null)
                return Error(302, "Unknown message.");

            if (form["info"] != null)
            {
                upload.Info = form["info"].FromBase64();
                upload.InfoToken = Guid.NewGuid().ToString("N");
            }

            if (form["file"] != null)
            {
                upload.File = form["file"].FromBase64();
                upload.FileToken = Guid.NewGuid().ToString("N");
                foreach (var message in _messages.Where(item => item.Upload == upload))
                    message.Xml.SetElementValue("file_name", form["name"]);
            }

            upload.Done = true;
            return null;
        }

        /// <summary>
        /// The user's messages whose upload came in, above the client's highest id or among its undelivered ones.
        /// </summary>
        private XElement Files(string user, XElement request)
        {
            var maxId = (int)request.Element("max_id");
            var undelivered = request.Element("undelivered").Elements().Select(id => (int)id).ToList();
            var messages = _messages.Where(item => item.Owner == user).ToList();
            return new XElement("files",
                new XElement("information", new XElement("credit", 0), new XElement("current", messages.Count), new XElement("max", 0)),
                new XElement("mailbox", messages.Where(item => item.Upload.Done && (item.Id > maxId || undelivered.Contains(item.Id))).Select(item => item.Xml)));
        }
    }

    public class Session
    {
        public byte[] Key;
        public string Client;
        public string User;
        public DateTime Seen;
    }

    internal record User(string Password, string PublicKey);

    internal class Upload
    {
        public string Token, Password, InfoToken = "", FileToken = "";
        public byte[] Info, File;
        public bool Done;
    }

    internal class Message
    {
        public int Id;
        public string Owner;
        public Upload Upload;
        public XElement Xml;
    }
}
