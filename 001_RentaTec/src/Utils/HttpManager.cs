/*
 * Sends requests to a server whose base address comes from RENTATEC_SERVER, with a local address
 * as fallback, and reads all text as UTF-8. Each request is a form post of the value and session
 * id to a relative path resolved against BaseAddress. The file variant adds the Base64 contents of
 * an optional info file and payload file, and it reports full progress once the reply arrives.
 * Downloads are saved through FileManager, either into the XmlData folder or into a message's
 * Download folder.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using RentaTec.DataLayer;
using RentaTec.Utils.Security;

namespace RentaTec.Utils
{
    /// <summary>
    /// Talks to the server that the setting RENTATEC_SERVER names: each request is a form posted to the
    /// path of its XmlSendType, each file a path below the same address.
    /// </summary>
    public class HttpManager : WebClient
    {
        public delegate void NotifyProgressEventHandler(int progress);

        public event NotifyProgressEventHandler NotifyProgressEvent;

        public HttpManager()
        {
            BaseAddress = Environment.GetEnvironmentVariable("RENTATEC_SERVER") ?? "http://127.0.0.1:5080/";
            Encoding = Encoding.UTF8;
        }

        public string UploadValue(XmlSendType type, string value, string sessionId)
        {
            // The path is the enum name in lower case, so XmlSendType.Login posts to "login" under
            // BaseAddress; the reply bytes are decoded as UTF-8.
            return Encoding.GetString(UploadValues(type.ToString().ToLower(),
                new NameValueCollection { { "value", value }, { "sesid", sessionId } }));
        }

        public string UploadValue(XmlSendType type, string url, string value, string sessionId, FileManager infoFile, FileManager file)
        {
            var values = new NameValueCollection { { "value", value }, { "sesid", sessionId } };
            // Either file may be null, and its fields are then left out; the whole file is read
            // into memory before it is encoded.
            if (infoFile != null)
                values.Add("info", File.ReadAllBytes(infoFile.FullPath).ToBase64());
            if (file != null)
            {
                values.Add("file", File.ReadAllBytes(file.FullPath).ToBase64());
                values.Add("name", file.Name);
            }

            var result = Encoding.GetString(UploadValues(url, values));
            // Progress is raised only once, as 100, after the complete reply has been received.
            if (NotifyProgressEvent != null)
                NotifyProgressEvent(100);
            return result;
        }

        public string UploadPlaces(string input, string sensor, string location, string radius, string language)
        {
            // A GET to "places" under BaseAddress with the given query values; the reply is
            // returned as a string.
            return DownloadString(string.Format("places?input={0}&sensor={1}&location={2}&radius={3}&language={4}",
                Uri.EscapeDataString(input), sensor, location, radius, language));
        }

        public void DownloadFileFromUrl(string url)
        {
            // Always writes to the same encrypt.plist in XmlData, replacing the previous download.
            DownloadFile(url, new FileManager("encrypt.plist", FileManager.BelnevikFolder.XmlData).FullPath);
        }

        public void DownloadFileFromUrl(string url, string fileName, int messageId)
        {
            // FileManager creates the message-id folder before DownloadFile writes into it.
            DownloadFile(url, new FileManager(fileName, FileManager.BelnevikFolder.Download, messageId).FullPath);
        }
    }
}
