using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace WellaFen.Utilities
{
    /// <summary>
    /// 产品版本信息
    /// </summary>
    public static class Versioning
    {
        /// <summary>
        /// Gets the product version of the entry assembly, or of the calling assembly when the
        /// process has no managed entry (an add-in loaded by Outlook).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProductVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            return FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;
        }
    }
}
