/*
 * Requests the download descriptor for one message from the server.
 */
using System;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class DownloadCommand : Command
    {
        private readonly string _sessionID;
        private readonly int _messageID;
		private readonly string _fileName;

        public DownloadCommand(string sesID, int messageID, string fileName = "")
        {
            _sessionID = sesID;
            _messageID = messageID;
			_fileName = fileName;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
			using (var http = new HttpManager())
			{
				// Result is the server's raw reply. AutoCommand passes it to DecryptionCommand and
				// reads the decrypted XML with Xml.GetDownload to get the file URL and password.
				this.Result = http.UploadValue(XmlSendType.Download, Transform.ToBase64(Cryptography.Encrypt(Xml.ToUTF8(Xml.Download(_messageID)),
					Transform.Secret(Cryptography.Secret))), _sessionID);
			}
        }
    }
}
