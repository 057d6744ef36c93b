/*
 * Provides a SQLite helper for the USER.db3 file. The constructor opens the connection, InitDb
 * creates the DbUser table when absent, and GetUser reads one row by ID.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Tables;

namespace WellaFen.CamCard.Outlook.COM.Manage.DB
{
    public class UserDbHelper : DbHelperBase
    {
        public UserDbHelper()
        {
            DatabaseName = "USER";
            OpenConnection();
        }

        public override void InitDb()
        {
            if (SqLiteConnection == null || SqLiteConnection.State == ConnectionState.Closed)
            {
                return;
            }

            var sql = "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name";
            var cmd = new SQLiteCommand(SqLiteConnection) { CommandText = sql };
            var datatable = new DataTable();
            var reader = cmd.ExecuteReader();
            datatable.Load(reader);

            var tableList = new List<string>();
            foreach (DataRow row in datatable.Rows)
            {
                foreach (var objectItem in row.ItemArray)
                {
                    tableList.Add(objectItem.ToString().ToLower());
                }
            }

            // Table names were lowercased above, so this matches however the table is cased. The
            // created columns are the lowercased DbUser property names, and userid, username and
            // password are required.
            if (!tableList.Contains("dbuser"))
            {
                cmd.CommandText = "CREATE TABLE 'DbUser' ('userid' varchar(36) primary key not null ,'username' varchar(100) not null,'password' varchar(100) not null,'cardrevision' varchar(100),'enterprisetimeline' varchar(100),'lastsynctime' varchar(100))";
                cmd.ExecuteNonQuery();

            }

        }

        public DbUser GetUser(string userId)
        {
            // Single quotes are doubled so the ID stays inside the string literal, so a'b becomes
            // 'a''b'; a null ID is searched as an empty string.
            var result = Get<DbUser>(string.Format("select * from dbuser where userid='{0}'", (userId ?? string.Empty).Replace("'", "''")));
            if (result == null || result.Count <= 0)
            {
                return null;
            }

            // userid is the primary key, so at most one row matches and the first is returned.
            return result[0];
        }
    }
}
