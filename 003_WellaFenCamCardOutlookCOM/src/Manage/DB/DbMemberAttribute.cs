using System;
namespace WellaFen.CamCard.Outlook.COM.Manage.DB
{
    /// <summary>
    /// the tag for declare a field to be saved in database
    /// </summary>
    public class DbMemberAttribute : Attribute
    {
    }
}
