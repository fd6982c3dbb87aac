/*
 * Writes one changed record back to the local database, picking the repository that matches the
 * record's runtime type.
 */
using System;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using Information = RentaTec.DataAccessLayer.Information;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;


namespace RentaTec.Command
{
    public class UpdateCommand : Command
    {
		private readonly IDatabase _data;

		public UpdateCommand(IDatabase data)
		{
			_data = data;
		}
        
        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

		public override void Execute()
		{
			// The casts are tested in order: Information, then encrypted message, then decrypted
			// message; a record of any other IDatabase type is not written.
			var info = _data as DataLayer.Information;
			var encryptedMessage = _data as DataLayer.EncryptedMessage;
			var decryptedMessage = _data as DataLayer.DecryptedMessage;

			if (info != null)
				new Information(Database.Singleton).Update(info);
			else if (encryptedMessage != null)
				new EncryptedMessage(Database.Singleton).Update(encryptedMessage);
			else if (decryptedMessage != null)
				new DecryptedMessage(Database.Singleton).Update(decryptedMessage);

			// The empty Result stays an Update event in the Invoker, because UpdateCommand is not
			// among the types whose empty result becomes "No connection.".
			Result = string.Empty;
		}
    }
}
