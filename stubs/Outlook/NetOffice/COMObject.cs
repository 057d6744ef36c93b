// Stand-in for NetOffice's COMObject base class (NetOffice is not served on NuGet here).
namespace NetOffice
{
    /// <summary>
    /// Base of the stand-in's Outlook objects; in NetOffice it wraps a COM proxy.
    /// </summary>
    public class COMObject
    {
    }
}
