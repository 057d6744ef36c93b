/*
 * Provides a SQLite helper for the CONFIG.db3 file, which holds key-value configuration rows. The
 * constructor opens the connection, and InitDb creates the OutlookConfiguration table when absent.
 * GetConfigurations reads every row through the base class's reflection mapping.
 */
using System;
using System.Data;
using System.Data.SQLite;
namespace WellaFen.CamCard.Outlook.COM.Manage.DB
{
    public class ConfigurationDbHelper : DbHelperBase
    {
        public ConfigurationDbHelper()
        {
            DatabaseName = "CONFIG";
            OpenConnection();
        }

        public override void InitDb()
        {
            // If the connection could not be opened, schema setup is skipped.
            if (SqLiteConnection == null || SqLiteConnection.State == ConnectionState.Closed)
            {
                return;
            }

            var sql = "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name";
            var cmd = new SQLiteCommand(SqLiteConnection) { CommandText = sql };
            var datatable = new DataTable();
            var reader = cmd.ExecuteReader();
            datatable.Load(reader);

            var tableList = new System.Collections.Generic.List<string>();
            foreach (DataRow row in datatable.Rows)
            {
                foreach (var objectItem in row.ItemArray)
                {
                    // Names are lowercased so the check below matches however the table name was
                    // cased.
                    tableList.Add(objectItem.ToString().ToLower());
                }
            }

            if (!tableList.Contains("outlookconfiguration"))
            {
                cmd.CommandText = "CREATE TABLE 'OutlookConfiguration' ('config' varchar(100) primary key not null,'value' varchar(100) not null)";
                cmd.ExecuteNonQuery();

            }
        }

        public System.Collections.Generic.List<Tables.OutlookConfiguration> GetConfigurations()
        {
            // Returns null when the connection is not open.
            return Get<Tables.OutlookConfiguration>("select * from OutlookConfiguration");
        }
    }
}
