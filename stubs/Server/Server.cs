// The replacement of the app's server: HTTP on 127.0.0.1 in the wire format of the core's HttpManager, Xml and Cryptography.
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using RentaTec.Utils.Security;

namespace RentaTecServer
{
    public class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Cryptography _cryptography = new Cryptography();
        private readonly string[] _places;

        public Server(int port)
        {
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _places = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "places.txt")).Where(line => !line.StartsWith("#")).Select(line => line.Split(';')[0]).ToArray();
            var minutes = Environment.GetEnvironmentVariable("RENTATEC_SESSION_MINUTES");
            Store = new Store(TimeSpan.FromMinutes(minutes == null ? 30 : double.Parse(minutes)));
        }

        public Store Store { get; }

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RENTATEC_PORT") ?? "5080";
            new Server(int.Parse(port)).Start();
            Console.WriteLine("Listening on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (true)
            {
                var context = _listener.GetContext();
                byte[] answer;
                try
                {
                    lock (Store)
                        answer = Answer(context.Request);
                }
                catch (Exception e)
                {
                    answer = Text(Store.Error(501, e.GetType().Name));
                }

                if (answer == null)
                    context.Response.StatusCode = 404;
                else
                    context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/').Split('/');
            if (request.HttpMethod == "GET")
                return path[0] == "places" ? Text(Places(request.QueryString["input"] ?? "")) : Store.Fetch(path);

            var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
            var value = form["value"] ?? "";
            if (path[0] == "start")
            {
                var client = (string)XElement.Parse(value).Element("public_key");
                var start = new Cryptography { PublicKeyServer = client };
                return Text(new XElement("start", new XElement("sesid", Store.Open(Transform.Secret(start.Secret), client)), new XElement("public_key", start.PublicKey)));
            }

            if (path[0] == "log")
            {
                Store.Logs.Add(value);
                return Text("1");
            }

            var session = Store.Session(form["sesid"]);
            if (session == null)
                return Text(Store.Error(100, "Unknown or expired session."));

            var plain = _cryptography.DecryptToString(value.FromBase64(), session.Key);
            if (path[0] == "slog")
            {
                Store.Logs.Add(plain);
                return Text("1");
            }

            var answer = Store.Answer(session, path, form, XElement.Parse(plain));
            return Text(answer == null ? "1" : answer.Name == "error" ? answer.ToString() : _cryptography.Encrypt(answer.ToString(SaveOptions.DisableFormatting), session.Key).ToBase64());
        }

        private XElement Places(string input)
        {
            return new XElement("places", _places.Select((place, id) => new XElement("prediction", new XElement("description", place),
                    new XElement("reference", Transform.Hexa(Transform.ToMD5(place))), new XElement("id", id)))
                .Where(prediction => ((string)prediction.Element("description")).Contains(input, StringComparison.OrdinalIgnoreCase)));
        }

        private static byte[] Text(object answer)
        {
            return Encoding.UTF8.GetBytes(answer.ToString());
        }
    }
}
