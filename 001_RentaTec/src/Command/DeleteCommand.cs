/*
 * Deletes one message locally and, for a positive ID, on the server too.
 */
using System;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;

namespace RentaTec.Command
{
    public class DeleteCommand : Command
    {
        readonly string _sessionId;
        readonly IMessage _message;

        public DeleteCommand(string sesID, IMessage msg)
        {
            _sessionId = sesID;
            _message = msg;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var http = new HttpManager())
            {
                var encrypted = new EncryptedMessage(Database.Singleton);
                var decrypted = new DecryptedMessage(Database.Singleton);

                // The table is chosen by runtime type; a message of any other IMessage type is not
                // deleted locally.
                if (_message is DataLayer.EncryptedMessage)
                {
                    // The local delete happens first, whatever the server later replies.
                    encrypted.Delete(_message.Id);
                }
                else if (_message is DataLayer.DecryptedMessage)
                {
					decrypted.Delete(_message.Id);
                }

                // Only positive IDs are sent to the server, wrapped as a one-element array in the
                // Delete XML.
                if (_message.Id > 0)
                {
                    this.Result = http.UploadValue(XmlSendType.Delete, Transform.ToBase64(
                       Cryptography.Encrypt(Xml.ToUTF8(Xml.Delete(new int[]{_message.Id})), Transform.Secret(Cryptography.Secret))), _sessionId);
                }
                else
                {
                    // For an ID of zero or less, no request is sent and Result is set to "1".
                    this.Result = "1";
                }
            }
        }
    }
}
