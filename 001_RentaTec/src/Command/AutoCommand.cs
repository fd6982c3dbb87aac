/*
 * Moves qualifying incoming messages for one addressee from the encrypted store into the decrypted
 * store, then asks the server to delete the moved ones. A message qualifies when it is incoming,
 * is not in box "out", and either has no file or has a ".3gp" file. Its text must be empty or
 * start with "SEND". An attachment must also download, decrypt and unpack through a chain of
 * DownloadCommand, DecryptionCommand, DownloadFile and DecryptFileCommand. Each step in that chain
 * runs only if the one before it returned usable output. Messages that fail a step stay in the
 * encrypted store and are not deleted on the server.
 */
using System.Collections.Generic;
using System.Linq;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;
using File = RentaTec.Utils.FileManager;

namespace RentaTec.Command
{
	public class AutoCommand : Command
	{
		readonly string _addressee;
		readonly string _sessionId;
		readonly Invoker _invoker;

		public AutoCommand(string addressee, string sessionId)
		{
			_addressee = addressee;
			_sessionId = sessionId;
			_invoker = new Invoker();
		}

		public override bool CanExecute()
		{
			throw new System.NotImplementedException();
		}

		public async override void Execute()
		{
			// MailCommand runs to completion before the encrypted store is queried for this
			// addressee.
			var mailCommand = new MailCommand(_sessionId, _addressee, string.Empty, false);
			mailCommand.Execute();
			
			var encrypted = new EncryptedMessage(Database.Singleton);
			var decrypted = new DecryptedMessage(Database.Singleton);
			var messages = encrypted.GetMessagesForAddress(_addressee, Utility.FilterType.Inbox).Where(msg => ((msg.FileName == string.Empty|| msg.FileName.Contains(".3gp")) && msg.Mode == Utility.MessageType.Incoming) && msg.Box != "out" ).ToList();
			var iMessages = new List<IMessage>();
			foreach (var message in messages)
			{
				var text = string.Empty;
				if (!string.IsNullOrEmpty(message.Text))
				{
					var decryptText = new DecryptTextCommand(message.Text);
					decryptText.Execute();
					text = decryptText.Result;
				}

				// A message without a file starts out as done; one with a file counts as done only
				// after the whole download chain succeeds.
				var isOk = string.IsNullOrEmpty(message.FileName);

				if (string.IsNullOrEmpty(text) || text.StartsWith("SEND"))
				{
					if (!isOk)
					{
						var downloadCommand = new DownloadCommand(_sessionId, message.Id, message.FileName);
						downloadCommand.Execute();

						// Server replies are rejected when empty or when they contain the
						// substring "error" anywhere.
						if (!string.IsNullOrEmpty(downloadCommand.Result) && !downloadCommand.Result.Contains("error"))
						{
							var decryptionCommand = new DecryptionCommand(downloadCommand.Result);
							decryptionCommand.Execute();

							if (!string.IsNullOrEmpty(decryptionCommand.Result) && !decryptionCommand.Result.Contains("error"))
							{
								var downloadXml = Xml.GetDownload(Xml.ToXDocument(decryptionCommand.Result));
								var downloadFileCommand = new DownloadFile(_sessionId, message.Id, downloadXml, message.FileName, false);
								downloadFileCommand.Execute();
								
								if (!string.IsNullOrEmpty(downloadFileCommand.Result))
								{
									var file = new File(downloadFileCommand.Result);
									if (file.Exists)
									{
										var decryptFileCommand = new DecryptFileCommand(downloadFileCommand.Result, message.Id);
										decryptFileCommand.Execute();
										// Success here means DecryptFileCommand produced a
										// non-empty path.
										isOk = string.IsNullOrEmpty(decryptFileCommand.Result) == false;
									}
								}
							}
						}
					}
				}
				else
				{
					// Any non-empty text not starting with "SEND" leaves the message in place,
					// whether or not it has a file.
					isOk = false;
				}

				if (isOk)
				{
					// Text can only be non-empty here if it starts with "SEND", so Remove(0, 4)
					// drops that prefix: "SENDhello" becomes "hello".
					decrypted.Insert(new DataLayer.DecryptedMessage
						{
							Address = message.Address,
							Box = message.Box,
							Expire = message.Expire,
							FileName = message.FileName,
							Id = message.Id,
							Subject = message.Subject,
							Time = message.Time,
							Text = (text == string.Empty ? string.Empty : text.Remove(0, 4))
						});

					// The encrypted row is removed only after its decrypted copy has been
					// inserted.
					encrypted.Delete(message.Id);

					iMessages.Add(message);
				}
			}

			// One server delete covers all moved messages, and it runs even when the list is
			// empty.
			var multipleDelete = new MultipleDeleteCommand(_sessionId, iMessages);
			multipleDelete.Execute();
		}
	}
}
