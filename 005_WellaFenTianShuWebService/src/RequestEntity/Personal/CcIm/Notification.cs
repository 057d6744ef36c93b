/*
 * Maps a notification feed reply into three nested levels. The Notification envelope holds the
 * status, stoken and time. Its array of NotificationData entries each have their own time and
 * type. Each entry has a NotificationDataContent payload that can name a sender, receiver, group,
 * card and message, plus a list of users. ParseFromJson builds the whole tree in one
 * DataContractJsonSerializer pass; the nested types need no parser of their own because the
 * serializer follows their DataMember properties.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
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

        public static Notification ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(Notification));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (Notification)serializer.ReadObject(ms);
            }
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
        /// To the serializer every content field is optional: a key the server omits leaves its
        /// property null, so readers must null-check before use.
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
        /// Each element is decoded into a NotificationDataContentUser; a missing "users" key yields
        /// null, not an empty array.
        /// </summary>
        [DataMember(Name = "users")]
        public NotificationDataContentUser[] Users { get; set; }
    }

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
}
