using RentaTec.DataAccessLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;


namespace RentaTec.Command
{
    public class ReloadCommand : Command
    {
        private readonly string _sessionID;

        public ReloadCommand(string sesID)
        {
            _sessionID = sesID;
        }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Gets the ID of the last message that we have already recieved and
        /// sends it to the server together with the IDs of the undelivered messages
        /// </summary>
        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                var encryptedRepo = new EncryptedMessage(Database.Singleton);

                string id = encryptedRepo.MaxId.ToString();

                var list = encryptedRepo.GetUndeliveredMessageIDs();
                var undeliveredIds = new string[list.Count];
                list.CopyTo(undeliveredIds, 0);


                Result = httpManager.UploadValue(DataLayer.XmlSendType.Reload,
                                                 Cryptography.Encrypt(Xml.ToUTF8(Xml.Reload(id, undeliveredIds)),
                                                     Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);
            }
        }
    
    }
}
