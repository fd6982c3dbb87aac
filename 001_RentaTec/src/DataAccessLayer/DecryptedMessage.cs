/*
 * Reads and writes the DecryptMessage table that the Database class creates, converting rows to
 * and from RentaTec.DataLayer.DecryptedMessage objects (aliased DecryptedMessage_DL) and Contact
 * summaries. The instance keeps only the connection string taken from a Database at construction.
 * Every method and property opens a fresh connection, runs one parameterised command or a loop of
 * them, and disposes everything before returning. Reads map NULL Subject, Text and FileName to
 * empty strings and read Time and Expire as 64-bit numbers. Expiry is handled twice: Insert
 * refuses expired non-secure messages, and DeleteExpiratedMessage purges expired rows later.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using RentaTec.DataLayer;
using RentaTec.Utils;
using DecryptedMessage_DL = RentaTec.DataLayer.DecryptedMessage;

namespace RentaTec.DataAccessLayer
{
    /// <summary>
    /// Property getters here run queries, so each read of GetNames, GetMessages, GetNamesAndDates,
    /// MaxId or Count hits the database again; store the result if it is needed more than once.
    /// </summary>
    public class DecryptedMessage
    {
        /// <summary>
        /// The only state of the class; no connection is cached between calls.
        /// </summary>
        readonly string _connectionString;

        /// <summary>
        /// Assumes the schema exists, which Database sets up in its own constructor.
        /// </summary>
        public DecryptedMessage(Database data)
        {
            _connectionString = data.ConnectionString;
        }

        /// <summary>
        /// Fügt einen DecryptedMessage Datensatz in die Datenbank ein
        /// </summary>
        /// <param name="item">DecryptedMessage</param>
        /// <returns>Anzahl der betroffenen Datensätze</returns>
        public int Insert(DecryptedMessage_DL item)
        {
            int result = 0;
            // The clock is read once, before the database is opened, and is used only for the
            // expiry check.
            var timeNow = DateTime.Now;
            // Expire is held as a number and converted with Utility.ToDateTime so it can be
            // compared with the local clock.
            var expire = Utility.ToDateTime(item.Expire);

            // A row is written only when it has not expired yet or sits in the "secure" box, which
            // is kept regardless of expiry. Example: a message whose Expire was one hour ago with
            // Box "inbox" skips the insert and returns 0; the same message with Box "secure" is
            // inserted and returns 1.
            if (expire.Ticks > timeNow.Ticks || item.Box == "secure")
            {
                // The connection and command are opened only when the expiry check passes, so a
                // rejected message causes no database access.
                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // The caller supplies Id and nothing generates it here. An Id already in
                        // the table violates the primary key and makes ExecuteNonQuery throw.
                        command.Parameters.AddWithValue("@Id", item.Id);
                        command.Parameters.AddWithValue("@Box", item.Box);
                        command.Parameters.AddWithValue("@Address", item.Address);
                        command.Parameters.AddWithValue("@Subject", item.Subject);
                        command.Parameters.AddWithValue("@Text", item.Text);
                        command.Parameters.AddWithValue("@FileName", item.FileName);
                        command.Parameters.AddWithValue("@Time", item.Time);
                        command.Parameters.AddWithValue("@Expire", item.Expire);
                        // Columns are listed explicitly, so the column order of the table does not
                        // matter for this statement.
                        command.CommandText = "INSERT INTO DecryptMessage " +
                                              "(Id, Box, Address, Subject, Text, FileName, Time, Expire) VALUES " +
                                              "(@Id, @Box, @Address, @Subject, @Text, @FileName, @Time, @Expire);";
                        command.CommandType = CommandType.Text;
                        // ExecuteNonQuery reports the number of inserted rows, 1 on success, which
                        // becomes the return value.
                        result = command.ExecuteNonQuery();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Löscht einen DecryptedMessage Datensatz in der Datenbank anhand seiner Id
        /// </summary>
        /// <param name="id">Id</param>
        public void Delete(int id)
        {
            // Deleting an Id that does not exist affects no rows and raises no error.
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Only the row with this primary key is targeted, so at most one row is
                    // removed.
                    command.Parameters.AddWithValue("@Id", id);
                    command.CommandText = "DELETE FROM DecryptMessage WHERE Id = @Id;";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Löscht mehrere DecryptedMessage Datensätze in der Datenbank anhand ihrer Id
        /// </summary>
        /// <param name="messages">Messages</param>
        public void Delete(IEnumerable<DecryptedMessage_DL> messages)
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // One connection and one command serve the whole loop, and an empty sequence
                    // runs no statement. No transaction is opened, so each delete commits on its
                    // own, and if one fails the earlier ones stay deleted.
                    foreach (var item in messages)
                    {
                        // The parameters must be cleared on each pass; otherwise the command would
                        // gather one more @Id parameter for every item.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@Id", item.Id);
                        command.CommandText = "DELETE FROM DecryptMessage WHERE Id = @Id;";
                        command.CommandType = CommandType.Text;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Löscht alle DecryptedMessage Datensätze in der Datenbank
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // With no WHERE clause, every row in every box, including "secure", is
                    // removed; the table itself stays.
                    command.CommandText = "DELETE FROM DecryptMessage;";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Löscht alle Datensätze eines Benutzers
        /// </summary>
        /// <param name="username">Benutzername</param>
        /// <param name="type">Typ (secure, inbox)</param>
        public bool DeleteByUser(string username, Utility.FilterType type)
        {
            int result = 0;

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Both parameters are bound before the switch, so either branch can use them.
                    command.Parameters.AddWithValue("@User", username);
                    // The literal "secure" marks the protected box; both filters compare against
                    // it, one excluding it and one targeting it.
                    command.Parameters.AddWithValue("@Box", "secure");

                    switch (type)
                    {
                        // Inbox removes each of the user's messages whose box is anything other
                        // than "secure", so every non-secure box is cleared, not just one named
                        // inbox.
                        case Utility.FilterType.Inbox:
                            command.CommandText = "DELETE FROM DecryptMessage WHERE Address = @User AND Box <> @Box;";
                            break;

                        // SecureBag removes only the user's messages in the "secure" box.
                        case Utility.FilterType.SecureBag:
                            command.CommandText = "DELETE FROM DecryptMessage WHERE Address = @User AND Box = @Box;";
                            break;

                    }
                    command.CommandType = CommandType.Text;
                    result = command.ExecuteNonQuery();
                }
            }

            // Returns true when at least one row was removed; a user with no matching messages
            // gives false.
            return result > 0;
        }

        /// <summary>
        /// Löscht alle abgelaufenen DecryptedMessage Datensätze in der Datenbank
        /// </summary>
        public void DeleteExpiratedMessage()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // The cutoff is the current local time converted by Utility.ToLong. Unlike
                    // Insert, this makes no exception for the "secure" box, so expired secure
                    // messages are deleted as well.
                    command.Parameters.AddWithValue("@Expire", Utility.ToLong(DateTime.Now));
                    // The comparison is strictly less than, so a message whose Expire equals the
                    // cutoff survives this run.
                    command.CommandText = "DELETE FROM DecryptMessage WHERE Expire < @Expire";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Aktualisiert einen DecryptedMessage Datensatz in der Datenbank anhand seiner Id
        /// </summary>
        public void Update(DecryptedMessage_DL item)
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Every column except Id is overwritten from item, so fields left unset on
                    // item are written as they are. An Id with no matching row changes nothing and
                    // raises no error.
                    command.Parameters.AddWithValue("@Id", item.Id);
                    command.Parameters.AddWithValue("@Box", item.Box);
                    command.Parameters.AddWithValue("@Address", item.Address);
                    command.Parameters.AddWithValue("@Subject", item.Subject);
                    command.Parameters.AddWithValue("@Text", item.Text);
                    command.Parameters.AddWithValue("@FileName", item.FileName);
                    command.Parameters.AddWithValue("@Time", item.Time);
                    command.Parameters.AddWithValue("@Expire", item.Expire);
                    command.CommandText = "UPDATE DecryptMessage SET " +
                        "Box = @Box, Address = @Address, Subject = @Subject, Text = @Text, FileName = @FileName, Time = @Time, Expire = @Expire " +
                        "WHERE Id = @Id;";

                    command.CommandType = CommandType.Text;
                    // The returned row count is discarded, so callers cannot tell whether a row
                    // was actually updated.
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Gibt einen DecryptedMessage Datensatz anhand seiner Id zurück
        /// Alle Eigenschaften sind gesetzt
        /// </summary>
        /// <returns>DecryptedMessage</returns>
        public DecryptedMessage_DL GetMessage(int id)
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Id is the primary key, so at most one row is read.
                    command.Parameters.AddWithValue("@Id", id);
                    command.CommandText = "SELECT * FROM DecryptMessage WHERE Id = @Id;";
                    command.CommandType = CommandType.Text;

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        // Returns null when no row has this Id, so callers must check before using
                        // the result.
                        if (!reader.Read())
                            return null;

                        // Subject, Text and FileName may be NULL in the table and become empty
                        // strings here; Id, Box, Address, Time and Expire are declared NOT NULL
                        // and are converted directly.
                        return new DecryptedMessage_DL
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Box = Convert.ToString(reader["Box"]),
                                Address = Convert.ToString(reader["Address"]),
                                Subject = (!reader.IsDBNull(reader.GetOrdinal("Subject"))) ? Convert.ToString(reader["Subject"]) : string.Empty,
                                Text = (!reader.IsDBNull(reader.GetOrdinal("Text"))) ? Convert.ToString(reader["Text"]) : string.Empty,
                                FileName = (!reader.IsDBNull(reader.GetOrdinal("FileName"))) ? Convert.ToString(reader["FileName"]) : string.Empty,
                                Time = Convert.ToInt64(reader["Time"]),
                                Expire = Convert.ToInt64(reader["Expire"]),
                            };
                    }
                }
            }
        }

        /// <summary>
        /// Gibt alle unterschiedlichen Adressen der DecryptedMessage Datensätze zurück
        /// Es ist nur die Adresse gesetzt
        /// </summary>
        /// <returns>IList<DecryptedMessage></returns>
        public IList<DecryptedMessage_DL> GetNames
        {
            get
            {
                // An empty table gives an empty list, never null; the same holds for every other
                // list-returning member below.
                var result = new List<DecryptedMessage_DL>();

                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // DISTINCT collapses repeated addresses, so three messages from one sender
                        // yield a single entry.
                        command.CommandText = ("SELECT DISTINCT address FROM DecryptMessage;");
                        command.CommandType = CommandType.Text;

                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                result.Add(new DecryptedMessage_DL
                                               {
                                                   Address =
                                                       Convert.ToString(reader["Address"])
                                               });
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gibt alle DecryptedMessage Datensätze zurück
        /// Alle Eigenschaften sind gesetzt
        /// </summary>
        /// <returns>List<DecryptedMessage></returns>
        public IList<DecryptedMessage_DL> GetMessages
        {
            get
            {
                var result = new List<DecryptedMessage_DL>();

                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // The query has no ORDER BY, so rows come back in whatever order SQLite
                        // returns them; use GetMessagesForAddress when newest-first order is
                        // needed.
                        command.CommandText = ("SELECT * FROM DecryptMessage;");
                        command.CommandType = CommandType.Text;

                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Uses the same NULL-to-empty mapping as GetMessage, repeated for
                                // each row; a change to the column mapping must be made in every
                                // reader loop in this class.
                                result.Add(new DecryptedMessage_DL
                                {
                                    Id = Convert.ToInt32(reader["Id"]),
                                    Box = Convert.ToString(reader["Box"]),
                                    Address = Convert.ToString(reader["Address"]),
                                    Subject = (!reader.IsDBNull(reader.GetOrdinal("Subject"))) ? Convert.ToString(reader["Subject"]) : string.Empty,
                                    Text = (!reader.IsDBNull(reader.GetOrdinal("Text"))) ? Convert.ToString(reader["Text"]) : string.Empty,
                                    FileName = (!reader.IsDBNull(reader.GetOrdinal("FileName")))? Convert.ToString(reader["FileName"]) : string.Empty,
                                    Time = Convert.ToInt64(reader["Time"]),
                                    Expire = Convert.ToInt64(reader["Expire"]),
                                });
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gibt die Ids aller DecryptedMessage Datensätze zurück
        /// </summary>
        /// <returns>IList<string></returns>
        public IList<string> GetAllMessageIDs()
        {
            var result = new List<string>();

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Ids are returned as strings converted from the integer column; an empty
                    // table gives an empty list.
                    command.CommandText = ("SELECT id FROM DecryptMessage;");
                    command.CommandType = CommandType.Text;

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(Convert.ToString(reader["Id"]));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gibt die Ids aller DecryptedMessage Datensätze eines Benutzers zurück
        /// </summary>
        /// <returns>IList<string></returns>
        public IList<string> GetAllMessageIDsByUser(string username)
        {
            var result = new List<string>();

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.Parameters.AddWithValue("@User", username);
                    // The username is compared with the Address column exactly, across every box.
                    command.CommandText = ("SELECT id FROM DecryptMessage WHERE Address = @User;");
                    command.CommandType = CommandType.Text;

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(Convert.ToString(reader["Id"]));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gibt für jede Adresse der DecryptedMessage Datensätze das letzte Datum zurück
        /// Es sind nur Adresse und Datum gesetzt
        /// </summary>
        /// <returns>List<Contact></returns>
        public IList<Contact> GetNamesAndDates
        {
            get
            {
                var result = new List<Contact>();

                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // GROUP BY with max(time) keeps the newest timestamp for each address.
                        // Example: rows for one address at times 100 and 250 yield one Contact
                        // with Time 250. The query has no ORDER BY, so the list order is not
                        // guaranteed.
                        command.CommandText = "SELECT address, max(time) as time FROM DecryptMessage GROUP BY address";
                        command.CommandType = CommandType.Text;

                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                result.Add(new Contact
                                {
                                    Address = Convert.ToString(reader["Address"]),
                                    Time = Convert.ToInt64(reader["Time"]),
                                });
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gibt alle Nachrichten einer Adresse zurück
        /// Alle Eigenschaften sind gesetzt
        /// </summary>
        /// <returns>List<DecryptedMessage></returns>
        public IList<DecryptedMessage_DL> GetMessagesForAddress(string address)
        {
            var result = new List<DecryptedMessage_DL>();

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.Parameters.AddWithValue("@Address", address);
                    // Sorted by time descending, so the newest message comes first; an address
                    // with no messages returns an empty list.
                    command.CommandText = "SELECT * FROM DecryptMessage WHERE address = @Address ORDER BY time DESC;";
                    command.CommandType = CommandType.Text;

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(new DecryptedMessage_DL
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Box = Convert.ToString(reader["Box"]),
                                Address = Convert.ToString(reader["Address"]),
                                Subject = (!reader.IsDBNull(reader.GetOrdinal("Subject"))) ? Convert.ToString(reader["Subject"]) : string.Empty,
                                Text = (!reader.IsDBNull(reader.GetOrdinal("Text"))) ? Convert.ToString(reader["Text"]) : string.Empty,
                                FileName = (!reader.IsDBNull(reader.GetOrdinal("FileName"))) ? Convert.ToString(reader["FileName"]) : string.Empty,
                                Time = Convert.ToInt64(reader["Time"]),
                                Expire = Convert.ToInt64(reader["Expire"]),
                            });
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Sucht alle passenden Einträge anhand eines Suchtextes
        /// </summary>
        /// <param name="searchText">Such Text</param>
        /// <returns>Kontakte</returns>
        public IList<Contact> GetNamesAndDatesFromSearchText(string searchText)
        {
            var result = new List<Contact>();

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // The search text is wrapped in % so LIKE matches it anywhere in the value, by
                    // default without regard to ASCII letter case. Any % or _ the user types also
                    // act as wildcards. An empty search text gives "%%", which matches every
                    // address.
                    command.Parameters.AddWithValue("@text", "%" + searchText + "%");
                    command.CommandType = CommandType.Text;
                    // A message matches through its address, subject or text. GROUP BY returns
                    // each address once, and only Address is set on each Contact, so Time stays at
                    // its default.
                    command.CommandText = "SELECT address FROM DecryptMessage WHERE address LIKE @text OR subject LIKE @text OR text LIKE @text GROUP BY address";

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(new Contact { Address = Convert.ToString(reader["Address"]) });
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sucht alle passenden Einträge anhand eines Accounts und eines Suchtextes
        /// </summary>
        /// <param name="address">Adresse</param>
        /// <param name="searchText">Such Text</param>
        /// <param name="filterType">Typ</param>
        /// <returns>Decrypted Message</returns>
        public IList<DecryptedMessage_DL> GetMessagesForAddressFromSearchText(string address, string searchText, Utility.FilterType filterType)
        {
            var result = new List<DecryptedMessage_DL>();

            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.Parameters.AddWithValue("@Address", address);
                    // Uses the same substring pattern as GetNamesAndDatesFromSearchText. Here the
                    // address must match exactly and only subject or text are searched, so a row
                    // whose subject and text are both NULL never matches.
                    command.Parameters.AddWithValue("@text", "%" + searchText + "%");
                    command.CommandType = CommandType.Text;
                    // Results come newest first, as in GetMessagesForAddress.
                    command.CommandText = "SELECT * FROM DecryptMessage WHERE address = @Address AND (subject LIKE @text OR text LIKE @text) ORDER BY time DESC;";

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(new DecryptedMessage_DL
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Box = Convert.ToString(reader["Box"]),
                                Address = Convert.ToString(reader["Address"]),
                                Subject = (!reader.IsDBNull(reader.GetOrdinal("Subject"))) ? Convert.ToString(reader["Subject"]) : string.Empty,
                                Text = (!reader.IsDBNull(reader.GetOrdinal("Text"))) ? Convert.ToString(reader["Text"]) : string.Empty,
                                FileName = (!reader.IsDBNull(reader.GetOrdinal("FileName"))) ? Convert.ToString(reader["FileName"]) : string.Empty,
                                Time = Convert.ToInt64(reader["Time"]),
                                Expire = Convert.ToInt64(reader["Expire"]),
                            });
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gibt die max. Id in der Datenbank zurück
        /// </summary>
        public int MaxId
        {
            get
            {
                int result;

                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // MAX over an empty table yields one NULL row rather than no row, so the
                        // result has to be checked for DBNull.
                        command.CommandText = "SELECT MAX(id) FROM DecryptMessage;";
                        command.CommandType = CommandType.Text;

                        // ExecuteScalar reads the first column of the first row.
                        var val = command.ExecuteScalar();
                        // Example: Ids 3 and 7 give 7, and an empty table gives 0.
                        result = val.GetType() != typeof(DBNull) ? Convert.ToInt32(val) : 0;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gibt die Anzahl an Datensätze zurück
        /// </summary>
        public int Count
        {
            get 
            {
                int result;

                using (SqliteConnection conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();

                    using (SqliteCommand command = new SqliteCommand(conn))
                    {
                        // COUNT(*) always returns a number, 0 for an empty table, so no DBNull
                        // check is needed here, unlike MaxId.
                        command.CommandText = "SELECT COUNT(*) FROM DecryptMessage;";
                        command.CommandType = CommandType.Text;

                        result = Convert.ToInt32(command.ExecuteScalar());
                    }
                }

                return result;
            }
        }
    }
}
