// Stand-in for SQL Server Compact 4.0, which can't be had here: the members the project calls,
// run on a SQLite file through Mono.Data.Sqlite, in SQL Server Compact's dialect and errors.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : DbException
    {
        public SqlCeException(SqliteException inner) : base(Translate(inner.Message), inner) { }

        static string Translate(string message)
        {
            Match column = Regex.Match(message, @"no such column: (\S+)");
            return column.Success
                ? "The column name is not valid. [ Node name (if any) = ,Column name = " + column.Groups[1].Value + " ]"
                : message;
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        // "DataSource=<file>;Password=..."; the SQLite file has no password.
        public SqlCeConnection(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder { FailIfMissing = true };
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new[] { '=' }, 2);
                // Only DataSource is kept and any Password is dropped, whereas SQL Server Compact
                // uses the password to open a protected database.
                if (pair.Length == 2 && pair[0].Replace(" ", "").Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                    builder.DataSource = pair[1].Trim();
            }
            Sqlite = new SqliteConnection(builder.ConnectionString);
        }

        public ConnectionState State { get { return Sqlite.State; } }

        public void Open()
        {
            try { Sqlite.Open(); }
            catch (SqliteException e) { throw new SqlCeException(e); }
        }

        public void Close() { Sqlite.Close(); }

        public void Dispose() { Sqlite.Dispose(); }
    }

    public class SqlCeParameterCollection
    {
        readonly SqliteCommand command;

        internal SqlCeParameterCollection(SqliteCommand command) { this.command = command; }

        /// <summary>
        /// Returns nothing here, unlike SQL Server Compact, where AddWithValue returns the added
        /// SqlCeParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value) { command.Parameters.AddWithValue(parameterName, value); }
    }

    public class SqlCeCommand : IDisposable
    {
        readonly SqliteCommand command;

        // In SQL Server Compact `limit` is a plain column name; SQLite reserves it, so it goes quoted.
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(Regex.Replace(commandText, @"(?<!@)\blimit\b", "[limit]", RegexOptions.IgnoreCase), connection.Sqlite);
            Parameters = new SqlCeParameterCollection(command);
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            try { return command.ExecuteNonQuery(); }
            catch (SqliteException e) { throw new SqlCeException(e); }
        }

        public object ExecuteScalar()
        {
            try { return command.ExecuteScalar(); }
            catch (SqliteException e) { throw new SqlCeException(e); }
        }

        public void Dispose() { command.Dispose(); }
    }
}
