/*
 * Wraps one OLE DB connection to an Access database file and offers two ways to use it. The table
 * methods open the connection, load rows into a DataSet through an OleDbDataAdapter, change them
 * in memory, write them back with Update using an OleDbCommandBuilder, and then close the
 * connection. ExecuteNonQuery instead runs a given parameterized statement inside a transaction on
 * the same connection. All methods share the single MyConnection, which each table method opens at
 * its start and closes when it completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace DatabaseLayer {
    public class AccessHelper
    {
        // 进行Access 数据库访问操作  
        #region 方法

        //连接对象
        OleDbConnection _MyConnection;
        /// <summary>
        /// Path placed after Data Source= in ConnectionString; the constructor sets it from its
        /// argument.
        /// </summary>
        private string dataPath = "db/global.asa";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ConnectionString">连接字符串</param>
        public AccessHelper(string ConnectionString)
        {
            try
            {
                // The argument is the database file path, not a full connection string;
                // ConnectionString wraps it with the provider. A failure to open is caught and
                // dropped, so the object is still built and the error shows up on the first later
                // call that opens the connection.
                dataPath = ConnectionString;
                this.MyConnection = new OleDbConnection(this.ConnectionString);
                this.MyConnection.Open();
            }
            catch
            {
            }
        }

        //连接字符串   
        public string ConnectionString
        {
            get
            {
                // Rebuilt on each read from dataPath, always with the ACE 12.0 OLE DB provider.
                return
                        @"Provider=Microsoft.ACE.OLEDB.12.0; Data Source=" + this.dataPath;
            }
        }

        //打开连接
        private void Open()
        {
            // Reuses the existing connection and opens it only when it is Closed, so calling
            // Open() on an already open connection changes nothing.
            if (this.MyConnection != null)
            {
                if (this.MyConnection.State == ConnectionState.Closed)
                {
                    this.MyConnection.Open();//连接数据库
                }
            }
            else
            {//初始化
                this.MyConnection = new OleDbConnection(this.ConnectionString);
                this.MyConnection.Open();//连接数据库
            }
        }

        //关闭表连接
        private void Close()
        {
            // Only an Open connection is closed; calling Close() on a closed one changes nothing.
            if (this.MyConnection != null)
            {
                if (this.MyConnection.State == ConnectionState.Open)
                {//如果打开则关闭
                    this.MyConnection.Close();
                }
            }
            else
            {//初始化
                // With no connection at all it creates one without a connection string instead of
                // leaving the field null.
                this.MyConnection = new OleDbConnection();
            }
        }

        //连接　
        public OleDbConnection MyConnection
        {
            get { return _MyConnection; }
            set { _MyConnection = value; }
        }//连接


        #region GetDataSet

        /// <summary>
        /// 根据Select语句得到弱类型的DataSet集
        /// </summary>
        /// <param name="Commandtext">Select语句</param>
        /// <returns>弱类型的DataSet集</returns>
        public DataSet GetDataSet(string Commandtext)
        {
            this.Open();
            OleDbDataAdapter MyAdapter = new OleDbDataAdapter(Commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyAdapter);
            DataSet MyDataSet = new DataSet();
            // Fill puts each result set of the command into its own table, named Table, Table1 and
            // so on. The DataSet stays usable after the connection is closed.
            MyAdapter.Fill(MyDataSet);
            this.Close();
            return MyDataSet;
        }

        /// <summary>
        /// 根据Select语句得到弱类型的DataTable表
        /// </summary>
        /// <param name="Commandtext">Select语句</param>
        /// <returns>弱类型的DataTable表</returns>
        public DataTable GetDataTable(string Commandtext)
        {
            this.Open();
            OleDbDataAdapter MyAdapter = new OleDbDataAdapter(Commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyAdapter);
            DataSet MyDataSet = new DataSet();
            MyAdapter.Fill(MyDataSet);
            // Only the first result set is returned; a command that yields no result set leaves
            // Tables empty, and indexing 0 then throws.
            DataTable MyTable = MyDataSet.Tables[0];
            this.Close();
            return MyTable;
        }

        #endregion GetDataSet


        #region Column(Access 数据表列的方法， Table)
        /// <summary>
        /// 得到列的值
        /// </summary>
        /// <param name="strColumnName">要取数据的列</param>
        /// <param name="strTableName">访问的表</param>
        /// <param name="strColumnkey">键(主键或唯一)</param>
        /// <param name="strColumnValue">值</param>
        /// <returns>主键为strColumnkey的strColumnValue值所在行，列strColumnName的值</returns>
        public string GetDataColum(string strColumnName, string strTableName, string strColumnkey, string strColumnValue)
        {
            // Only the wanted column and the key are read, but every row of the table is loaded
            // and the search happens in memory. Example: GetDataColum("Pwd", "Users", "Id", "7")
            // runs select Pwd,Id from Users and then looks for Id 7.
            string commandtext = "select " + strColumnName + "," + strColumnkey + " from " + strTableName;
            this.Open();
            OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter(commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyDataAdapter);
            DataSet MyDataSet = new DataSet();
            // AddWithKey copies the table's primary key into the DataTable. Rows.Find searches
            // that primary key, whatever strColumnKey names, and throws MissingPrimaryKeyException
            // when there is none. The key passed in should therefore be the single-column primary
            // key, and the string value is converted to its type.
            MyDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyDataAdapter.Fill(MyDataSet);
            this.Close();
            DataTable MyTable = MyDataSet.Tables[0];
            DataRow MyRow = MyTable.Rows.Find(strColumnValue);
            // A missing row and a DBNull value both come back as an empty string, since
            // DBNull.ToString() is empty.
            if (MyRow == null)
            {
                return "";
            }
            else
            {
                //得到查找列的值
                return MyRow[strColumnName].ToString();
            }

        }

        /// <summary>
        /// 更新列的值
        /// </summary>
        /// <param name="strColumnName">要修改数据的列</param>
        /// <param name="strValue">新值</param>
        /// <param name="strTableName">访问的表</param>
        /// <param name="strColumnKey">键(主键或唯一)</param>
        /// <param name="strColumnValue">值</param>
        public void UpdateColum(string strColumnName, string strValue, string strTableName, string strColumnKey, string strColumnValue)
        {
            // Uses the same in-memory lookup as GetDataColum. The table is filled under
            // strTableName so it can be fetched by that name below.
            string commandtext = "select " + strColumnKey + "," + strColumnName + " from " + strTableName;
            this.Open();
            OleDbDataAdapter MyDataAdapter = new OleDbDataAdapter(commandtext, MyConnection);
            // The command builder hooks onto the adapter and produces the UPDATE that Update
            // sends, matching the row by its primary key, which is why the key column is selected.
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyDataAdapter);
            DataSet MyDataSet = new DataSet();
            MyDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyDataAdapter.Fill(MyDataSet, strTableName);


            // Find returns null when no row has the key, and that is reported as an error.
            DataRow MyRow = MyDataSet.Tables[strTableName].Rows.Find(strColumnValue);
            if (MyRow == null)
            {
                throw new KeyNotFoundException("No row of " + strTableName + " has " + strColumnKey + " " + strColumnValue);
            }
            //设置查找列的值
            MyRow[strColumnName] = strValue;
            // Update sends one UPDATE for the single modified row; the string assigned above was
            // converted to the column's type when it was set.
            MyDataAdapter.Update(MyDataSet, strTableName);
            this.Close();
        }
        #endregion Column(数据表列的方法， Table)


        #region Row(Access 数据表行的方法)

        /// <summary>
        /// 添加行
        /// </summary>
        /// <param name="columns">增加行的列集合  </param>
        /// <param name="columnvalue">增加行的列值集合</param>
        /// <param name="strTableName">增加行的表</param>
        /// <param name="strColumnKey">增加行的表的主键或唯一列名</param>
        public void AddRow(string[] columns, string[] columnvalue, string strTableName, string strColumnKey)
        {
            string strcolumn = "";
            // Each name is put in front of the previous ones, so the list ends up reversed with a
            // trailing comma. For example, columns {"A","B"} gives "B,A," and the query select
            // B,A,Key from T.
            foreach (string str in columns)
            {
                strcolumn = str + "," + strcolumn;
            }
            string commandtext = "select " + strcolumn + strColumnKey + " from " + strTableName;
            this.Open();
            OleDbDataAdapter MyAdapter = new OleDbDataAdapter(commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyAdapter);
            DataSet MySet = new DataSet();
            // There is no AddWithKey here, since the new row is only added and never looked up.
            MyAdapter.Fill(MySet, strTableName);


            DataRow NewRow = MySet.Tables[strTableName].NewRow();

            // columnvalue is matched to columns by index and needs at least as many entries; each
            // string is converted to its column's type on assignment.
            for (int i = 0; i < columns.Length; i++)
            {
                string name = columns[i].ToString();
                NewRow[name] = columnvalue[i].ToString();
            }


            // Adding marks the row as Added, so Update has the command builder produce and run an
            // INSERT for it.
            MySet.Tables[strTableName].Rows.Add(NewRow);
            MyAdapter.Update(MySet, strTableName);
            this.Close();
        }

        /// <summary>
        /// 对数据表中的行进行修改
        /// </summary>
        /// <param name="columns">列集合</param>
        /// <param name="columnvalue">修改后的列数据集</param>
        /// <param name="strTableName">表名</param>
        /// <param name="strColumnKey">键(主键或唯一)</param>
        /// <param name="strColumnValue">行值</param>
        public void updateRow(string[] columns, string[] columnvalue, string strTableName, string strColumnKey, string strColumnValue)
        {
            // Builds the same reversed column list as AddRow.
            string strcolumn = "";
            foreach (string str in columns)
            {
                strcolumn = str + "," + strcolumn;
            }
            string commandtext = "select " + strcolumn + strColumnKey + " from " + strTableName;
            this.Open();
            OleDbDataAdapter MyAdapter = new OleDbDataAdapter(commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyAdapter);
            DataSet MySet = new DataSet();
            MyAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyAdapter.Fill(MySet, strTableName);
            // Same rule as GetDataColum: strColumnKey must be the primary key; as in UpdateColum, a
            // key that no row has is an error.
            DataRow MyRow = MySet.Tables[strTableName].Rows.Find(strColumnValue);
            if (MyRow == null)
            {
                throw new KeyNotFoundException("No row of " + strTableName + " has " + strColumnKey + " " + strColumnValue);
            }
            //对每列赋值       
            for (int i = 0; i < columns.Length; i++)
            {
                // Values are paired with columns by index, as in AddRow.
                string name = columns[i].ToString();
                MyRow[name] = columnvalue[i].ToString();
            }
            // All listed columns of the found row go out together in one UPDATE.
            MyAdapter.Update(MySet, strTableName);
            this.Close();
        }

        /// <summary>
        /// 从表中删除行
        /// </summary>
        /// <param name="strTableName">表名称</param>
        /// <param name="strColumnKey">键(主键或唯一列名)</param>
        /// <param name="strColumnValue">该列的值</param>
        public void deleteRow(string strTableName, string strColumnKey, string strColumnValue)
        {
            // Only the key column is read, which is enough for the builder's DELETE to match the
            // row by its primary key.
            string commandtext = "select " + strColumnKey +  " from " + strTableName;
            this.Open();
            OleDbDataAdapter MyAdapter = new OleDbDataAdapter(commandtext, MyConnection);
            OleDbCommandBuilder MyBuilder = new OleDbCommandBuilder(MyAdapter);
            DataSet MySet = new DataSet();
            MyAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            MyAdapter.Fill(MySet, strTableName);
            DataRow MyRow = MySet.Tables[strTableName].Rows.Find(strColumnValue);
            // Delete only marks the row; the Update below sends the DELETE. A key that no row has
            // leaves nothing to delete.
            if (MyRow != null)
            {
                MyRow.Delete();
            }
            // When no row was found nothing is marked, and Update sends no command.
            MyAdapter.Update(MySet, strTableName);
            this.Close();
        }

        #endregion Row(数据表行的方法)

        #region 参数化访问方法，防止sql注入
        /// <summary>
        /// Runs one statement with parameters in its own transaction on MyConnection. That
        /// connection must already exist, since Open() is not called. OLE DB binds parameters by
        /// position to the ? marks in sql, so para must follow their order. On success the
        /// transaction commits and the affected row count is returned; any error rolls back and is
        /// rethrown.
        /// </summary>
        public int ExecuteNonQuery(string sql, params OleDbParameter[] para)
        {

            OleDbCommand cmd = new OleDbCommand(sql, this.MyConnection);
            cmd.Parameters.AddRange(para);
            // A connection left open by an earlier call is used as it is.
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }
            cmd.Transaction = cmd.Connection.BeginTransaction();
            try
            {
                int result = cmd.ExecuteNonQuery();
                cmd.Transaction.Commit();
                return result;
            }
            catch (Exception)
            {
                cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                // The connection is closed at the end even when it was already open on entry.
                cmd.Connection.Close();
            }
        }
        #endregion

        #endregion
    }
}
