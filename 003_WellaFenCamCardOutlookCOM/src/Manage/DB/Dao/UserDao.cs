/*
 * Holds the current user and loads or saves DbUser rows in the USER database, serializing both
 * under one lock.
 */
using System.Data.SQLite;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;

namespace WellaFen.CamCard.Outlook.COM.Manage.DB.Dao
{
    internal static class UserDao
    {
        private static readonly object Lock = new object();

        public static Tables.DbUser CurrentUser { get; set; }

        static UserDao()
        {
            new UserDbHelper().InitDb();
        }

        public static Tables.DbUser GetUser(string userId)
        {
            lock (Lock)
            {
                // CurrentUser becomes null when no row has this ID.
                CurrentUser = new UserDbHelper().GetUser(userId);
                return CurrentUser;
            }
        }

        public static void ModifyUser(Tables.DbUser user)
        {
            lock (Lock)
            {
                // The cached user changes before the write, and AddOrUpdate inserts or updates by
                // UserId.
                CurrentUser = user;
                new UserDbHelper().AddOrUpdate(user);
            }
        }

        
    }

}
