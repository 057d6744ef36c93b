/*
 * One key-value row; Config is the key that AddOrUpdate and Update match on.
 */
namespace WellaFen.CamCard.Outlook.COM.Manage.DB.Tables
{
    public class OutlookConfiguration
    {
        [DbMember, PrimaryKeyAttribute]
        public string Config { get; set; }
        [DbMember]
        public string Value { get; set; }
    }
}
