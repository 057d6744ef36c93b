/*
 * Keeps configuration key-value pairs in an in-memory list, loaded once from the CONFIG database
 * and written back only on demand. The static constructor creates the table if needed and loads
 * all rows. SetConfig and GetConfig read and change only the list, and SaveAllToDb persists every
 * entry with AddOrUpdate. Changes are not stored until SaveAllToDb is called.
 */
using System.Linq;
using System.Collections.Generic;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Tables;

namespace WellaFen.CamCard.Outlook.COM.Manage.DB.Dao
{
    internal static class ConfigurationDao
    {
        #region config item define
        /// <summary>
        /// the key to save the value if the upgrade data has update to db 
        /// </summary>
        public const string HasUpdateToDb = "HasUpdateToDb";
        /// <summary>
        /// the key to save the login status
        /// </summary>
        public const string LoginStatusKey = "IsLogin";
        /// <summary>
        /// the key do not display the login error
        /// </summary>
        public const string NeverShowAutoLoginErrorKey = "NeverShowAutoLoginError";

        /// <summary>
        /// useId
        /// </summary>
        public const string UserIdKey = "UserId";
        public const string IsFirstLogin = "IsFirstLogin";
        public const string IsFirstOpenOutlook = "IsFirstOpenOutlook";
        /// <summary>
        /// ui language code
        /// </summary>
        public const string UiLanguageCodeKey = "UiLanguageCode";
        public const string IsTestMode = "IsTestMode";
        public const string MachineId = "MachineId";
        public const string NextShowImportNotCompleteTime = "NextShowImportNotCompleteTime";

        public const string NotShowNetworkErrorKey = "NotShowNetworkError";

        /// <summary>
        /// last send contact time
        /// </summary>
        public const string LastSendContactTime="LastSendContactTime";
        /// <summary>
        /// local cache list
        /// </summary>
        private static readonly List<OutlookConfiguration> Configurations;
        #endregion

        /// <summary>
        /// Runs once on first use of the class; two helpers open separate connections, the first to
        /// create the table and the second to read it.
        /// </summary>
        static ConfigurationDao()
        {
            new ConfigurationDbHelper().InitDb();
            Configurations = new ConfigurationDbHelper().GetConfigurations();
        }

        public static void SetConfig(string key, string value)
        {
            // The list doubles as the lock object, so setting, reading and saving never
            // interleave.
            lock (Configurations)
            {
                // Keys match exactly and case-sensitively; an existing key has its value
                // overwritten instead of gaining a second entry.
                var config = Configurations.FirstOrDefault(c => c.Config == key);
                if (config != null)
                {
                    config.Value = value;
                }
                else
                {
                    Configurations.Add(new OutlookConfiguration { Config = key, Value = value });
                }
            }
        }

        public static string GetConfig(string key, string defaultValue = null)
        {
            string value;
            lock (Configurations)
            {
                var config = Configurations.FirstOrDefault(c => c.Config == key);
                // A present key returns its stored value even if that is null; defaultValue is
                // used only for an absent key.
                value = config != null ? config.Value : defaultValue;
            }

            return value;
        }

        public static void SaveAllToDb()
        {
            lock (Configurations)
            {
                foreach (var configuration in Configurations)
                {
                    // Each entry opens its own connection, and AddOrUpdate chooses insert or
                    // update by the Config primary key.
                    new ConfigurationDbHelper().AddOrUpdate(configuration);
                }
            }
        }
    }
}
