/*
 * Maps a notification reply onto a three-level object tree. The envelope holds status, stoken and
 * time; its data array holds entries, each with a time, a type and a content object; and the
 * content may hold an array of users. ParseFromJson passes the UTF-8 bytes of the text to
 * DataContractJsonSerializer, which fills the nested classes through their DataMember names.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    #region Notification

    /// <summary>
    /// Notificationds return by server: 
    /// { 
    ///   "ret":"0",
    ///   "stoken":"48ebbaf8-0c91-4582-b57a-a4ba808a36ac",
    ///   "time":"1358330565.1052",
    ///   "data":[{...}]
    /// } 
    /// </summary>
    [DataContract]
    public class Notification
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "data")]
        public NotificationData[] Datas { get; set; }

        /// <summary>
        /// JSON keys must match the DataMember names exactly. Keys the contract does not name are
        /// ignored, and named keys that are absent leave their properties null.
        /// </summary>
        public static Notification ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(Notification));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (Notification)ser.ReadObject(ms);
        }
    }

    [DataContract]
    public class NotificationData
    {
        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        /// <summary>
        /// One flat class serves every entry, whatever its Type. Only the keys present in a given
        /// entry are filled; the rest stay null.
        /// </summary>
        [DataMember(Name = "content")]
        public NotificationDataContent NotificationDataContent { get; set; }
    }

    [DataContract]
    public class NotificationDataContent
    {
        [DataMember(Name = "uid")] 
        public string Uid { get; set; } 

        [DataMember(Name = "from_uid")]
        public string FromUid { get; set; }

        [DataMember(Name = "from_name")]
        public string FromName { get; set; }

        [DataMember(Name = "gid")]
        public string Gid { get; set; }

        [DataMember(Name = "gname")]
        public string GroupName { get; set; }

        [DataMember(Name = "to_uid")]
        public string ToUid { get; set; }

        [DataMember(Name = "to_name")]
        public string ToName { get; set; }

        [DataMember(Name = "vcf_id")]
        public string VcfId { get; set; }

        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [DataMember(Name = "profile_key")]
        public string ProfileKey { get; set; }

        /// <summary>
        /// Null when the content has no users key.
        /// </summary>
        [DataMember(Name = "users")]
        public NotificationDataContentUser[] Users { get; set; }
    }

    /// <summary>
    /// Each user entry is read on its own; any of its five keys may be missing, and the matching
    /// property then stays null.
    /// </summary>
    [DataContract]
    public class NotificationDataContentUser
    {
        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "uid")]
        public string Uid { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "mobile")]
        public string Mobile { get; set; }
    }
    #endregion
}
