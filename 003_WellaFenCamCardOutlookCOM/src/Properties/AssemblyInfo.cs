using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("WellaFen.CamCard.Outlook.COM")]
[assembly: AssemblyDescription("CamCard for Outlook add-in")]
[assembly: AssemblyProduct("CamCard For Outlook")]

// The add-in class is created by Outlook through COM.
[assembly: ComVisible(true)]

[assembly: AssemblyVersion("1.0.0.0")]
// GlobalCache.AssemblyVersion (update check, statistics, support mail) reads the file version.
[assembly: AssemblyFileVersion("1.0.0.0")]

[assembly: InternalsVisibleTo("WellaFen.Tests")]
// The Outlook stand-in host makes the login window's call (no WPF window opens under Mono).
[assembly: InternalsVisibleTo("OutlookHost")]
