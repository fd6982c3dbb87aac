/*
 * Deletes a batch of messages both locally and on the server. Messages are split by runtime type
 * into encrypted and decrypted groups, each removed through its own repository over
 * Database.Singleton. Then the IDs of all messages go to the server in one encrypted Delete
 * request under the session ID. Local deletion comes first, so the rows are already gone even if
 * the upload fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;
using IMessage = RentaTec.DataLayer.IMessage;

namespace RentaTec.Command
{
    public class MultipleDeleteCommand : Command
    {
        private readonly string _sessionID;
        private readonly IList<IMessage> _messages;

        public MultipleDeleteCommand(string sesID, IList<IMessage> messages)
        {
            _sessionID = sesID;
            _messages = messages;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                var encryptedRepo = new EncryptedMessage(Database.Singleton);
                var decryptedRepo = new DecryptedMessage(Database.Singleton);

				// A message of any other IMessage type falls in neither group and is not deleted
				// locally, but its ID is still sent to the server.
				IEnumerable<DataLayer.EncryptedMessage> encryptedMessages =
                    _messages.Where(msg => msg is DataLayer.EncryptedMessage).Cast<DataLayer.EncryptedMessage>();

				IEnumerable<DataLayer.DecryptedMessage> decryptedMessages =
                    _messages.Where(msg => msg is DataLayer.DecryptedMessage).Cast<DataLayer.DecryptedMessage>();

                encryptedRepo.Delete(encryptedMessages);
                decryptedRepo.Delete(decryptedMessages);

                Result = httpManager.UploadValue(XmlSendType.Delete, Cryptography.Encrypt(Xml.ToUTF8(Xml.Delete((_messages.Select(msg => msg.Id)).ToArray())), Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);
            }
        }
    }
}
