using System;
namespace WellaFen.CamCard.Outlook.COM.Manage.DB
{
    /// <summary>
    /// the tag for declare a column is primary key
    /// </summary>
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
