/*
 * Holds one decrypted message as plain settable properties with no checks. The constructors chain
 * so that the full constructor sets Id first and then the remaining fields. ToString writes each
 * field on its own labelled line.
 */
namespace RentaTec.DataLayer {
	using System.Text;

	public class DecryptedMessage : IMessage, IDatabase {

		public DecryptedMessage () {

		}

		public DecryptedMessage (int id)
			: this () {
			this.Id = id;
		}

		/// <summary>
		/// Chains through the id constructor, so Id is assigned before the other fields; the
		/// strings are stored as given, including null.
		/// </summary>
		public DecryptedMessage (int id, string box, string address, string subject, string text, string filename, long time, long expire)
			: this (id) {

			this.Box = box;
			this.Address = address;
			this.Subject = subject;
			this.Text = text;
			this.FileName = filename;
			this.Time = time;
			this.Expire = expire;
		}

		public int Id { get; set; }

		public string Box { get; set; }

		public string Address { get; set; }

		public string Subject { get; set; }

		public string Text { get; set; }

		public string FileName { get; set; }

		public long Time { get; set; }

		public long Expire { get; set; }

		/// <summary>
		/// A null string prints as the label alone, because concatenating null yields the label
		/// text.
		/// </summary>
		public override string ToString () {

			var builder = new StringBuilder ();

			builder.AppendLine ("Id: " + this.Id);
			builder.AppendLine ("Box: " + this.Box);
			builder.AppendLine ("Address: " + this.Address);
			builder.AppendLine ("Subject: " + this.Subject);
			builder.AppendLine ("Text: " + this.Text);
			// FileName is printed under the label "Name".
			builder.AppendLine ("Name: " + this.FileName);
			builder.AppendLine ("Time: " + this.Time);
			builder.AppendLine ("Expire: " + this.Expire);

			return builder.ToString ();
		}
	}
}
