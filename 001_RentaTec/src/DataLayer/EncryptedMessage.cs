/*
 * Holds one encrypted message: the same core fields plus a CryptoMode flag set, optional size and
 * download counts, a public key, read state and an unread count. IsContainsAdditionalEncryption is
 * derived from Mode. ToString prints each of five mode flags on its own line, followed by the
 * other fields.
 */
namespace RentaTec.DataLayer {
	using System.Text;

	public class EncryptedMessage : IMessage, IDatabase {

		public EncryptedMessage () {
		}

		public EncryptedMessage (int id)
			: this () {
			this.Id = id;
		}

		/// <summary>
		/// UnreadCount is not a parameter, so it stays 0 until it is set separately.
		/// </summary>
		public EncryptedMessage (int id, string box, CryptoMode mode, string address, string subject, string text, int? size, int? download, string publicKey, string fileName, long time, long expire, bool isRead)
                 : this (id) {

			this.Box = box;
			this.Mode = mode;
			this.Address = address;
			this.Subject = subject;
			this.Text = text;
			this.Size = size;
			this.Download = download;
			this.PublicKey = publicKey;
			this.FileName = fileName;
			this.Time = time;
			this.Expire = expire;
			this.IsRead = isRead;
		}

		public int Id { get; set; }

		public string Box { get; set; }

		public string Address { get; set; }

		public string Subject { get; set; }

		public string Text { get; set; }

		public string FileName { get; set; }

		public long Time { get; set; }

		public long Expire { get; set; }

		public CryptoMode Mode { get; set; }

		/// <summary>
		/// Both counts are nullable, and a null value prints as the bare label in ToString.
		/// </summary>
		public int? Download { get; set; }

		public int? Size { get; set; }

		public string PublicKey { get; set; }

		public bool IsRead { get; set; }

		/// <summary>
		/// No constructor sets this value, and ToString does not print it.
		/// </summary>
		public int UnreadCount { get; set; }

		public bool IsContainsAdditionalEncryption {

			get {

				// True for any Mode other than None, including a mix of several flags.
				return this.Mode != CryptoMode.None;
			}
		}

		public override string ToString () {

			var builder = new StringBuilder ();

			builder.AppendLine ("Id: " + this.Id);
			builder.AppendLine ("Box: " + this.Box);
			// Each line masks Mode with a single flag. For Mode = Location | Face, the Location
			// and Face lines print those flag names, and the other three print the enum's zero
			// value. Bits outside these five flags are never printed.
			builder.AppendLine ("UserProvidedPassword: " + (this.Mode & CryptoMode.UserProvidedPassword));
			builder.AppendLine ("Location: " + (this.Mode & CryptoMode.Location));
			builder.AppendLine ("Draw: " + (this.Mode & CryptoMode.Draw));
			builder.AppendLine ("LockPattern: " + (this.Mode & CryptoMode.LockPattern));
			builder.AppendLine ("Face: " + (this.Mode & CryptoMode.Face));
			builder.AppendLine ("Address: " + this.Address);
			builder.AppendLine ("Subject: " + this.Subject);
			builder.AppendLine ("Text: " + this.Text);
			builder.AppendLine ("Size: " + this.Size);
			builder.AppendLine ("Download: " + this.Download);
			builder.AppendLine ("PublicKey: " + this.PublicKey);
			builder.AppendLine ("Name: " + this.FileName);
			builder.AppendLine ("Time: " + this.Time);
			builder.AppendLine ("Expire: " + this.Expire);
			builder.AppendLine ("IsRead: " + this.IsRead);

			return builder.ToString ();
		}
	}
}
