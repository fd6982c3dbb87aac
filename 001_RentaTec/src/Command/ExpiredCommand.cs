/*
 * Removes expired messages from both the encrypted and decrypted tables, and sets Result to an
 * empty string.
 */
using System.ComponentModel;
using RentaTec.DataAccessLayer;

namespace RentaTec.Command
{
    /// <summary>
    /// Implements ICommand directly, so it does not share the Command base's static Cryptography
    /// instance.
    /// </summary>
    public class ExpiredCommand : ICommand
    {
        private EncryptedMessage _encrypted;
        private DecryptedMessage _decrypted;

        public ExpiredCommand()
        {
            _encrypted = new EncryptedMessage(Database.Singleton);
            _decrypted = new DecryptedMessage(Database.Singleton);
        }

        public bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public void Execute()
        {
            _encrypted.DeleteExpiredMessage();
            _decrypted.DeleteExpiratedMessage();

			Result = string.Empty;
        }

        public string Result { get; set; }

        public BackgroundWorker Worker
        {
            get;
            set;
        }
    }
}
