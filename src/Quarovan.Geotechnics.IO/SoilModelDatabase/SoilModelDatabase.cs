using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// The soil model database: a .soil file (SQLite) holding soils, profiles, segments, CPTs, borings,
    /// surface lines and their lookups. New makes a file to write to; Open reads an existing file.
    /// </summary>
    public partial class SoilModelDatabase : IDisposable
    {
        private static readonly Version currentVersion = new Version(15, 0, 5, 0);
        private SQLiteConnection connection;
        private SQLiteTransaction transaction;

        /// <summary>
        /// New sets this to currentVersion; Open sets it to the version stored in the file.
        /// </summary>
        public Version DataBaseVersion { get; private set; } = currentVersion;

        public bool HandleExceptions { get; set; }

        public List<LogMessage> ErrorMessages { get; } = new List<LogMessage>();

        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Creates the file with the schema, replacing any file of that name.
        /// </summary>
        public void New(string fileName)
        {
            // Close first, so a previous connection, its metadata and its written ids do not carry
            // over.
            Close();
            DataBaseVersion = currentVersion;
            Connect(fileName, () =>
            {
                if (File.Exists(fileName))
                {
                    // The file is deleted so that the schema script runs on an empty database.
                    File.Delete(fileName);
                }
                connection = new SQLiteConnection("Data Source=" + fileName);
                connection.Open();
                // The schema comes from the embedded resource "SoilModelDatabase.sql".
                using (var stream = typeof(SoilModelDatabase).Assembly.GetManifestResourceStream("SoilModelDatabase.sql"))
                {
                    Execute(new StreamReader(stream).ReadToEnd());
                }
                Execute("INSERT INTO Version VALUES (@p0)", DataBaseVersion.ToString());
            });
        }

        /// <summary>
        /// Opens an existing file for reading.
        /// </summary>
        public void Open(string fileName)
        {
            Close();
            Connect(fileName, () =>
            {
                // Read Only and FailIfMissing mean Open never creates or changes a file.
                connection = new SQLiteConnection("Data Source=" + fileName + ";Read Only=True;FailIfMissing=True");
                connection.Open();
                // The version is taken from the first row of the Version table.
                DataBaseVersion = new Version((string) Query("SELECT VE_Version FROM Version")[0][0]);
                foreach (var row in Query("SELECT MD_Key, MD_Value FROM MetaData"))
                {
                    // For a duplicate key, the last row wins.
                    MetaData[(string) row[0]] = (string) row[1];
                }
            });
        }

        public void Close()
        {
            connection?.Dispose();
            connection = null;
            MetaData.Clear();
            ClearIds();
        }

        public void Dispose()
        {
            Close();
        }

        public void WriteMetaData()
        {
            InTransaction(() =>
            {
                foreach (var pair in MetaData)
                {
                    Execute("INSERT INTO MetaData VALUES (@p0, @p1)", pair.Key, pair.Value);
                }
            });
        }

        private void Connect(string fileName, Action connect)
        {
            try
            {
                connect();
            }
            catch (Exception) when (HandleExceptions)
            {
                connection?.Dispose();
                connection = null;
                ErrorMessages.Add(new LogMessage(LogMessageType.Error, fileName, LocalizationManager.GetTranslatedText(GetType(), "DBFileNotFoundError")));
            }
        }

        /// <summary>
        /// The id of an object that another refers to, by its name; the object is written when none of its name is yet.
        /// </summary>
        private static long? IdOf(Dictionary<string, long> ids, string name, Action write)
        {
            // A null name counts as ""; write is expected to record the id under that name, and if
            // it does not, for example after a logged failure, null is returned.
            if (!ids.ContainsKey(name ?? ""))
            {
                write();
            }
            return ids.TryGetValue(name ?? "", out var id) ? id : null;
        }

        /// <summary>
        /// Stores one named object; a failure (such as a name that is not unique) is logged for that object when HandleExceptions is set.
        /// </summary>
        private void Store(object item, string name, Action store)
        {
            try
            {
                store();
            }
            catch (SQLiteException) when (HandleExceptions)
            {
                var text = LocalizationManager.GetTranslatedText(GetType(), "DBStoreError");
                ErrorMessages.Add(new LogMessage(LogMessageType.Error, item, string.Format(text, name)));
            }
        }

        private void InTransaction(Action write)
        {
            try
            {
                // The field is set so that Command attaches every statement to this transaction;
                // leaving without Commit disposes the transaction and rolls it back.
                using (transaction = connection.BeginTransaction())
                {
                    write();
                    transaction.Commit();
                }
            }
            finally
            {
                // The field is reset even when the write throws, so later commands do not use a
                // finished transaction.
                transaction = null;
            }
        }

        private SQLiteCommand Command(string sql, object[] values)
        {
            var command = new SQLiteCommand(sql, connection, transaction);
            for (var i = 0; i < values.Length; i++)
            {
                var value = values[i] is double number && double.IsNaN(number) ? null : values[i];
                command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        private long Execute(string sql, params object[] values)
        {
            using (var command = Command(sql, values))
            {
                command.ExecuteNonQuery();
            }
            // LastInsertRowId belongs to the connection; after a statement that inserts nothing,
            // it still holds the id of the last insert.
            return connection.LastInsertRowId;
        }

        /// <summary>
        /// The rows of a query, with NULL as null.
        /// </summary>
        private List<object[]> Query(string sql, params object[] values)
        {
            using (var command = Command(sql, values))
            {
                return command.ReadRows();
            }
        }

        private static double ToDouble(object value)
        {
            // NULL becomes NaN, the reverse of how Command stores NaN.
            return value == null ? double.NaN : Convert.ToDouble(value);
        }

        private void WriteValues(string kind, long owner, object item)
        {
            foreach (var value in PropertyValues.GetValues(item))
            {
                Execute("INSERT INTO Parameters VALUES (@p0, @p1, @p2, @p3)", kind, owner, value.Key, value.Value);
            }
        }

        /// <summary>
        /// The stored values of all objects of a kind, by owner.
        /// </summary>
        private ILookup<long, object[]> ReadValues(string kind)
        {
            return Query("SELECT PA_Owner, PA_Name, PA_Value FROM Parameters WHERE PA_Kind = @p0 ORDER BY rowid", kind)
                .ToLookup(r => (long) r[0]);
        }

        private static void SetValues(object item, IEnumerable<object[]> values)
        {
            foreach (var value in values)
            {
                // Each stored value is read as text and set on the property of that name.
                PropertyValues.SetValue(item, (string) value[1], (string) value[2]);
            }
        }
    }
}
