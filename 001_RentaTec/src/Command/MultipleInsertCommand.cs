/*
 * Inserts a list of encrypted messages into the local database in one call through the
 * EncryptedMessage repository over Database.Singleton; it makes no network request and sets no
 * Result.
 */
using System;
using System.Collections.Generic;
using RentaTec.DataAccessLayer;


namespace RentaTec.Command
{
    public class MultipleInsertCommand : Command
    {
        private readonly IList<DataLayer.EncryptedMessage> _messages;

        public MultipleInsertCommand(IList<DataLayer.EncryptedMessage> messages)
        {
            _messages = messages;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            var message = new EncryptedMessage(Database.Singleton);
            message.Insert(_messages);
        }

    }
}
