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

		public DeleteContactCommand(string userName, Utility.FilterType fitler, string sessionId)
        {
            _userName = userName;
            _sessionId = sessionId;
			_filter = fitler;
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

                var encryptedId = encrypted.GetAllMessageIDsByUser(_userName);
                var decryptedId = decrypted.GetAllMessageIDsByUser(_userName);

                encrypted.DeleteByUser(_userName, _filter);
                decrypted.DeleteByUser(_userName, _filter);
                var id = encryptedId.Concat(decryptedId).ToArray();
                var newId = new int[id.Count()];

                for (int i = 0; i < id.Count(); i++)
                {
                    newId[i] = Convert.ToInt32(id[i]);
                }

                this.Result = http.UploadValue(XmlSendType.Delete, Transform.ToBase64(
                    Cryptography.Encrypt(Xml.ToUTF8(Xml.Delete(newId)), Transform.Secret(Cryptography.Secret))), _sessionId);
            }
        }
	}
}
