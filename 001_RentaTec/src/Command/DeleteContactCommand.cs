/*
 * Deletes a user's messages from both local tables and asks the server to delete them as well. The
 * server request lists the collected IDs, encrypted, Base64-encoded and sent with the session ID.
 */
using System;
using System.Linq;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using System.ComponentModel;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;

namespace RentaTec.Command
{
    public class DeleteContactCommand : Command
    {
        private string _userName;
        private string _sessionId;
		private Utility.FilterType _filter;

		public DeleteContactCommand(string userName, Utility.FilterType filter, string sessionId)
        {
            _userName = userName;
            _sessionId = sessionId;
			_filter = filter;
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

                // IDs are read before the local deletes; reading them afterwards would return
                // nothing for the removed rows.
                var encryptedId = encrypted.GetAllMessageIDsByUser(_userName);
                var decryptedId = decrypted.GetAllMessageIDsByUser(_userName);

                encrypted.DeleteByUser(_userName, _filter);
                decrypted.DeleteByUser(_userName, _filter);
                // Encrypted IDs come first, then decrypted: two encrypted and one decrypted ID
                // give a three-element array in that order.
                var ids = encryptedId.Concat(decryptedId).ToArray();
                var messageIds = new int[ids.Count()];

                // Each collected ID is converted to int for the Delete XML.
                for (int i = 0; i < ids.Count(); i++)
                {
                    messageIds[i] = Convert.ToInt32(ids[i]);
                }

                // The request is sent even when no IDs were found, and Result holds the server
                // reply.
                this.Result = http.UploadValue(XmlSendType.Delete, Transform.ToBase64(
                    Cryptography.Encrypt(Xml.ToUTF8(Xml.Delete(messageIds)), Transform.Secret(Cryptography.Secret))), _sessionId);
            }
        }
	}
}
