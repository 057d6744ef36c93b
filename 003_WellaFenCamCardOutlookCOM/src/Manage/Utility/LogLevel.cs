/*
 * Severity of a log line; Logger writes its name in brackets.
 */
namespace WellaFen.CamCard.Outlook.COM.Manage.Utility
{
    /// <summary>
    /// 日志级别
    /// </summary>
    internal enum LogLevel
    {
        Info,
        Warning,
        Error
    }
}
