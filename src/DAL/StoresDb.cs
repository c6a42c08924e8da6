/*
 * Wraps one SQLite connection and one transaction per instance. The constructor opens the
 * database, building it from the schema script on first use, and begins the transaction that every
 * command made by Command joins. Table, Exec, Scalar and LastId all go through Command, so their
 * reads and writes share that transaction and see each other's uncommitted changes. Nothing is
 * kept until Commit. Save calls Commit only after the work delegate returns, and Dispose ends the
 * transaction and closes the connection either way.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace NsCAPDAL
{
    /// <summary>
    /// One connection (and transaction) to the Stores database, App_Data/Stores.db, which is
    /// created from App_Data/Schema.sql when it is missing. Values go in as parameters, given as
    /// name, value pairs.
    /// </summary>
    internal sealed class StoresDb : IDisposable
    {
        /// <summary>
        /// Static, so the existence check and the schema run are serialized across requests in the
        /// application domain; a second first-time request waits, then finds the file already
        /// there.
        /// </summary>
        static readonly object CreateLock = new object();
        readonly SqliteConnection connection;
        readonly SqliteTransaction transaction;

        public StoresDb()
        {
            string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            string file = Path.Combine(folder, "Stores.db");
            lock (CreateLock)
            {
                // Checked before Open, because opening a missing SQLite file creates it empty and
                // the check would then never see it missing.
                bool create = !File.Exists(file);
                connection = new SqliteConnection("Data Source=" + file + ";Version=3;");
                connection.Open();
                if (create)
                {
                    using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(folder, "Schema.sql")), connection))
                        command.ExecuteNonQuery();
                }
            }
            transaction = connection.BeginTransaction();
        }

        SqliteCommand Command(string sql, object[] nameValues)
        {
            SqliteCommand command = new SqliteCommand(sql, connection, transaction);
            // Arguments alternate name and value, e.g. ("@id", 7, "@note", null) binds @id to 7
            // and @note to NULL; an odd count throws IndexOutOfRangeException and a non-string
            // name InvalidCastException.
            for (int i = 0; i < nameValues.Length; i += 2)
                command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            return command;
        }

        public DataTable Table(string sql, params object[] nameValues)
        {
            DataTable table = new DataTable();
            using (SqliteCommand command = Command(sql, nameValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // Rows are copied as they are: the tables are results, not copies of the schema's keys.
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                // One buffer serves every row, since Rows.Add copies its values into a new
                // DataRow.
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        public int Exec(string sql, params object[] nameValues)
        {
            using (SqliteCommand command = Command(sql, nameValues))
                return command.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] nameValues)
        {
            using (SqliteCommand command = Command(sql, nameValues))
                return command.ExecuteScalar();
        }

        public long LastId()
        {
            // last_insert_rowid is per connection, so call this on the same instance right after
            // its INSERT; SQLite returns the integer as Int64, hence the cast to long.
            return (long)Scalar("SELECT last_insert_rowid()");
        }

        public void Commit()
        {
            transaction.Commit();
        }

        public void Dispose()
        {
            transaction.Dispose();
            connection.Dispose();
        }

        /// <summary>Runs one query on its own connection.</summary>
        public static DataTable Query(string sql, params object[] nameValues)
        {
            using (StoresDb db = new StoresDb())
                return db.Table(sql, nameValues);
        }

        /// <summary>Runs a save in one transaction: "" when it is committed, else the message to show.</summary>
        public static string Save(Action<StoresDb> work)
        {
            // Failures in opening, in the work or in Commit all come back as their message; a
            // throw from work skips Commit, so nothing it wrote is kept.
            try
            {
                using (StoresDb db = new StoresDb())
                {
                    work(db);
                    db.Commit();
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
