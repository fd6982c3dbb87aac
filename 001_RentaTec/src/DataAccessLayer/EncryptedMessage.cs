/*
 * Stores and queries encrypted messages in the EncryptMessage table of a SQLite database, mapping
 * rows to and from DataLayer.EncryptedMessage and summarising them per address as Contact records.
 * The only state kept is the connection string taken from the Database at construction; every
 * method opens its own SqliteConnection, runs one command or a loop of commands on it, and
 * disposes both before returning, so calls can be made in any order. The "secure" box value splits
 * the rows into a secure bag and everything else, and most reads and deletes choose a side of that
 * split from a Utility.FilterType. Rows outside the secure box are written only while their Expire
 * value is still in the future and are later removed by DeleteExpiredMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaTec.DataLayer;
using RentaTec.Utils;
using Mono.Data.Sqlite;

namespace RentaTec.DataAccessLayer
{
    /// <summary>
    /// Data-access wrapper for the EncryptMessage table; it shares its name with the DataLayer
    /// entity, so that type is always written with its namespace here.
    /// </summary>
    public class EncryptedMessage
    {
        /// <summary>
        /// Copied once from the Database and reused to open a fresh connection in every call.
        /// </summary>
        private readonly string _connectionString;

        public EncryptedMessage(Database database)
        {
            _connectionString = database.ConnectionString;
        }

        /// <summary>
        /// Writes one message and returns the number of rows inserted: 1 on success, or 0 without
        /// touching the database when the message is outside the secure box and already expired.
        /// </summary>
        public int Insert(DataLayer.EncryptedMessage item)
        {
            int result = 0;
            // A message is kept if its Expire value, converted by Utility.ToDateTime, lies after
            // the current local time, or if it is in the "secure" box, whose messages are stored
            // whatever their expiry. For example, a message in the "in" box whose expiry converts
            // to a time one minute ago is skipped, while the same message in "secure" is written.
            if ((Utility.ToDateTime(item.Expire).Ticks > DateTime.Now.Ticks) || (item.Box == "secure"))
            {
                using (var conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();
                    using (var cmd = new SqliteCommand(conn))
                    {
                        // Parameter names must match the placeholders in the INSERT text below;
                        // the Id is supplied by the caller, not generated by the database.
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@Box", item.Box);
                        // The CryptoMode enum is stored as a single byte, and the readers cast it
                        // back with (CryptoMode)Convert.ToByte.
                        cmd.Parameters.AddWithValue("@CryptoMode", (byte)item.Mode);
                        cmd.Parameters.AddWithValue("@Address", item.Address);
                        cmd.Parameters.AddWithValue("@Subject", item.Subject);
                        cmd.Parameters.AddWithValue("@Text", item.Text);
                        cmd.Parameters.AddWithValue("@Size", item.Size);
                        cmd.Parameters.AddWithValue("@Download", item.Download);
                        cmd.Parameters.AddWithValue("@PublicKey", item.PublicKey);
                        cmd.Parameters.AddWithValue("@FileName", item.FileName);
                        cmd.Parameters.AddWithValue("@Time", item.Time);
                        cmd.Parameters.AddWithValue("@Expire", item.Expire);
                        cmd.Parameters.AddWithValue("@IsRead", item.IsRead);

                        cmd.CommandText = "INSERT INTO EncryptMessage (Id, Box, CryptoMode, Address, Subject, Text, Size, Download, PublicKey, FileName, Time, Expire, IsRead)" +
                            "VALUES (@Id, @Box, @CryptoMode, @Address, @Subject, @Text, @Size, @Download, @PublicKey, @FileName, @Time, @Expire, @IsRead);";

                        cmd.CommandType = System.Data.CommandType.Text;
                        // ExecuteNonQuery reports the affected row count, which becomes the return
                        // value.
                        result = cmd.ExecuteNonQuery();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Batch form of Insert that writes every message passing the same expiry-or-secure test
        /// over one shared connection and one reused command; skipped messages are dropped silently
        /// and nothing is returned.
        /// </summary>
        public void Insert(IList<DataLayer.EncryptedMessage> items)
        {
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    // The Where filter is evaluated lazily, so DateTime.Now is read again for each
                    // item as the loop reaches it.
                    foreach (var item in items.Where(msg=>(Utility.ToDateTime(msg.Expire).Ticks > DateTime.Now.Ticks) || (msg.Box=="secure"))) 
                    {
                        // The command object is reused, so the previous item's parameters have to
                        // be cleared before the same names are added again.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@Box", item.Box);
                        cmd.Parameters.AddWithValue("@CryptoMode", (byte)item.Mode);
                        cmd.Parameters.AddWithValue("@Address", item.Address);
                        cmd.Parameters.AddWithValue("@Subject", item.Subject);
                        cmd.Parameters.AddWithValue("@Text", item.Text);
                        cmd.Parameters.AddWithValue("@Size", item.Size);
                        cmd.Parameters.AddWithValue("@Download", item.Download);
                        cmd.Parameters.AddWithValue("@PublicKey", item.PublicKey);
                        cmd.Parameters.AddWithValue("@FileName", item.FileName);
                        cmd.Parameters.AddWithValue("@Time", item.Time);
                        cmd.Parameters.AddWithValue("@Expire", item.Expire);
                        cmd.Parameters.AddWithValue("@IsRead", item.IsRead);

                        cmd.CommandText = "INSERT INTO EncryptMessage (Id, Box, CryptoMode, Address, Subject, Text, Size, Download, PublicKey, FileName, Time, Expire, IsRead)" +
                            "VALUES (@Id, @Box, @CryptoMode, @Address, @Subject, @Text, @Size, @Download, @PublicKey, @FileName, @Time, @Expire, @IsRead);";

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the row with the given Id and returns true only if a row was actually deleted;
        /// an unknown Id returns false.
        /// </summary>
        public bool Delete(int id)
        {
            var result = 0;
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Id", id);

                    cmd.CommandText = "DELETE FROM EncryptMessage WHERE Id = @Id;";
                    cmd.CommandType = System.Data.CommandType.Text;
                    result = cmd.ExecuteNonQuery();
                }
            }

            return result > 0;
        }

        /// <summary>
        /// Deletes each given message by its Id and returns true if at least one row was removed in
        /// total; an empty sequence still opens a connection and returns false.
        /// </summary>
        public bool Delete(IEnumerable<DataLayer.EncryptedMessage> messages)
        {
            var result = 0;
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    foreach (var message in messages)
                    {
                        // Parameters are cleared on every pass because the command is reused for
                        // each Id.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Id", message.Id);

                        cmd.CommandText = "DELETE FROM EncryptMessage WHERE Id = @Id;";
                        cmd.CommandType = System.Data.CommandType.Text;
                        // Row counts are summed over the loop, so two existing Ids and one missing
                        // Id give 2 and a true result.
                        result += cmd.ExecuteNonQuery();
                    }
                }
            }

            return result > 0;
        }

        /// <summary>
        /// Deletes the rows whose Address equals the given user, restricted to either the
        /// non-secure boxes (Inbox) or the secure box (SecureBag), and returns true if any row was
        /// deleted.
        /// </summary>
        public bool DeleteByUser(string username, RentaTec.Utils.Utility.FilterType type)
        {
            var result = 0;
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@User", username);
                    // The box name is bound as a parameter; both branches below compare against
                    // it, one with <> and one with =.
                    cmd.Parameters.AddWithValue("@Box", "secure");

                    // Inbox and SecureBag are the two filter types handled here.
                    switch (type)
                    {
                        case Utility.FilterType.Inbox:
                            cmd.CommandText = "DELETE FROM EncryptMessage WHERE Address = @User AND Box <> @Box;";
                            break;
                        case Utility.FilterType.SecureBag:
                            cmd.CommandText = "DELETE FROM EncryptMessage WHERE Address = @User AND Box = @Box;";
                            break;
                    }
                    cmd.CommandType = System.Data.CommandType.Text;
                    result = cmd.ExecuteNonQuery();
                }
            }

            return result > 0;
        }

        /// <summary>
        /// Removes every row outside the secure box whose Expire value is earlier than now,
        /// converted by Utility.ToLong, so secure messages survive regardless of their expiry.
        /// </summary>
        public void DeleteExpiredMessage()
        {
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Expire", Utility.ToLong(DateTime.Now));
                    cmd.Parameters.AddWithValue("@Box", "secure");

                    // Written as @Box <> Box, which compares the same two values as Box <> @Box;
                    // rows whose Expire is exactly equal to the current value are kept.
                    cmd.CommandText = "DELETE FROM EncryptMessage WHERE Expire < @Expire AND @Box <> Box";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Empties the whole table, secure box included.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.CommandText = "DELETE FROM EncryptMessage;";
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose Id matches item.Id with the item's values; the
        /// Id itself is only used to find the row, and if no row has that Id nothing changes and
        /// nothing is reported.
        /// </summary>
        public void Update(DataLayer.EncryptedMessage item)
        {
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Id", item.Id);
                    cmd.Parameters.AddWithValue("@Box", item.Box);
                    // Mode is written as a byte, the same encoding that Insert uses.
                    cmd.Parameters.AddWithValue("@CryptoMode", (byte)item.Mode);
                    cmd.Parameters.AddWithValue("@Address", item.Address);
                    cmd.Parameters.AddWithValue("@Subject", item.Subject);
                    cmd.Parameters.AddWithValue("@Text", item.Text);
                    cmd.Parameters.AddWithValue("@Size", item.Size);
                    cmd.Parameters.AddWithValue("@Download", item.Download);
                    cmd.Parameters.AddWithValue("@PublicKey", item.PublicKey);
                    cmd.Parameters.AddWithValue("@FileName", item.FileName);
                    cmd.Parameters.AddWithValue("@Time", item.Time);
                    cmd.Parameters.AddWithValue("@Expire", item.Expire);
                    cmd.Parameters.AddWithValue("@IsRead", item.IsRead);
                    cmd.CommandText =
                        "UPDATE EncryptMessage SET " +
                        "Box = @Box, " +
                        "CryptoMode = @CryptoMode, " +
                        "Address = @Address, " +
                        "Subject = @Subject, " +
                        "Text = @Text, " +
                        "Size = @Size, " +
                        "Download = @Download, " +
                        "PublicKey = @PublicKey, " +
                        "FileName = @FileName, " +
                        "Time = @Time, " +
                        "Expire = @Expire, " +
                        "IsRead = @IsRead " +
                        "WHERE Id = @Id;";

                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Marks one message as read by setting only its IsRead flag; the other columns are left
        /// untouched.
        /// </summary>
        public void UpdateToRead(int id)
        {
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    cmd.Parameters.AddWithValue("@IsRead", true);

                    cmd.CommandText = "UPDATE EncryptMessage SET IsRead = @IsRead WHERE Id = @Id;";
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds one Contact per distinct address for the chosen view, holding that address's
        /// latest Time and its count of unread messages.
        /// </summary>
        public IList<Contact> GetNamesAndDates(Utility.FilterType filterType)
        {
            var result = new List<Contact>();
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    switch (filterType)
                    {
                        case Utility.FilterType.Inbox:
                            // Inbox view: all non-secure rows grouped by address, with only unread
                            // rows in the "in" box counted. For an address with one unread "in"
                            // row, one read "in" row and one unread row in another non-secure box,
                            // unreadcount is 1 and time is the largest Time of the three.
                            cmd.CommandText = "SELECT address, max(time) as time, SUM(CASE WHEN Box = 'in' AND not IsRead THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE Box <> 'secure' GROUP BY address";
                            break;
                        case Utility.FilterType.SecureBag:
                            // SecureBag view: only secure rows are grouped, and each unread secure
                            // row adds one to unreadcount.
                            cmd.CommandText = "SELECT address, max(time) as time, SUM(CASE WHEN Box = 'secure' AND not IsRead THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE box = 'secure' GROUP BY address";
                            break;
                        case Utility.FilterType.Contacts:
                            // The Contacts view runs the same query as the Inbox view.
                            cmd.CommandText = "SELECT address, max(time) as time, SUM(CASE WHEN Box = 'in' AND not IsRead THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE Box <> 'secure' GROUP BY address";
                            break;
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The columns are read by name through the aliases set in the SELECT.
                            result.Add(new Contact()
                            {
                                Address = Convert.ToString(reader["Address"]),
                                Time = Convert.ToInt64(reader["Time"]),
                                UnreadCount = Convert.ToInt32(reader["UnreadCount"])
                            });
                        }
                    }
                    
                }
            }

            return result;
        }

        /// <summary>
        /// Returns all messages for one address in the chosen view, newest first by Time.
        /// </summary>
        public IList<DataLayer.EncryptedMessage> GetMessagesForAddress(string address, Utility.FilterType filterType)
        {
            var result = new List<DataLayer.EncryptedMessage>();
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Address", address);
                    // The secure box name is bound once and used with either <> or = depending on
                    // the view.
                    cmd.Parameters.AddWithValue("@Box", "secure");
                    cmd.CommandType = System.Data.CommandType.Text;
                    switch (filterType)
                    {
                        case Utility.FilterType.Inbox:
                            // Inbox view: every box except "secure" for this address.
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND box <> @Box ORDER BY time DESC;";
                            break;
                        case Utility.FilterType.SecureBag:
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND box = @Box ORDER BY time DESC;";
                            break;
                        case Utility.FilterType.Contacts:
                            // The Contacts view selects the same rows as the Inbox view.
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND box <> @Box ORDER BY time DESC;";
                            break;
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Nullable text columns become string.Empty and nullable numeric
                            // columns become null, so callers see no DBNull values.
                            result.Add(new DataLayer.EncryptedMessage()
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Box = Convert.ToString(reader["Box"]),
                                Mode = (CryptoMode)Convert.ToByte(reader["CryptoMode"]),
                                Address = Convert.ToString(reader["Address"]),
                                Subject = reader.IsDBNull(reader.GetOrdinal("Subject")) ? string.Empty : Convert.ToString(reader["Subject"]),
                                Text = reader.IsDBNull(reader.GetOrdinal("Text")) ? string.Empty : Convert.ToString(reader["Text"]),
                                Size = reader.IsDBNull(reader.GetOrdinal("Size")) ? new int?() : Convert.ToInt32(reader["Size"]),
                                Download = reader.IsDBNull(reader.GetOrdinal("Download")) ? new int?() : reader["Download"].ToString() == "false" ? -1 : Convert.ToInt32(reader["Download"]),
                                PublicKey = reader.IsDBNull(reader.GetOrdinal("PublicKey")) ? string.Empty : Convert.ToString(reader["PublicKey"]),
                                FileName = reader.IsDBNull(reader.GetOrdinal("FileName")) ? string.Empty : Convert.ToString(reader["FileName"]),
                                Time = Convert.ToInt64(reader["Time"]),
                                Expire = Convert.ToInt64(reader["Expire"]),
                                IsRead = Convert.ToBoolean(reader["IsRead"])
                            });
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lists, as strings, the Ids of rows whose download column holds the text 'false'.
        /// </summary>
        public IList<string> GetUndeliveredMessageIDs()
        {
            var result = new List<string>();

            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    // The comparison is to the text 'false', the same value that the row readers
                    // turn into a Download of -1.
                    cmd.CommandText = "SELECT id FROM EncryptMessage WHERE download = 'false';";
                    cmd.CommandType = System.Data.CommandType.Text;

                    using (var reader = cmd.ExecuteReader())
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
        /// Lists the Id of every row, in whatever order SQLite returns them, converted to strings.
        /// </summary>
        public IList<string> GetAllMessageIDs()
        {
            var result = new List<string>();

            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.CommandText = "SELECT id FROM EncryptMessage;";
                    cmd.CommandType = System.Data.CommandType.Text;

                    using (var reader = cmd.ExecuteReader())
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
        /// Highest Id currently stored, or 0 when the table is empty.
        /// </summary>
        public int MaxId
        {
            get
            {
                var result = 0;
                using (var conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();
                    using (var cmd = new SqliteCommand(conn))
                    {
                        cmd.CommandText = "SELECT MAX(id) FROM EncryptMessage;";
                        cmd.CommandType = System.Data.CommandType.Text;
                        // On an empty table MAX returns SQL NULL, which arrives here as
                        // DBNull.Value.
                        var val = cmd.ExecuteScalar();
                        // Only a non-null result is converted, so an empty table leaves the result
                        // at its initial 0.
                        if (val.GetType() != typeof(DBNull))
                        {
                            result = Convert.ToInt32(val);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Loads the single message with the given Id, or returns null when no row matches.
        /// </summary>
        public DataLayer.EncryptedMessage GetMessageForID(int id)
        {
            DataLayer.EncryptedMessage result = null;

            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Id", id);

                    cmd.CommandText = "SELECT * FROM EncryptMessage WHERE id = @Id;";
                    cmd.CommandType = System.Data.CommandType.Text;

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read, as at most one is expected for an Id.
                        if (reader.Read())
                        {
                            // The Download column is mapped three ways: SQL NULL gives null, the
                            // text "false" gives -1, and any other value is converted to an int,
                            // so a stored 3 comes back as 3.
                            result = new DataLayer.EncryptedMessage()
                                {
                                    Id = Convert.ToInt32(reader["Id"]),
                                    Box = Convert.ToString(reader["Box"]),
                                    Mode = (CryptoMode)Convert.ToByte(reader["CryptoMode"]),
                                    Address = Convert.ToString(reader["Address"]),
                                    Subject = reader.IsDBNull(reader.GetOrdinal("Subject")) ? string.Empty : Convert.ToString(reader["Subject"]),
                                    Text = reader.IsDBNull(reader.GetOrdinal("Text")) ? string.Empty : Convert.ToString(reader["Text"]),
                                    Size = reader.IsDBNull(reader.GetOrdinal("Size")) ? new int?() : Convert.ToInt32(reader["Size"]),
                                    Download = reader.IsDBNull(reader.GetOrdinal("Download")) ? new int?() : reader["Download"].ToString() == "false" ? -1 : Convert.ToInt32(reader["Download"]),
                                    PublicKey = reader.IsDBNull(reader.GetOrdinal("PublicKey")) ? string.Empty : Convert.ToString(reader["PublicKey"]),
                                    FileName = reader.IsDBNull(reader.GetOrdinal("FileName")) ? string.Empty : Convert.ToString(reader["FileName"]),
                                    Time = Convert.ToInt64(reader["Time"]),
                                    Expire = Convert.ToInt64(reader["Expire"]),
                                    IsRead = Convert.ToBoolean(reader["IsRead"])
                                };
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the Ids of every row for the given address in all boxes, secure included, as
        /// strings.
        /// </summary>
        public IList<string> GetAllMessageIDsByUser(string username)
        {
            var result = new List<string>();

            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@User", username);

                    cmd.CommandText = "SELECT id FROM EncryptMessage WHERE Address = @User;";
                    cmd.CommandType = System.Data.CommandType.Text;

                    using (var reader = cmd.ExecuteReader())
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
        /// Finds addresses with at least one message in the chosen view whose address or subject
        /// contains the search text, and returns for each the number of its matching messages whose
        /// subject matches.
        /// </summary>
        public IList<Contact> GetNamesAndDatesFromSearchText(string searchText, Utility.FilterType filterType)
        {
            var result = new List<Contact>();
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    // The search text is wrapped in % wildcards for a substring LIKE match; any %
                    // or _ inside it also acts as a wildcard, and an empty search text becomes %%,
                    // which matches every non-null value.
                    cmd.Parameters.AddWithValue("@text", "%" + searchText + "%");
                    cmd.CommandType = System.Data.CommandType.Text;
                    switch (filterType)
                    {
                        case Utility.FilterType.Contacts:
                            // Contacts view: the search covers all boxes, secure included. An
                            // address that matches by name but has no subject containing the text
                            // still appears, with a count of 0.
                            cmd.CommandText = "SELECT address, SUM(CASE WHEN subject LIKE @text THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE address LIKE @text OR subject LIKE @text GROUP BY address;";
                            break;
                        case Utility.FilterType.SecureBag:
                            // SecureBag view: only secure rows are searched and counted.
                            cmd.CommandText = "SELECT address, SUM(CASE WHEN Box = 'secure' AND subject LIKE @text THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE Box = 'secure' AND (address LIKE @text OR subject LIKE @text) GROUP BY address;";
                            break;
                        case Utility.FilterType.Inbox:
                            // Inbox view: only non-secure rows are searched and counted.
                            cmd.CommandText = "SELECT address, SUM(CASE WHEN Box <> 'secure' AND subject LIKE @text THEN 1 ELSE 0 END) AS unreadcount FROM EncryptMessage WHERE Box <> 'secure' AND (address LIKE @text OR subject LIKE @text) GROUP BY address;";
                            break;
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The per-address count goes into MessageCount; Time and UnreadCount
                            // are left unset by this query.
                            result.Add(new Contact()
                            {
                                Address = Convert.ToString(reader["Address"]),
                                MessageCount = Convert.ToInt32(reader["unreadcount"]),
                            });
                        }
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Returns one address's messages in the chosen view whose subject contains the search
        /// text, newest first; unlike the address search, only the subject is matched, and rows
        /// with a NULL subject never match LIKE.
        /// </summary>
        public IList<DataLayer.EncryptedMessage> GetMessagesForAddressFromSearchText(string address, string searchText, Utility.FilterType filterType)
        {
            var result = new List<DataLayer.EncryptedMessage>();
            using (var conn = new SqliteConnection(_connectionString))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(conn))
                {
                    cmd.Parameters.AddWithValue("@Address", address);
                    cmd.Parameters.AddWithValue("@text", "%" + searchText + "%");
                    cmd.CommandType = System.Data.CommandType.Text;
                    switch (filterType)
                    {
                        case Utility.FilterType.Contacts:
                            // Contacts view: no box restriction, so secure messages are included.
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND subject LIKE @text ORDER BY time DESC;";
                            break;
                        case Utility.FilterType.SecureBag:
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND subject LIKE @text AND box = 'secure' ORDER BY time DESC;";
                            break;
                        case Utility.FilterType.Inbox:
                            cmd.CommandText = "SELECT * FROM EncryptMessage WHERE address = @Address AND subject LIKE @text AND box <> 'secure' ORDER BY time DESC;";
                            break;
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The row mapping is the same as in GetMessagesForAddress, including
                            // Download becoming -1 for the text "false".
                            result.Add(new DataLayer.EncryptedMessage()
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Box = Convert.ToString(reader["Box"]),
                                Mode = (CryptoMode)Convert.ToByte(reader["CryptoMode"]),
                                Address = Convert.ToString(reader["Address"]),
                                Subject = reader.IsDBNull(reader.GetOrdinal("Subject")) ? string.Empty : Convert.ToString(reader["Subject"]),
                                Text = reader.IsDBNull(reader.GetOrdinal("Text")) ? string.Empty : Convert.ToString(reader["Text"]),
                                Size = reader.IsDBNull(reader.GetOrdinal("Size")) ? new int?() : Convert.ToInt32(reader["Size"]),
                                Download = reader.IsDBNull(reader.GetOrdinal("Download")) ? new int?() : reader["Download"].ToString() == "false" ? -1 : Convert.ToInt32(reader["Download"]),
                                PublicKey = reader.IsDBNull(reader.GetOrdinal("PublicKey")) ? string.Empty : Convert.ToString(reader["PublicKey"]),
                                FileName = reader.IsDBNull(reader.GetOrdinal("FileName")) ? string.Empty : Convert.ToString(reader["FileName"]),
                                Time = Convert.ToInt64(reader["Time"]),
                                Expire = Convert.ToInt64(reader["Expire"]),
                                IsRead = Convert.ToBoolean(reader["IsRead"])
                            });
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Total number of rows in all boxes, read fresh from the database on each access; an empty
        /// table gives 0, since COUNT never returns NULL.
        /// </summary>
        public int Count
        {
            get
            {
                int result = 0;
                using (var conn = new SqliteConnection(_connectionString))
                {
                    conn.Open();
                    using (var cmd = new SqliteCommand(conn))
                    {
                        cmd.CommandText = "SELECT COUNT(*) FROM EncryptMessage;";
                        cmd.CommandType = System.Data.CommandType.Text;

                        result = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }

                return result;
            }
        }
    }
}
