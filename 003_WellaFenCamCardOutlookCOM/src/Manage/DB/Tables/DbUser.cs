/*
 * Row type for the DbUser table: every property is a [DbMember] column under its lowercased name,
 * and UserId is the key that Update, Delete and AddOrUpdate match on.
 */
namespace WellaFen.CamCard.Outlook.COM.Manage.DB.Tables
{
    /// <summary>
    /// table for save the user information
    /// </summary>
    public class DbUser
    {
        [DbMember, PrimaryKeyAttribute]
        public string UserId { get; set; }
        [DbMember]
        public string UserName { get; set; }
        [DbMember]
        public string PassWord { get; set; }
        [DbMember]
        public string CardRevision { get; set; }
        [DbMember]
        public string EnterpriseTimeLine { get; set; }
        [DbMember]
        public string LastSyncTime { get; set; }
    }
}
