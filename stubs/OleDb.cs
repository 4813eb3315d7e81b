// Stand-in for System.Data.OleDb and the Access engine (ACE OLE DB 12.0), which work on Windows
// only. It holds just the members that AccessHelper and its callers use, and hands every call to
// System.Data.SQLite, so the database file is an SQLite file and not an .mdb or .accdb.
using System.Data.SQLite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to the database file named by Data Source; SQLite passes over Provider.
    /// </summary>
    public class OleDbConnection
    {
        internal readonly SQLiteConnection Inner;

        public OleDbConnection()
        {
            Inner = new SQLiteConnection();
        }

        public OleDbConnection(string connectionString)
        {
            Inner = new SQLiteConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }
    }

    /// <summary>
    /// A transaction on one connection.
    /// </summary>
    public class OleDbTransaction
    {
        internal readonly SQLiteTransaction Inner;

        internal OleDbTransaction(SQLiteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }

    /// <summary>
    /// A value for a ? placeholder; as in OLE DB, it binds by position and its name is not used.
    /// </summary>
    public class OleDbParameter
    {
        internal readonly SQLiteParameter Inner;

        public OleDbParameter(string name, object value)
        {
            // Left unnamed, so SQLite binds it to the next ? in order.
            Inner = new SQLiteParameter();
            Inner.Value = value;
        }
    }

    /// <summary>
    /// The parameters of one command, in the order of its ? placeholders.
    /// </summary>
    public class OleDbParameterCollection
    {
        private readonly SQLiteParameterCollection _Inner;

        internal OleDbParameterCollection(SQLiteParameterCollection inner)
        {
            _Inner = inner;
        }

        public void AddRange(OleDbParameter[] values)
        {
            foreach (OleDbParameter value in values)
            {
                _Inner.Add(value.Inner);
            }
        }
    }

    /// <summary>
    /// A statement run on a connection, optionally inside a transaction.
    /// </summary>
    public class OleDbCommand
    {
        private readonly SQLiteCommand _Inner;
        private readonly OleDbConnection _Connection;
        private OleDbTransaction _Transaction;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            _Connection = connection;
            _Inner = new SQLiteCommand(cmdText, connection.Inner);
            Parameters = new OleDbParameterCollection(_Inner.Parameters);
        }

        public OleDbConnection Connection
        {
            get { return _Connection; }
        }

        public OleDbTransaction Transaction
        {
            get { return _Transaction; }
            set
            {
                _Transaction = value;
                _Inner.Transaction = value.Inner;
            }
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return _Inner.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Fills a DataSet from a select and writes its changed rows back.
    /// </summary>
    public class OleDbDataAdapter
    {
        internal readonly SQLiteDataAdapter Inner;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            Inner = new SQLiteDataAdapter(selectCommandText, selectConnection.Inner);
        }

        public MissingSchemaAction MissingSchemaAction
        {
            get { return Inner.MissingSchemaAction; }
            set { Inner.MissingSchemaAction = value; }
        }

        public int Fill(DataSet dataSet)
        {
            return Inner.Fill(dataSet);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Inner.Fill(dataSet, srcTable);
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return Inner.Update(dataSet, srcTable);
        }
    }

    /// <summary>
    /// Once made, its adapter's Update writes the INSERT, UPDATE or DELETE of each changed row.
    /// </summary>
    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            // The SQLite builder hooks itself onto the adapter, which then keeps it alive.
            new SQLiteCommandBuilder(adapter.Inner);
        }
    }
}
