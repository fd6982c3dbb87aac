/*
 * Requests mail data for an address and prepares Cryptography state from the reply. The Mail XML
 * is encrypted with the transformed shared secret and sent as Base64 under the session ID. A
 * successful reply is decrypted by a DecryptionCommand run inline and parsed. Its public key goes
 * to Cryptography.PublicKeyServerFile, after the user-provided password is stored.
 */
using System;
using System.Linq;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using ProgressChangedEventHandler = RentaTec.Utils.Security.Cryptography.ProgressChangedEventHandler;

namespace RentaTec.Command
{
    public class MailCommand : Command
    {
        private readonly string _sessionID;
        private readonly string _address;
        private readonly string _userProvidedPassword;
        private readonly bool _reportProgress;

        public MailCommand(string sesID, string address, string userProvidedPassword = "", bool reportProgress = true)
        {
            _sessionID = sesID;
            _address = address;
            _userProvidedPassword = userProvidedPassword;
            _reportProgress = reportProgress;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                Result = httpManager.UploadValue(XmlSendType.Mail, Cryptography.Encrypt(Xml.ToUTF8(Xml.Mail(_address)), Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);
                // An empty reply or one containing "error" stops here, leaving Result as it is so
                // the Invoker reports it, with Cryptography state untouched.
                if (string.IsNullOrEmpty(Result) || Result.Contains("error"))
                    return;

                var decryptCommand = new DecryptionCommand(Result);
                decryptCommand.Execute();

                var mail = Xml.GetMail(Xml.ToXDocument(decryptCommand.Result));
                Cryptography.UserProvidedPassword = _userProvidedPassword;

                if (_reportProgress)
                    Cryptography.ProgressChanged += progress =>
                    {
                        if (Worker.IsBusy)
                            Worker.ReportProgress(progress);
                    };
                Cryptography.PublicKeyServerFile = mail.Public;
            
            }
        }
    }
}
