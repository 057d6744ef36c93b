// Stand-in for NetOffice.OutlookApi.Enums: the Outlook enumeration values the add-in passes.
namespace NetOffice.OutlookApi.Enums
{
    public enum OlDefaultFolders
    {
        olFolderContacts = 10
    }

    public enum OlItemType
    {
        olMailItem = 0,
        olContactItem = 2
    }

    public enum OlUserPropertyType
    {
        olText = 1
    }
}
