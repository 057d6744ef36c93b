/*
 * Works out the machine id once and caches it for the process. The getter asks WMI for the
 * hardware UUID first. If WMI gives none, it falls back to an id kept in the config table,
 * creating and saving one when none is stored. A lock makes concurrent first calls agree on one
 * value.
 */
using System;
using System.Management;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;

namespace WellaFen.CamCard.Outlook.COM.Manage.Utility
{
    /// <summary>
    /// The machine's unique id: the computer's hardware UUID (hex digits) from WMI. Where WMI
    /// gives none, a GUID made once and kept in the config table under MachineId.
    /// </summary>
    internal static class MachineUniqueIdUtility
    {
        private static readonly object Lock = new object();
        private static string _machineUniqueId;

        public static string MachineUniqueId
        {
            get
            {
                lock (Lock)
                {
                    // GetStoredId never returns null or empty, so the lookup runs at most once and
                    // the cached id never changes afterwards.
                    if (_machineUniqueId == null)
                        _machineUniqueId = GetHardwareId() ?? GetStoredId();
                    return _machineUniqueId;
                }
            }
        }

        private static string GetHardwareId()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    foreach (ManagementBaseObject product in searcher.Get())
                    {
                        // Dashes are stripped, e.g. 1234-ABCD becomes 1234ABCD; an empty value
                        // moves on to the next row.
                        var uuid = Convert.ToString(product["UUID"]).Replace("-", "");
                        if (!string.IsNullOrEmpty(uuid))
                            return uuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteWarning("MachineUniqueId", "WMI gives no machine id: " + ex.Message);
            }
            return null;
        }

        private static string GetStoredId()
        {
            var id = ConfigurationDao.GetConfig(ConfigurationDao.MachineId);
            if (string.IsNullOrEmpty(id))
            {
                // Format N gives 32 hex digits without dashes, upper-cased to match the form of
                // the WMI id.
                id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                ConfigurationDao.SetConfig(ConfigurationDao.MachineId, id);
                ConfigurationDao.SaveAllToDb();
            }
            return id;
        }
    }
}
