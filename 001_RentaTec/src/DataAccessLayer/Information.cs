/*
 * Maps rows of the SQLite Information table to and from DataLayer.Information objects. Every
 * operation opens its own connection from the stored connection string, runs one parameterized
 * command and disposes both. No connection or reader outlives a call, and the only state shared
 * between calls is that string. Writes bind the object's fields as parameters, storing Option as a
 * byte and LastLogin as the long from ToLong. Reads reverse this through Convert, a byte cast to
 * UserOption and Utility.ToDateTime. Single-row lookups return null when nothing matches, while
 * the list property returns an empty list.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using RentaTec.Utils;
using RentaTec.DataLayer;

namespace RentaTec.DataAccessLayer
{
	public class Information
	{
		#region Private Properties
		/// <summary>
		/// Taken once from the Database at construction; each call builds a fresh connection from
		/// it rather than keeping one open.
		/// </summary>
		readonly string _connectionString;
		#endregion

		#region Public Construct
		public Information(Database database)
		{
			_connectionString = database.ConnectionString;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds one row with seven columns taken from item; Id is not bound here. A second Insert
		/// with the same Guid or Email creates another row unless the table's schema forbids it.
		/// </summary>
		public void Insert(DataLayer.Information item)
		{
			using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
			{
				sqliteConnection.Open();

				using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
				{
					sqliteCommand.Parameters.AddWithValue("@Guid", item.Guid);
					sqliteCommand.Parameters.AddWithValue("@Email", item.Email);
					sqliteCommand.Parameters.AddWithValue("@Credit", item.Credit);
					sqliteCommand.Parameters.AddWithValue("@Current", item.Current);
					sqliteCommand.Parameters.AddWithValue("@Max", item.Max);
					// The enum is stored as its byte value and every reader casts it back through
					// Convert.ToByte, so only values that fit in a byte round-trip unchanged.
					sqliteCommand.Parameters.AddWithValue("@UserOption", (byte)item.Option);
					// LastLogin is kept as the long returned by ToLong, and GetLastLoggedInUser
					// sorts on that stored number; readers turn it back with Utility.ToDateTime.
					sqliteCommand.Parameters.AddWithValue("@LastLogin", item.LastLogin.ToLong());
					sqliteCommand.CommandText = "INSERT INTO Information (Guid, Email, Credit, Current, Max, UserOption, LastLogin) VALUES (@Guid, @Email, @Credit, @Current, @Max, @UserOption, @LastLogin);";
					sqliteCommand.CommandType = System.Data.CommandType.Text;
					sqliteCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Removes every row with that Guid; the affected-row count is ignored, so an unknown Guid
		/// deletes nothing and raises no error.
		/// </summary>
		public void Delete(string guid)
		{
			using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
			{
				sqliteConnection.Open();

				using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
				{
					sqliteCommand.Parameters.AddWithValue("@Guid", guid);
					sqliteCommand.CommandText = "DELETE FROM Information WHERE Guid = @Guid;";
					sqliteCommand.CommandType = System.Data.CommandType.Text;
					sqliteCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Rewrites every column except Guid, which serves as the key and cannot be changed here.
		/// If no row has item.Guid, nothing is written and no error is raised, so the row must have
		/// been inserted first.
		/// </summary>
		public void Update(DataLayer.Information item)
		{
			using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
			{
				sqliteConnection.Open();

				using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
				{
					sqliteCommand.Parameters.AddWithValue("@Guid", item.Guid);
					sqliteCommand.Parameters.AddWithValue("@Email", item.Email);
					sqliteCommand.Parameters.AddWithValue("@Credit", item.Credit);
					sqliteCommand.Parameters.AddWithValue("@Current", item.Current);
					sqliteCommand.Parameters.AddWithValue("@Max", item.Max);
					sqliteCommand.Parameters.AddWithValue("@UserOption", (byte)item.Option);
					sqliteCommand.Parameters.AddWithValue("@LastLogin", item.LastLogin.ToLong());
					sqliteCommand.CommandText = "UPDATE Information SET Email = @Email, Credit = @Credit, Current = @Current, Max = @Max, UserOption = @UserOption, LastLogin = @LastLogin WHERE Guid = @Guid;";
					sqliteCommand.CommandType = System.Data.CommandType.Text;
					sqliteCommand.ExecuteNonQuery();
				}
			}
		}
		#endregion

		#region Public Getter Methods
		/// <summary>
		/// Returns the row with the largest stored LastLogin number, or null on an empty table; if
		/// several rows share that number, SQLite returns one of them.
		/// </summary>
		public DataLayer.Information GetLastLoggedInUser()
		{
			using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
			{
				sqliteConnection.Open();

				using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
				{
					sqliteCommand.CommandText = "SELECT * FROM Information ORDER BY LastLogin DESC LIMIT 1;";
					sqliteCommand.CommandType = System.Data.CommandType.Text;

					using (SqliteDataReader datareader = sqliteCommand.ExecuteReader())
					{
						if (datareader.Read())
						{
							// Convert.ToString turns a NULL text column into an empty string, but
							// Convert.ToInt32 or ToInt64 on a NULL numeric column throws, so those
							// columns must hold values; the same mapping is repeated in every
							// reader below.
							return new DataLayer.Information()
							{
								Guid = Convert.ToString(datareader["Guid"]),
								Email = Convert.ToString(datareader["Email"]),
								Credit = Convert.ToInt32(datareader["Credit"]),
								Current = Convert.ToInt32(datareader["Current"]),
								Max = Convert.ToInt32(datareader["Max"]),
								Option = (UserOption)Convert.ToByte(datareader["UserOption"]),
								LastLogin = Utility.ToDateTime(Convert.ToInt64(datareader["LastLogin"]))
							};
						}
					}
				}
			}

			return null;
		}
		#endregion

		#region Public Business Methods
		/// <summary>
		/// Matches on Email and maps only the first row the reader yields; with no ORDER BY, which
		/// of several rows sharing an Email comes back is not defined. Returns null when no row
		/// matches.
		/// </summary>
		public DataLayer.Information GetInformation(string mail)
		{
			using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
			{
				sqliteConnection.Open();

				using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
				{
					sqliteCommand.Parameters.AddWithValue("@Email", mail);
					sqliteCommand.CommandText = "SELECT * FROM Information WHERE Email = @Email;";
					sqliteCommand.CommandType = System.Data.CommandType.Text;

					using (SqliteDataReader datareader = sqliteCommand.ExecuteReader())
					{
						if (datareader.Read())
						{
							return new DataLayer.Information()
							{
								Guid = Convert.ToString(datareader["Guid"]),
								Email = Convert.ToString(datareader["Email"]),
								Credit = Convert.ToInt32(datareader["Credit"]),
								Current = Convert.ToInt32(datareader["Current"]),
								Max = Convert.ToInt32(datareader["Max"]),
								Option = (UserOption)Convert.ToByte(datareader["UserOption"]),
								LastLogin = Utility.ToDateTime(Convert.ToInt64(datareader["LastLogin"]))
							};
						}
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Same lookup as GetInformation but keyed on Guid, the column Update and Delete also use.
        /// </summary>
        public DataLayer.Information GetInformationByGuid(string guid)
        {
            using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
            {
                sqliteConnection.Open();

                using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
                {
                    sqliteCommand.Parameters.AddWithValue("@Guid", guid);
                    sqliteCommand.CommandText = "SELECT * FROM Information WHERE Guid = @Guid;";
                    sqliteCommand.CommandType = System.Data.CommandType.Text;

                    using (SqliteDataReader datareader = sqliteCommand.ExecuteReader())
                    {
                        if (datareader.Read())
                        {
                            return new DataLayer.Information()
                            {
                                Guid = Convert.ToString(datareader["Guid"]),
                                Email = Convert.ToString(datareader["Email"]),
                                Credit = Convert.ToInt32(datareader["Credit"]),
                                Current = Convert.ToInt32(datareader["Current"]),
                                Max = Convert.ToInt32(datareader["Max"]),
                                Option = (UserOption)Convert.ToByte(datareader["UserOption"]),
                                LastLogin = Utility.ToDateTime(Convert.ToInt64(datareader["LastLogin"]))
                            };
                        }
                    }
                }
            }

            return null;
        }
		#endregion

		#region Public Getter Properties
		/// <summary>
		/// Runs the full SELECT on every access and builds a new list each time, so repeated reads
		/// cost repeated queries; an empty table yields an empty list, not null.
		/// </summary>
		public IList<DataLayer.Information> GetInformations
		{
			get
			{
				List<DataLayer.Information> informations = new List<DataLayer.Information>();

				using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
				{
					sqliteConnection.Open();

					using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
					{
						sqliteCommand.CommandText = "SELECT * FROM Information;";
						sqliteCommand.CommandType = System.Data.CommandType.Text;

						using (SqliteDataReader datareader = sqliteCommand.ExecuteReader())
						{
							while (datareader.Read())
							{
								informations.Add(new DataLayer.Information()
								{
									Guid = Convert.ToString(datareader["Guid"]),
									Email = Convert.ToString(datareader["Email"]),
									Credit = Convert.ToInt32(datareader["Credit"]),
									Current = Convert.ToInt32(datareader["Current"]),
									Max = Convert.ToInt32(datareader["Max"]),
									Option = (UserOption)Convert.ToByte(datareader["UserOption"]),
									LastLogin = Utility.ToDateTime(Convert.ToInt64(datareader["LastLogin"]))
								});
							}
						}
					}
				}

				return informations;
			}
		}

		public int Count
		{
			get
			{
				int value = 0;

				using (SqliteConnection sqliteConnection = new SqliteConnection(_connectionString))
				{
					sqliteConnection.Open();

					using (SqliteCommand sqliteCommand = new SqliteCommand(sqliteConnection))
					{
						sqliteCommand.CommandText = "SELECT COUNT(*) FROM Information;";
						sqliteCommand.CommandType = System.Data.CommandType.Text;
						// SQLite returns COUNT(*) as a 64-bit integer; Convert.ToInt32 narrows it
						// and would throw an OverflowException past int.MaxValue rows.
						value = Convert.ToInt32(sqliteCommand.ExecuteScalar());
					}
				}

				return value;
			}
		}
		#endregion
	}
}
