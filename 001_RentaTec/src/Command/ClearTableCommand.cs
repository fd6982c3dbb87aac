/*
 * Empties both message tables, but only when the Information table has at least one row.
 */
using System.ComponentModel;
using RentaTec.DataAccessLayer;

namespace RentaTec.Command
{
    /// <summary>
    /// Implements ICommand directly instead of deriving from Command, so it does not share the
    /// static Cryptography instance.
    /// </summary>
    public class ClearTableCommand : ICommand
    {
        readonly Database _database;

        public ClearTableCommand()
        {
            _database = Database.Singleton;
        }

        public bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public void Execute()
        {
            var information = new Information(_database);
            // When Information is empty, neither message table is touched; the Information rows
            // themselves are never deleted.
            if (information.Count > 0)
            {
                var encrypted = new EncryptedMessage(_database);
                var decrypted = new DecryptedMessage(_database);

                // The Count checks skip DeleteAll on tables that are already empty.
                if (encrypted.Count > 0)
                {
                    encrypted.DeleteAll();
                }

                if (decrypted.Count > 0)
                {
                    decrypted.DeleteAll();
                }
            }
        }

        public string Result { get; set; }

        public BackgroundWorker Worker
        {
            get;
            set;
        }
    }
}
