/*
 * Marks the locally stored encrypted message with the given ID as read through the
 * EncryptedMessage repository; it makes no network call and sets no Result.
 */
using System;
using RentaTec.DataAccessLayer;


namespace RentaTec.Command
{
    public class UpdateReadMessage :Command
    {
        private int _id;

        public UpdateReadMessage(int id)
        {
            _id = id;
        }
        
        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            var message = new EncryptedMessage(Database.Singleton);
            message.UpdateToRead(_id);
        }
    }
}
