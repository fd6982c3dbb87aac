/*
 * Keeps one SQLite database file for the application and makes sure its schema exists before any
 * other code uses the connection string. The first read of Singleton builds the instance. Its
 * constructor gets the file path from FileManager, builds the connection string and then calls
 * Create. Create sets up all four tables when the file is new. On an existing file it only
 * inspects the Contacts table and rebuilds it when the table has too few columns. Every helper
 * opens and disposes its own connection, so no connection is held between calls.
 */
using System.Data;
using Mono.Data.Sqlite;
using RentaTec.Utils;

namespace RentaTec.DataAccessLayer
{
    /// <summary>
    /// Has only a private constructor, so the single instance is reached through Singleton.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Locates the database file; its Exists and FullPath drive both the connection string and
        /// the decision made in Create.
        /// </summary>
        private readonly FileManager _file;
        private readonly string _connectionString;
        /// <summary>
        /// Stays null until Singleton is first read, then holds the instance for the rest of the
        /// process.
        /// </summary>
        private static Database _single;

        private Database()
        {
            _file = new FileManager("database.db", FileManager.BelnevikFolder.Special);
            // Version=3 selects the SQLite 3 file format; the path comes straight from
            // FileManager.
            _connectionString = string.Format("Data Source={0};Version=3;", _file.FullPath);

            // Runs during construction, so when Singleton returns, either the tables are in place
            // or an exception has escaped from the constructor.
            Create();
        }

        public string ConnectionString { get { return _connectionString; } }

        /// <summary>
        /// The null-coalescing assignment creates the instance on the first read and returns the
        /// stored one afterwards.
        /// </summary>
        public static Database Singleton { get { return _single ?? (_single = new Database()); } }
        private void Create()
        {
            // Wenn die Datenbank noch nicht existiert -> anlegen
            if (!_file.Exists)
            {
                // Creates an empty file first so the table builders below can open it; from then
                // on Exists is true, and later starts skip this branch.
                SqliteConnection.CreateFile(_file.FullPath);

                // The four tables are created one after another, each on its own connection. If
                // one fails, the file stays behind with only the earlier tables, and later starts
                // take the other branch.
                CreateInformation();
                CreateEncryptMsg(); 
                CreateDecryptMsg();
                CreateContacts();
            }
            else
            {
                // Wenn die Datenbank existiert -> überprüfen ob sie aktualisiert werden muss
                if (IsNeedDroping())
                {
                    // Dropping loses every stored contact; the table is then rebuilt empty with
                    // the current five columns.
                    DropContacts();
                    CreateContacts();
                }
            }
        }

        /// <summary>
        /// Erstellt eine Tabelle für die Benutzerdaten
        /// </summary>
        private void CreateInformation()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.CommandText = "CREATE TABLE Information (" +
                                          "Guid NVARCHAR(12) PRIMARY KEY NOT NULL," +
                                          "Email NVARCHAR(45) NOT NULL," +
                                          "Credit INTEGER NOT NULL," +
                                          "Current INTEGER NOT NULL," +
                                          "Max INTEGER NOT NULL," +
                                          "UserOption INTEGER NOT NULL," +
                                          "LastLogin TEXT NOT NULL " +
                                          ");";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Erstellt eine Tabelle für verschlüsselte Nachrichten
        /// </summary>
        private void CreateEncryptMsg()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.CommandText = "CREATE TABLE EncryptMessage (" +
                                          "Id INTEGER PRIMARY KEY NOT NULL," +
                                          "Box NVARCHAR(6) NOT NULL," + 
                                          "CryptoMode INTEGER NOT NULL," +
                                          "Address NVARCHAR(45) NOT NULL," + 
                                          "Subject NVARCHAR(100)," + 
                                          "Text TEXT," + 
                                          "Size INTEGER," + 
                                          "Download INTEGER," + 
                                          "PublicKey NVARCHAR(32)," + 
                                          "FileName NVARCHAR(30)," + 
                                          "Time TEXT NOT NULL," +
                                          "Expire TEXT NOT NULL," +
                                          "IsRead BOOL NOT NULL" +
                                          ");";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Erstellt eine Tabelle für entschlüsselte Nachrichten
        /// </summary>
        private void CreateDecryptMsg()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    command.CommandText = "CREATE TABLE DecryptMessage (" +
                                          "Id INTEGER PRIMARY KEY NOT NULL," +
                                          "Box NVARCHAR(6) NOT NULL," +
                                          "Address NVARCHAR(50) NOT NULL," +
                                          "Subject NVARCHAR(50)," +
                                          "Text TEXT," +
                                          "FileName NVARCHAR(30)," +
                                          "Time TEXT NOT NULL," +
                                          "Expire TEXT NOT NULL" +
                                          ");";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Erstellt eine Tabelle für Kontakte
        /// </summary>
        private void CreateContacts()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // These five columns are the count that IsNeedDroping checks against, so
                    // adding or removing a column here needs that threshold changed too.
                    command.CommandText = "CREATE TABLE Contacts (" +
                                          "Address NVARCHAR(50)NOT NULL," +
                                          "Additional TEXT," +
                                          "Id TEXT NOT NULL," +
                                          "Name TEXT," +
                                          "Image TEXT" +
                                          ");";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Löscht die Kontakte Tabelle
        /// </summary>
        private void DropContacts()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // IF EXISTS keeps this statement from failing when the table is already gone.
                    command.CommandText = "DROP TABLE IF EXISTS Contacts;";
                    command.CommandType = CommandType.Text;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Überprüft ob die Kontakte Tabelle gelöscht und neu angelegt werden muss
        /// </summary>
        private bool IsNeedDroping()
        {
            using (SqliteConnection conn = new SqliteConnection(_connectionString))
            {
                conn.Open();

                using (SqliteCommand command = new SqliteCommand(conn))
                {
                    // Opening a reader on the full table is enough to learn its column count, and
                    // no rows need to be read. The table must exist, or the query raises and
                    // construction fails.
                    command.CommandText = "SELECT * FROM Contacts";
                    command.CommandType = CommandType.Text;

                    // Example: a Contacts table from an older schema with 3 columns gives 3 < 5,
                    // so it is dropped and recreated; the current 5-column table gives false.
                    using (SqliteDataReader reader = command.ExecuteReader())
                        return reader.VisibleFieldCount < 5;
                }
            }
        }
    }
}
