/*
 * Holds process-wide settings and session state: fixed identifiers and format strings, client
 * identity strings, login tokens and flags, and version strings. The client identity strings are
 * built from the machine, user, OS version and UI culture. The versions are read from the add-in's
 * assembly file and the Windows registry. Static readonly fields are initialized in declaration
 * order before the static constructor body runs, so ClientApp can use AppId declared above it.
 */
using System;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;
using WellaFen.Utilities;
using Microsoft.Win32;
using WellaFen.CamCard.Outlook.COM.Manage.Utility;
namespace WellaFen.CamCard.Outlook.COM.Manage.Cache
{
    internal static class GlobalCache
    {
        public const string TianShuCardFolderName = "CamCard";

        public static readonly string AppId = "APP_ID_PLACEHOLDER";
        /// <summary>
        /// Five values are joined with ';': a fixed prefix, then machine name, user name, the OS
        /// Version object's text and the UI culture name.
        /// </summary>
        public static readonly string ClientId = "PC_OT;" + Environment.MachineName + ";"
            + Environment.UserName + ";" + Environment.OSVersion.Version + ";" + CultureInfo.CurrentUICulture.Name;
        public static readonly string EnterpriseClientId = "PC_OT_Enterprise;" + Environment.MachineName + ";"
            + Environment.UserName + ";" + Environment.OSVersion.Version + ";" + CultureInfo.CurrentUICulture.Name;
        /// <summary>
        /// AppId and the product version joined by '@'.
        /// </summary>
        public static readonly string ClientApp = string.Format("{0}@{1}", AppId, Versioning.GetProductVersion());
        public static readonly byte[] Salt = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");

        /// <summary>
        /// Takes one format argument at {0}, the l query value; the next URL does the same.
        /// </summary>
        public static readonly string UrlSignUp = "https://www.cardservice.example/user/register?l={0}";
        public static readonly string UrlForgotPassword = "https://www.cardservice.example/user/forgetpwd?l={0}";
        public static readonly string UrlMoreQATest = "http://test.cardservice.example/site/download_outlook_plugin";
        public static readonly string UrlMoreQA = "https://www.cardservice.example/site/download_outlook_plugin";

        public static readonly string ExtensionLastUpdateTimePropertyName = "ExtensionLastUpdateTime";

        public static bool CanUserLoginPersonal { get; set; }

        public static string Token { get; set; }

        public static string EnterpriseToken { get; set; }

        public static bool IsEnterpriseAccountPurchased { get; set; }

        public static string CamCardUserContactsFolderName = "";

        public static string EnterpriseCamCardUserContactsFolderName = "";

        public static readonly string AssemblyVersion;

        static GlobalCache()
        {
            // Get Version for update
            Assembly assembly = typeof(GlobalCache).Assembly;
            // FileVersion comes from the version resource of the assembly's file on disk, not from
            // the assembly's own version number.
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            AssemblyVersion = fileInfo.FileVersion;
        }

        public static string OutlookVersion = "";

        private static string _windowsVersion;

        public static string WindowsVersion
        {
            get
            {
                // Only a non-empty cached value short-circuits; after a failure the field is empty
                // again, so the next read retries the registry.
                if (!string.IsNullOrEmpty(_windowsVersion))
                {
                    return _windowsVersion;
                }

                _windowsVersion = string.Empty;
                try
                {
                    var localKey = Registry.LocalMachine;
                    var windowsKey = localKey.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion");

                    // A missing key or ProductName value makes this throw; the exception is logged
                    // and an empty string is returned.
                    _windowsVersion = windowsKey.GetValue(@"ProductName").ToString();
                }
                catch (Exception exception)
                {
                    Logger.WriteException("GlobalCache", "Get Windows version exception", exception);
                }

                return _windowsVersion;
            }
        }
    }
}
