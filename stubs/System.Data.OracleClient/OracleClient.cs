// Stand-in for the Oracle client System.Data.OracleClient: the Oracle server can't be had here.
// Only the members that the servers of TALDANEX.Server call; the work is handed on to SQLite through Mono.Data.Sqlite.
// The Oracle connection string's Data Source is the SQLite file (relative to the program folder); Oracle's "delete T where" becomes
// "delete from T where"; :name parameters stay.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    public enum OracleType
    {
        Blob
    }

    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        /// <summary>
        /// Pooling, User ID and Password only go into the string, and Open reads just Data Source,
        /// so they have no effect here. These setters also have no getters, unlike the Oracle
        /// client's builder.
        /// </summary>
        public bool Pooling { set { this["Pooling"] = value; } }
        public string DataSource { set { this["Data Source"] = value; } }
        public string UserID { set { this["User ID"] = value; } }
        public string Password { set { this["Password"] = value; } }
    }

    public sealed class OracleConnection : IDisposable
    {
        private string m_ConnectionString;
        internal SqliteConnection m_Connection;

        public OracleConnection() { }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        public ConnectionState State
        {
            get { return m_Connection == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public void Open()
        {
            DbConnectionStringBuilder oraBuilder = new DbConnectionStringBuilder();
            oraBuilder.ConnectionString = m_ConnectionString;
            SqliteConnectionStringBuilder liteBuilder = new SqliteConnectionStringBuilder();
            // Like a TNS name, a relative Data Source is found beside the program.
            liteBuilder.DataSource = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)oraBuilder["Data Source"]);
            liteBuilder.FailIfMissing = true;
            m_Connection = new SqliteConnection(liteBuilder.ConnectionString);
            m_Connection.Open();
        }

        public void Close()
        {
            if (m_Connection != null)
            {
                m_Connection.Close();
                m_Connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class OracleParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class OracleParameterCollection
    {
        internal System.Collections.Generic.List<OracleParameter> m_List = new System.Collections.Generic.List<OracleParameter>();

        public OracleParameter Add(OracleParameter value)
        {
            m_List.Add(value);
            return value;
        }

        /// <summary>
        /// The data type is ignored and Value stays null, whereas the Oracle client sets the
        /// parameter's OracleType from it.
        /// </summary>
        public OracleParameter Add(string parameterName, OracleType dataType)
        {
            OracleParameter param = new OracleParameter();
            param.ParameterName = parameterName;
            return Add(param);
        }

        public OracleParameter this[string parameterName]
        {
            // A name that is not in the list gives null in this stub, unlike the Oracle client,
            // which throws IndexOutOfRangeException.
            get { return m_List.Find(delegate(OracleParameter p) { return p.ParameterName == parameterName; }); }
        }

        public void Clear()
        {
            m_List.Clear();
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*delete\s+(?!from\s)", RegexOptions.IgnoreCase);
        private OracleParameterCollection m_Parameters = new OracleParameterCollection();

        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleParameterCollection Parameters { get { return m_Parameters; } }

        internal SqliteCommand ToSqlite()
        {
            if (Connection == null || Connection.m_Connection == null)
                throw new InvalidOperationException("Connection must be open");
            SqliteCommand cmd = Connection.m_Connection.CreateCommand();
            cmd.CommandText = DeleteWithoutFrom.Replace(CommandText, "delete from ");
            foreach (OracleParameter p in m_Parameters.m_List)
            {
                // Oracle binds ":name", "name" and " name" alike.
                cmd.Parameters.Add(new SqliteParameter(":" + p.ParameterName.Trim().TrimStart(':').Trim(), p.Value));
            }
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = ToSqlite())
                return cmd.ExecuteNonQuery();
        }

        public OracleDataReader ExecuteReader()
        {
            return new OracleDataReader(ToSqlite().ExecuteReader());
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas the Oracle client's command releases its
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class OracleDataReader : IDisposable
    {
        private SqliteDataReader m_Reader;

        internal OracleDataReader(SqliteDataReader reader)
        {
            m_Reader = reader;
        }

        public bool Read()
        {
            return m_Reader.Read();
        }

        public object this[int i] { get { return m_Reader[i]; } }
        public object this[string name] { get { return m_Reader[name]; } }

        public void Close()
        {
            m_Reader.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class OracleDataAdapter
    {
        public OracleDataAdapter() { }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            return Fill(null, dataTable);
        }

        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet, null);
        }

        // Like a data adapter, Fill opens a closed connection and closes it again.
        private int Fill(DataSet dataSet, DataTable dataTable)
        {
            OracleConnection connection = SelectCommand.Connection;
            bool opened = connection != null && connection.State == ConnectionState.Closed;
            if (opened)
                connection.Open();
            try
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite()))
                    return dataSet != null ? adapter.Fill(dataSet) : adapter.Fill(dataTable);
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }
    }
}
