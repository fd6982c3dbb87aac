/*
 * Sends a log string encrypted with the transformed shared secret and Base64-encoded, under the
 * session ID and the Slog send type. Unlike LogCommand's upload, the text is not wrapped in XML
 * first.
 */
using System;
using RentaTec.Utils;
using RentaTec.Utils.Security;

namespace RentaTec.Command
{
    public class SecureLogCommand : Command
    {
        private readonly string _log;
        private readonly string _sessionID;

        public SecureLogCommand(string sessionID, string log)
        {
            _sessionID = sessionID;
            _log = log;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
                Result = httpManager.UploadValue(DataLayer.XmlSendType.Slog, Cryptography.Encrypt(_log, Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);
        }
    }
}
