using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace WellaFen.CamCard.Outlook.COM.Manage.Utility
{
    /// <summary>
    /// The add-in's log: one file per day in the user's data folder; each line is also written to
    /// Trace. Logging never throws.
    /// </summary>
    internal class Logger
    {
        private static readonly Logger _instance = new Logger();
        private readonly object _lock = new object();

        public static Logger Instance { get { return _instance; } }

        /// <summary>
        /// The user's data folder, Documents\CamCard4Outlook: the databases, update packages,
        /// the old config file and the logs. Callers create it.
        /// </summary>
        public static string LogFileFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CamCard4Outlook");

        /// <summary>
        /// Today's log file.
        /// </summary>
        public static string LogFilePath
        {
            get { return Path.Combine(LogFileFolder, string.Format("CamCard4Outlook_{0:yyyyMMdd}.log", DateTime.Now)); }
        }

        public static void WriteInfo(string tag, string message)
        {
            _instance.Log(LogLevel.Info, tag, message);
        }

        public static void WriteWarning(string tag, string message)
        {
            _instance.Log(LogLevel.Warning, tag, message);
        }

        public static void WriteError(string tag, string message)
        {
            _instance.Log(LogLevel.Error, tag, message);
        }

        public static void WriteException(string tag, string message, Exception exception)
        {
            _instance.Log(LogLevel.Error, tag, message, exception);
        }

        public void Log(LogLevel level, string tag, string message, Exception exception = null)
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}", DateTime.Now, level, tag, message,
                exception == null ? "" : Environment.NewLine + exception);
            Trace.WriteLine(line);
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(LogFileFolder);
                    // Shared for reading and writing, so the file can be read (e.g. attached to a
                    // support mail) while it is being written.
                    using (var stream = new FileStream(LogFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var writer = new StreamWriter(stream, Encoding.UTF8))
                    {
                        writer.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Log write failed: " + ex.Message);
            }
        }
    }
}
