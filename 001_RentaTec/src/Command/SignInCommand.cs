/*
 * Logs a user in, then prunes the local send folders. It stores the derived password in
 * Cryptography and builds a sign-in request. The request holds the email, the same derived
 * password, a device GUID, the token, the highest stored message ID and the undelivered message
 * IDs, and is sent encrypted under the session ID. Afterwards, every subdirectory of the send
 * folder whose name is not the ID of a stored encrypted or decrypted message is deleted
 * recursively.
 */
using System.Collections.Generic;
using System.Linq;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using System;
using System.IO;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;
using Information = RentaTec.DataAccessLayer.Information;

namespace RentaTec.Command
{
    public class SignInCommand : Command
    {
        private readonly string _sessionID;
        private readonly string _email;
        private readonly string _password;
        private readonly string _token;
        private readonly bool _isSavedPassword;

        public SignInCommand(string sesID,string email, string password, string token, bool isSavedPassword)
        {
            _sessionID = sesID;
            _email = email;
            _password = password;
            _token = token;
            _isSavedPassword = isSavedPassword;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                // A saved password goes through PasswordForLogin, while a typed one is derived
                // from email and password. The request below repeats the same choice, so the
                // stored and sent values match.
                Cryptography.UserPassword = _isSavedPassword ? Transform.PasswordForLogin(_password) : Transform.Password(_email, _password);

                var encryptedRepo = new EncryptedMessage(Database.Singleton);
                var infoRepo = new Information(Database.Singleton);

                var dataInfo = infoRepo.GetInformation(_email);
                    // Reuses the GUID stored for this email and generates a new one only when no
                    // information record exists yet.
                    string guid = dataInfo != null ? dataInfo.Guid : Transform.GenerateGuid();
                string id = encryptedRepo.MaxId.ToString();

                var list = encryptedRepo.GetUndeliveredMessageIDs();
                var undeliveredIds = new string[list.Count];
                list.CopyTo(undeliveredIds, 0);

                Result = httpManager.UploadValue(XmlSendType.Login,
                    Cryptography.Encrypt(Xml.ToUTF8(Xml.SignIn(_email, _isSavedPassword ? Transform.PasswordForLogin(_password) : Transform.Password(_email, _password), guid, _token, id, undeliveredIds)), Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionID);

                var enc = new EncryptedMessage(Database.Singleton).GetAllMessageIDs();
                enc = enc.Concat(new DecryptedMessage(Database.Singleton).GetAllMessageIDs()).ToList();

                // Cleanup runs whatever the server replied, even after an error reply; folder
                // names are compared with message IDs as strings.
                if (Directory.Exists(FileManager.SendPath))
                {
                    foreach (var d in Directory.GetDirectories(FileManager.SendPath))
                    {
                        if (!enc.Contains(Path.GetFileName(d)))
                            Directory.Delete(d, true);
                    }
                }
            }
        }
    }
}
