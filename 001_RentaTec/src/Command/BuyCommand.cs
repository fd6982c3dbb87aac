/*
 * Sends a purchase request for one item to the server. The item is built as XML and encoded as
 * UTF-8. It is then encrypted with the key that Transform.Secret derives from the shared
 * Cryptography secret, and Base64-encoded.
 */
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class BuyCommand : Command
    {
        private readonly string _item;
        private readonly string _sessionID;

        public BuyCommand(string item, string sessionID)
        {
            _item = item;
            _sessionID = sessionID;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
            using (var http = new HttpManager())
            {
                // Result holds the server's raw reply to the Buy upload, and the HttpManager is
                // disposed right after the upload.
                this.Result = http.UploadValue(XmlSendType.Buy, Transform.ToBase64(Cryptography.Encrypt(Xml.ToUTF8(Xml.Buy(_item)),
                   Transform.Secret(Cryptography.Secret))), _sessionID);
            }
        }

    }
}
