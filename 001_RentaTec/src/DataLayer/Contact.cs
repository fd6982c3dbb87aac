/*
 * Holds one contact, whose identity rests on Address alone. Equals compares only Address and
 * GetHashCode hashes it, so two contacts with the same Address count as one in sets and
 * dictionaries whatever their other fields. The constructors chain through the parameterless one,
 * which sets Name and AdditionalAddress.
 */
using System.Collections.Generic;
using Android.Graphics;

namespace RentaTec.DataLayer
{
	public class Contact
	{
		#region Public Properties
		public Bitmap Image { get; set; }
		public string Address { get; set; }
		public IList<string> AdditionalAddress { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
		public int UnreadCount { get; set; }
		public int MessageCount { get; set; }
		public long Time { get; set; }
		#endregion

		#region Public Construct
		public Contact()
		{
			Name = string.Empty;
			AdditionalAddress = new List<string>();
		}

		public Contact(string address)
			: this()
		{
			Address = address;
		}

		public Contact(string address, Bitmap image, string id, string name, int unreadCount, long time)
			: this(address)
		{
			Image = image;
			Id = id;
			Name = name;
			UnreadCount = unreadCount;
			Time = time;
		}
		#endregion

		public override bool Equals(object obj)
		{
			return obj is Contact && ((obj as Contact).Address == Address);
		}

		public override int GetHashCode()
		{
			// A null Address hashes as an empty string so hashing never throws; null and "" still
			// compare unequal in Equals.
			return (Address ?? string.Empty).GetHashCode();
		}
	}
}
