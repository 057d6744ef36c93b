/*
 * Serves as the base for the SQLite helpers: a subclass sets DatabaseName and calls
 * OpenConnection, then uses reflection-driven insert, update, delete and query methods. Table
 * names are the lowercased class name, and column names are the lowercased property names; SQLite
 * matches table names case-insensitively. Properties marked [DbMember] become columns, and the
 * first property marked [PrimaryKey] identifies the row. Get maps rows back into new objects by
 * matching column names to properties. When the connection is not open, the methods do nothing,
 * return null, or return 0.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Data.SQLite;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;

namespace WellaFen.CamCard.Outlook.COM.Manage.DB
{
    /// <summary>
    /// main opearation about sqlite
    /// </summary>
    public abstract class DbHelperBase : IDisposable
    {
        /// <summary>
        /// Owned by this instance; set by OpenConnection and closed by Dispose.
        /// </summary>
        protected SQLiteConnection SqLiteConnection;
        /// <summary>
        /// The file base name without extension, set by the subclass constructor before
        /// OpenConnection.
        /// </summary>
        protected string DatabaseName;
        /// <summary>
        /// Static, so inserts, updates and deletes from every helper instance and both database
        /// files go through one lock; AddOrUpdate's lookup and the read methods do not take it.
        /// </summary>
        private static readonly object Lock = new object();

        public abstract void InitDb();

        /// <summary>
        /// DatabaseName is the file base name, so "CONFIG" opens CONFIG.db3 in the log folder, which
        /// is created if missing. A null or empty name throws. An open connection is closed before
        /// the new one replaces it.
        /// </summary>
        protected void OpenConnection()
        {
            if (string.IsNullOrEmpty(DatabaseName))
            {
                throw new ArgumentNullException();
            }
            // Database files are kept in the same folder as the log files.
            string directory = Logger.LogFileFolder;

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var connectionStringBuilder = new SQLiteConnectionStringBuilder
            {
                DataSource = Path.Combine(directory, string.Format("{0}.db3", DatabaseName))
            };

            if (SqLiteConnection != null && SqLiteConnection.State != ConnectionState.Closed)
            {
                SqLiteConnection.Close();
            }

            SqLiteConnection = new SQLiteConnection(connectionStringBuilder.ToString());

            SqLiteConnection.Open();
        }

        /// <summary>
        /// Does nothing when the connection was never opened or is already closed.
        /// </summary>
        private void CloseConnection()
        {
            if (SqLiteConnection == null || SqLiteConnection.State == ConnectionState.Closed)
            {
                return;
            }
            SqLiteConnection.Close();
        }

        /// <summary>
        /// Calling it again after the connection is closed does nothing.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
        }

        public void Add(object obj)
        {
            if (SqLiteConnection == null || SqLiteConnection.State != ConnectionState.Open)
            {
                return;
            }
            // The runtime type is used, so the table name comes from the object's own class.
            var type = obj.GetType();
            var properties = type.GetProperties();

            lock (Lock)
            {
                var cmd = new SQLiteCommand(SqLiteConnection);
                var columns = new StringBuilder();
                var parameters = new StringBuilder();
                var insertSql = "insert into {0} ({1}) values ({2})";
                var count = 0;
                foreach (var property in properties)
                {
                    var attributes = property.GetCustomAttributes(typeof(DbMemberAttribute), false).ToList();
                    if (!attributes.Any())
                    {
                        continue;
                    }

                    // True when at least one returned attribute is exactly DbMemberAttribute, not
                    // a subclass of it.
                    if (!attributes.All(attribute => attribute.GetType() != typeof(DbMemberAttribute)))
                    {
                        columns.Append(string.Format("\"{0}\",", property.Name.ToLower()));
                        parameters.Append(string.Format("@{0},", property.Name.ToLower()));
                        cmd.Parameters.Add(new SQLiteParameter(string.Format("@{0}", property.Name.ToLower()),
                            ConvertSystemTypeToDbType(type)));
                        // Parameters are appended in step with count, so index count is the one
                        // just added.
                        cmd.Parameters[count].Value = property.GetValue(obj, null);
                        count++;
                    }
                }
                // Drops the trailing comma that the loop leaves on both lists.
                columns.Length = columns.Length - 1;
                parameters.Length = parameters.Length - 1;

                cmd.CommandText = string.Format(insertSql, type.Name.ToLower(), columns, parameters);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the row whose first [PrimaryKey] property equals the object's value; other
        /// properties are ignored.
        /// </summary>
        public void Delete(object obj)
        {
            if (SqLiteConnection == null || SqLiteConnection.State != ConnectionState.Open)
            {
                return;
            }

            var type = obj.GetType();
            var properties = type.GetProperties();

            lock (Lock)
            {
                var cmd = new SQLiteCommand(SqLiteConnection);

                var deleteSql = new StringBuilder();
                deleteSql.Append(string.Format("delete from {0} where ", type.Name.ToLower()));

                foreach (var property in properties)
                {
                    var attributes = property.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).ToList();
                    if (!attributes.Any())
                    {
                        continue;
                    }
                    if (!attributes.All(attribute => attribute.GetType() != typeof(PrimaryKeyAttribute)))
                    {
                        deleteSql.Append(string.Format("{0}=@{0}", property.Name.ToLower()));
                        cmd.Parameters.Add(new SQLiteParameter(string.Format("@{0}", property.Name.ToLower()),
                            ConvertSystemTypeToDbType(type)));
                        cmd.Parameters[0].Value = property.GetValue(obj, null);
                        // Only the first key property goes into the where clause.
                        break;
                    }
                }
                cmd.CommandText = deleteSql.ToString();
                cmd.ExecuteNonQuery();
            }
        }

        public void Update(object obj)
        {
            if (SqLiteConnection == null || SqLiteConnection.State != ConnectionState.Open)
            {
                return;
            }
            var type = obj.GetType();
            var properties = type.GetProperties();

            lock (Lock)
            {
                var cmd = new SQLiteCommand(SqLiteConnection);

                var updateSql = new StringBuilder();
                updateSql.Append(string.Format("update {0} set ", type.Name.ToLower()));
                var count = 0;
                foreach (var property in properties)
                {
                    var attributes = property.GetCustomAttributes(typeof(DbMemberAttribute), false).ToList();
                    if (!attributes.Any())
                    {
                        continue;
                    }
                    if (!attributes.All(attribute => attribute.GetType() != typeof(DbMemberAttribute)))
                    {
                        updateSql.Append(string.Format("\"{0}\"=@{0},", property.Name.ToLower()));
                        cmd.Parameters.Add(new SQLiteParameter(string.Format("@{0}", property.Name.ToLower()),
                            ConvertSystemTypeToDbType(type)));
                        cmd.Parameters[count].Value = property.GetValue(obj, null);
                        count++;
                    }
                }

                // Removes the comma after the last assignment before the where clause is appended.
                updateSql.Remove(updateSql.Length - 1, 1);

                updateSql.Append(" where ");
                foreach (var property in properties)
                {
                    var attributes = property.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).ToList();
                    if (!attributes.Any())
                    {
                        continue;
                    }
                    if (!attributes.All(attribute => attribute.GetType() != typeof(PrimaryKeyAttribute)))
                    {
                        updateSql.Append(string.Format("\"{0}\"=@{0}", property.Name.ToLower()));
                        // A key that is also a [DbMember] replaces that column's parameter of the same name.
                        cmd.Parameters.Add(new SQLiteParameter(string.Format("@{0}", property.Name.ToLower()),
                            ConvertSystemTypeToDbType(type)));
                        cmd.Parameters[string.Format("@{0}", property.Name.ToLower())].Value = property.GetValue(obj, null);
                        break;
                    }
                }

                cmd.CommandText = updateSql.ToString();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Looks the row up by its first [PrimaryKey] value, then calls Update if any row matches
        /// and Add otherwise. Add and Update each take the shared lock themselves.
        /// </summary>
        public void AddOrUpdate(object obj)
        {
            if (SqLiteConnection == null || SqLiteConnection.State != ConnectionState.Open)
            {
                return;
            }
            var type = obj.GetType();
            var properties = type.GetProperties();

            var cmd = new SQLiteCommand(SqLiteConnection);

            var selectSql = new StringBuilder();
            selectSql.Append(string.Format("select * from {0} where ", type.Name.ToLower()));
            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).ToList();
                if (!attributes.Any())
                {
                    continue;
                }
                if (!attributes.All(attribute => attribute.GetType() != typeof(PrimaryKeyAttribute)))
                {
                    selectSql.Append(string.Format("\"{0}\"=@{0}", property.Name.ToLower()));
                    cmd.Parameters.Add(new SQLiteParameter(string.Format("@{0}", property.Name.ToLower()),
                        ConvertSystemTypeToDbType(type)));
                    cmd.Parameters[0].Value = property.GetValue(obj, null);
                    break;
                }
            }

            var dataTable = new DataTable();
            cmd.CommandText = selectSql.ToString();

            var reader = cmd.ExecuteReader();
            dataTable.Load(reader);

            // One or more matching rows means the key already exists.
            if (dataTable.Rows.Count > 0)
            {
                Update(obj);
            }
            else
            {
                Add(obj);
            }

        }

        /// <summary>
        /// Runs the query and builds one new T per row with T's parameterless constructor. A
        /// property is set only when a column with its lowercased name exists and the cell is not
        /// NULL; otherwise it keeps its default. Returns null when the connection is not open and
        /// an empty list when no rows match.
        /// </summary>
        protected List<T> Get<T>(string sql)
        {
            if (SqLiteConnection == null || SqLiteConnection.State != ConnectionState.Open)
            {
                return null;
            }

            var command = new SQLiteCommand(SqLiteConnection) { CommandText = sql };
            var table = new DataTable();
            var reader = command.ExecuteReader();

            // With EnforceConstraints off, the key and NOT NULL rules reported by the reader are
            // not checked as rows load, so a row breaking them does not throw.
            var dataSet = new DataSet
            {
                Tables = { table },
                EnforceConstraints = false
            };
            dataSet.Load(reader, LoadOption.OverwriteChanges, new DataTable[] { table });

            var tList = new List<T>();
            var type = typeof(T);
            foreach (DataRow row in table.Rows)
            {
                var properties = type.GetProperties();
                var tObj = Activator.CreateInstance<T>();
                foreach (var property in properties)
                {
                    if (table.Columns.Contains(property.Name.ToLower()))
                    {
                        // DataTable column lookup by name falls back to a case-insensitive match,
                        // so the lowercase column is found using the property's own casing.
                        var value = row[property.Name];
                        if (value != DBNull.Value)
                        {
                            if (property.PropertyType == typeof(bool))
                            {
                                // SQLite keeps booleans as integers: 0 becomes false, and any
                                // other value, such as 1 or -1, becomes true.
                                value = Convert.ToInt32(value) != 0;
                            }
                            property.SetValue(tObj, value, null);
                        }
                    }
                }
                tList.Add(tObj);
            }

            return tList;
        }

        /// <summary>
        /// Runs the SQL text as given, with no parameters, and discards any result rows.
        /// </summary>
        public void ExecuteSql(string sql)
        {
            if (SqLiteConnection.State != ConnectionState.Open)
            {
                return;
            }
            var command = new SQLiteCommand(SqLiteConnection) { CommandText = sql };
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the last cell read, parsed as a long; for select count(*) from dbuser this is
        /// the count, and a result with no rows gives 0. A cell that is not an integer makes
        /// long.Parse throw.
        /// </summary>
        public long GetCount(string sql)
        {
            long count = 0;
            if (SqLiteConnection.State != ConnectionState.Open)
            {

                return 0;
            }

            var command = new SQLiteCommand(SqLiteConnection) { CommandText = sql };
            var table = new DataTable();
            var reader = command.ExecuteReader();

            var dataSet = new DataSet
            {
                Tables = { table },
                EnforceConstraints = false
            };
            dataSet.Load(reader, LoadOption.OverwriteChanges, new DataTable[] { table });

            foreach (DataRow row in table.Rows)
            {
                foreach (var objectItem in row.ItemArray)
                {
                    count = long.Parse(objectItem.ToString());
                }
            }
            return count;
        }

        /// <summary>
        /// Maps a CLR type to a parameter DbType. bool maps to Int32, matching the integer storage
        /// that Get converts back, and unlisted types map to Object.
        /// </summary>
        private static DbType ConvertSystemTypeToDbType(Type type)
        {
            if (type == typeof(bool))
            {
                return DbType.Int32;
            }
            if (type == typeof(string))
            {
                return DbType.String;
            }
            if (type == typeof(int))
            {
                return DbType.Int32;
            }
            if (type == typeof(Int64))
            {
                return DbType.Int64;
            }
            if (type == typeof(DateTime))
            {
                return DbType.DateTime;
            }
            if (type == typeof(byte[]))
            {
                return DbType.Binary;
            }
            return DbType.Object;
        }
    }
}
