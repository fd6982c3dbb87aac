/*
 * Opens the exchange with the server: sends the client public key in unencrypted Start XML with an
 * empty session argument and stores the server's public key parsed from the reply in
 * Cryptography.PublicKeyServer.
 */
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class StartCommand : Command
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                Result = httpManager.UploadValue(DataLayer.XmlSendType.Start, Xml.ToUTF8(Xml.Start(Cryptography.PublicKey)), string.Empty);

                Cryptography.PublicKeyServer = Xml.GetStart(Xml.ToXDocument(Result)).PublicKey;
            }
        }


    }
}
