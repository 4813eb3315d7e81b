/*
 * Each test points the static DBM.DB at a new database through NewDatabase, calls one AccessHelper
 * method, and checks the result through Names, GetDataColum or the returned table. Because every
 * test begins from the same two rows, the expected strings such as "a;b;" stay fixed. The last
 * test builds its own helper on a path whose folder is never created.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using DatabaseLayer;
using Xunit;

namespace DatabaseLayer.Tests
{
    /// <summary>
    /// Every test sets the shared DBM.DB to a new database file, so the tests run one at a time.
    /// </summary>
    public class AccessHelperTests
    {
        /// <summary>
        /// Points DBM.DB at a new file and makes table T with rows (1, a, 10) and (2, b, 20).
        /// </summary>
        private static void NewDatabase()
        {
            // A fresh GUID folder gives every call its own empty file, so no test sees another's
            // rows.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DBM.DB = new AccessHelper(Path.Combine(folder, "test.db"));
            DBM.DB.ExecuteNonQuery("create table T (Id int primary key, Name varchar(50), Score int)");
            DBM.DB.ExecuteNonQuery("insert into T values (1, 'a', 10), (2, 'b', 20)");
        }

        private static string Names()
        {
            // Each name is followed by a semicolon, in Id order. Rows a and b give "a;b;", and an
            // empty table gives "".
            string names = "";
            foreach (DataRow row in DBM.DB.GetDataTable("select Name from T order by Id").Rows)
            {
                names += row["Name"] + ";";
            }
            return names;
        }

        [Fact]
        public void GetDataSetAndGetDataTableReturnTheRowsOfASelect()
        {
            NewDatabase();
            // Only row 2 (Score 20) passes Score > 15.
            DataSet set = DBM.DB.GetDataSet("select Id, Name from T where Score > 15");
            Assert.Single(set.Tables[0].Rows);
            Assert.Equal("b", set.Tables[0].Rows[0]["Name"]);
            Assert.Equal("a;b;", Names());
            // A select with no match gives a table with zero rows, not a missing table.
            Assert.Empty(DBM.DB.GetDataSet("select * from T where Id = 9").Tables[0].Rows);
            Assert.Empty(DBM.DB.GetDataTable("select * from T where Id = 9").Rows);
        }

        [Fact]
        public void GetDataColumGivesTheValueForAKeyAndEmptyForNone()
        {
            NewDatabase();
            Assert.Equal("b", DBM.DB.GetDataColum("Name", "T", "Id", "2"));
            // A key with no row gives an empty string, not null.
            Assert.Equal("", DBM.DB.GetDataColum("Name", "T", "Id", "9"));
        }

        [Fact]
        public void UpdateColumChangesOnlyThatRow()
        {
            NewDatabase();
            DBM.DB.UpdateColum("Name", "z", "T", "Id", "2");
            Assert.Equal("a;z;", Names());
        }

        [Fact]
        public void AddRowTurnsStringsIntoTheColumnTypes()
        {
            NewDatabase();
            // The columns come in a different order from the table's own, and they are matched by
            // name.
            DBM.DB.AddRow(new string[] { "Name", "Score", "Id" }, new string[] { "c", "7", "3" }, "T", "Id");
            Assert.Equal("7", DBM.DB.GetDataColum("Score", "T", "Id", "3"));
            // typeof shows that "7" was stored as an integer, not as text.
            Assert.Equal("integer", DBM.DB.GetDataTable("select typeof(Score) from T where Id = 3").Rows[0][0]);
        }

        [Fact]
        public void UpdateRowChangesSeveralColumnsOfOneRow()
        {
            NewDatabase();
            DBM.DB.updateRow(new string[] { "Name", "Score" }, new string[] { "y", "99" }, "T", "Id", "1");
            Assert.Equal("y;b;", Names());
            Assert.Equal("99", DBM.DB.GetDataColum("Score", "T", "Id", "1"));
            // Row 2 is untouched, so its Score stays 20.
            Assert.Equal("20", DBM.DB.GetDataColum("Score", "T", "Id", "2"));
        }

        [Fact]
        public void DeleteRowRemovesThatRowAndNoOther()
        {
            NewDatabase();
            DBM.DB.deleteRow("T", "Id", "1");
            Assert.Equal("b;", Names());
        }

        [Fact]
        public void ExecuteNonQueryBindsByPositionAndCountsChangedRows()
        {
            NewDatabase();
            // The names are crossed, but binding is by position: "x" goes into Name, and 5 is the
            // Score limit. Both rows (10 and 20) exceed 5, so the count is 2.
            int count = DBM.DB.ExecuteNonQuery("update T set Name = ? where Score > ?",
                new OleDbParameter("@Score", "x"), new OleDbParameter("@Name", 5));
            Assert.Equal(2, count);
            Assert.Equal("x;x;", Names());
        }

        [Fact]
        public void ExecuteNonQueryFailureRollsBackAndClosesTheConnection()
        {
            NewDatabase();
            // Row 3 is new, but Id 1 repeats the primary key, so the statement throws.
            Assert.ThrowsAny<Exception>(() => DBM.DB.ExecuteNonQuery("insert into T values (3, 'c', 30), (1, 'd', 40)"));
            Assert.Equal(ConnectionState.Closed, DBM.DB.MyConnection.State);
            // Row 3 is absent too, so none of the failed statement was kept.
            Assert.Equal("a;b;", Names());
            // A later insert still succeeds, so the helper stays usable after a failure.
            Assert.Equal(1, DBM.DB.ExecuteNonQuery("insert into T values (?, ?, ?)",
                new OleDbParameter("Id", 3), new OleDbParameter("Name", "c"), new OleDbParameter("Score", 30)));
            Assert.Equal("a;b;c;", Names());
        }

        [Fact]
        public void PathInAMissingFolderThrowsAtTheFirstQueryNotTheConstructor()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "test.db");
            // Reaching the next line shows that the constructor does not throw for a missing
            // folder.
            DBM.DB = new AccessHelper(path);
            Assert.ThrowsAny<Exception>(() => DBM.DB.GetDataTable("select 1"));
        }
    }
}
