/*
 * Plain record for one Information row, filled and persisted by the data access class, with Option
 * holding UserOption flags. The five-argument constructor sets Credit, Current and Max through the
 * three-argument one before adding Guid and Email.
 */
using System;
using System.Text;

namespace RentaTec.DataLayer
{
	public class Information : IDatabase
	{
		#region Public Properties
		public int Id { get; set; }
		public string Guid { get; set; }
		public string Email { get; set; }
		public int Credit { get; set; }
		public int Current { get; set; }
		public int Max { get; set; }
		public UserOption Option { get; set; }
		public DateTime LastLogin { get; set; }
		#endregion

		#region Public Construct
		public Information()
		{
		}

		public Information(int credit, int current, int max)
			: this()
		{
			Credit = credit;
			Current = current;
			Max = max;
		}

		public Information(string guid, string email, int credit, int current, int max)
			: this(credit, current, max)
		{
			Guid = guid;
			Email = email;
		}
		#endregion

		#region Overriden Public Methods
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Guid: " + Guid);
			sb.AppendLine("Email: " + Email);
			sb.AppendLine("Credit: " + Credit);
			sb.AppendLine("Current: " + Current);
			// The flag is masked rather than tested, so the line prints the masked enum value (the
			// flag's name when set) instead of true or false.
			sb.AppendLine("KeepMe: " + (Option & UserOption.KeepMe));
			sb.AppendLine("RememberMe: " + (Option & UserOption.RememberMe));
			sb.AppendLine("Max: " + Max);
			return sb.ToString();
		}
		#endregion
	}
}
