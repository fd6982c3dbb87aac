/*
 * Inserts one record into the local table that matches its runtime type. The table is Information,
 * EncryptedMessage or DecryptedMessage, and a record of any other type is ignored.
 */
using System.Dynamic;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using Information = RentaTec.DataAccessLayer.Information;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;

namespace RentaTec.Command
{
    public class InsertCommand : Command
    {
        private readonly IDatabase _data;

        public InsertCommand(IDatabase data)
        {
            _data = data;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
            if (_data is DataLayer.Information)
            {
                new Information(Database.Singleton).Insert(_data as DataLayer.Information);
            }
            else if (_data is DataLayer.EncryptedMessage)
            {
                var encrypted = new EncryptedMessage(Database.Singleton);
                // An encrypted message is skipped when a row with the same Id already exists, so
                // repeated inserts do not duplicate it.
                if (encrypted.GetMessageForID(_data.Id) == null)
                {
                    encrypted.Insert(_data as DataLayer.EncryptedMessage);
                }
            }
            else if (_data is DataLayer.DecryptedMessage)
            {
                // Decrypted messages are inserted without a duplicate check.
                new DecryptedMessage(Database.Singleton).Insert(_data as DataLayer.DecryptedMessage);
            }

            // Result is always empty, whichever branch ran.
            this.Result = string.Empty;
        
		}
    }
}
