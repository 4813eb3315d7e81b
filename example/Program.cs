/*
 * Builds a new database file at the path from the first argument, or db/global.asa by default, and
 * creates a Users table in it. It then calls each AccessHelper method once through the shared
 * DBM.DB and prints what each returns. DBM.DB must be set before any call, and the table must
 * exist before rows are added. Later steps read back what earlier ones wrote, so changing the
 * order changes the printed results.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace DatabaseLayer.Example
{
    /// <summary>
    /// Runs each job of the library once on a new database file and prints what it gives back.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// AddRow pairs names with values by index, so this order must stay the same as the order
        /// Values builds.
        /// </summary>
        static readonly string[] Columns = { "Id", "UserName", "Pwd", "Department", "Position", "Role",
            "At_DownLoad", "At_Upload", "At_Brouse", "At_Edit", "At_Delete" };

        static string[] Values(User user)
        {
            // Every field becomes a string: bools give "True" or "False", and Role 1 gives "1".
            return new string[] { user.Id.ToString(), user.UserName, user.Pwd, user.Department, user.Position,
                user.Role.ToString(), user.At_DownLoad.ToString(), user.At_Upload.ToString(),
                user.At_Brouse.ToString(), user.At_Edit.ToString(), user.At_Delete.ToString() };
        }

        public static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "db/global.asa";
            // GetFullPath comes first because, for a bare name such as "x.db", GetDirectoryName
            // would return an empty string, and CreateDirectory would throw on it.
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            // The folder must exist before the first query, or that query throws.
            Directory.CreateDirectory(folder);
            // Removing any earlier file lets create table succeed and keeps Ids 1 to 3 free for
            // the primary key.
            File.Delete(path);
            DBM.DB = new AccessHelper(path);

            DBM.DB.ExecuteNonQuery("create table Users (Id int primary key, UserName varchar(50), Pwd varchar(50), "
                + "Department varchar(50), Position varchar(50), Role int, At_DownLoad bit, At_Upload bit, "
                + "At_Brouse bit, At_Edit bit, At_Delete bit)");
            Console.WriteLine("created table Users in " + path);

            User admin = new User { Id = 1, UserName = "admin", Pwd = "secret", Department = "IT", Position = "Manager",
                Role = 1, At_DownLoad = true, At_Upload = true, At_Brouse = true, At_Edit = true, At_Delete = true };
            User guest = new User { Id = 2, UserName = "guest", Pwd = "guest", Department = "Sales", Position = "Clerk",
                Role = 2, At_Brouse = true };
            DBM.DB.AddRow(Columns, Values(admin), "Users", "Id");
            DBM.DB.AddRow(Columns, Values(guest), "Users", "Id");
            Console.WriteLine("AddRow: added admin and guest");

            // Parameters bind by position, so their order must match the ? placeholders; the names
            // are not used. One row is added, so count is 1.
            int count = DBM.DB.ExecuteNonQuery("insert into Users (Id, UserName, Pwd, Role) values (?, ?, ?, ?)",
                new OleDbParameter("Id", 3), new OleDbParameter("UserName", "editor"),
                new OleDbParameter("Pwd", "pen"), new OleDbParameter("Role", 1));
            Console.WriteLine("ExecuteNonQuery: inserted " + count + " row(s)");

            Console.WriteLine("GetDataColum: UserName of Id 1 is '" + DBM.DB.GetDataColum("UserName", "Users", "Id", "1") + "'");
            // No row has Id 99, so the empty string is printed.
            Console.WriteLine("GetDataColum: UserName of Id 99 is '" + DBM.DB.GetDataColum("UserName", "Users", "Id", "99") + "'");

            DBM.DB.UpdateColum("Pwd", "changed", "Users", "Id", "2");
            Console.WriteLine("UpdateColum: Pwd of Id 2 is now '" + DBM.DB.GetDataColum("Pwd", "Users", "Id", "2") + "'");
            // Values pair with names by index, giving Id 2 Role 1 and Department Support.
            DBM.DB.updateRow(new string[] { "Role", "Department" }, new string[] { "1", "Support" }, "Users", "Id", "2");
            Console.WriteLine("updateRow: Id 2 has Role " + DBM.DB.GetDataColum("Role", "Users", "Id", "2")
                + " and Department '" + DBM.DB.GetDataColum("Department", "Users", "Id", "2") + "'");
            DBM.DB.deleteRow("Users", "Id", "3");
            // The row is gone, so this prints an empty string.
            Console.WriteLine("deleteRow: Id 3 now gives '" + DBM.DB.GetDataColum("UserName", "Users", "Id", "3") + "'");

            Console.WriteLine("GetDataTable: every user");
            foreach (DataRow row in DBM.DB.GetDataTable("select * from Users order by Id").Rows)
            {
                Console.WriteLine("  " + string.Join(", ", row.ItemArray));
            }
            // Admin has Role 1, guest was moved to Role 1 above, and editor was deleted, so this
            // prints 2.
            DataSet set = DBM.DB.GetDataSet("select * from Users where Role = 1");
            Console.WriteLine("GetDataSet: " + set.Tables[0].Rows.Count + " user(s) with Role 1");
        }
    }
}
