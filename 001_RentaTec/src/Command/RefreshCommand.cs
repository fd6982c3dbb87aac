/*
 * Merges a list of messages into the local store by running an Insert or Update command inline for
 * each message.
 */
using System.Collections.Generic;
using RentaTec.DataLayer;


namespace RentaTec.Command
{
    public class RefreshCommand : Command
    {
		private readonly IList<IMessage> _list;
		private readonly int _maxId;

		public RefreshCommand(IList<IMessage> list, int maxid)
		{
			_list = list;
			_maxId = maxid;
		}


        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

		public override void Execute()
		{
			// IDs above _maxId count as new; with _maxId 40, a message with id 41 is inserted and
			// one with id 40 is updated.
			foreach (IMessage msg in _list)
			{
				if (msg.Id > _maxId)
					new InsertCommand(msg).Execute();
				else
					new UpdateCommand(msg).Execute();
			}
		}
    }
}
