/*
 * Uploads one message to the server. The already-encrypted body and the message's subject,
 * address, mode, size, expiry and box are placed in Send XML. That XML is encrypted with the
 * transformed shared secret, Base64-encoded and posted under the session ID, and the reply becomes
 * Result.
 */
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;


namespace RentaTec.Command
{
    public class SendCommand : Command
    {
		private readonly string _sessionID;
		private readonly DataLayer.EncryptedMessage _message;
		private readonly string _encryptedText;


		public SendCommand(string sesID, DataLayer.EncryptedMessage msg, string encryptedText)
		{
			_sessionID = sesID;
			_message = msg;
			_encryptedText = encryptedText;
		}

		public override bool CanExecute()
		{
			throw new System.NotImplementedException();
		}

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                //while uploading, the uploader reports the percentage of the job it has completed
                httpManager.UploadProgressChanged += (sender, args) =>
                    {
                        // Worker is assigned by the Invoker before Execute, so this command has to
                        // run through an Invoker; the percentage reaches Invoker.ProgressChanged
                        // subscribers.
                        Worker.ReportProgress(args.ProgressPercentage);
                    };

                Result =
                    httpManager.UploadValue(XmlSendType.Send,
                                            Cryptography.Encrypt(Xml.ToUTF8(Xml.Send(_encryptedText, _message.Subject, _message.Address,
                                                                _message.Mode, _message.Size, _message.Expire, _message.Box)),
                                               Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);
            }
        }
    }
}
