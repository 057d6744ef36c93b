/*
 * Decodes a group list sync reply: a "ret" status, stoken and time, then a "data" array whose
 * entries each give a group id and name, a time, an "op" operation value and the time of the last
 * message.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class SyncGroupListMessage
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        /// <summary>
        /// Null when the reply has no "data" key.
        /// </summary>
        [DataMember(Name = "data")]
        public SyncGroupListMessageData[] Datas { get; set; }

        public static SyncGroupListMessage ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncGroupListMessage));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (SyncGroupListMessage)serializer.ReadObject(ms);
            }
        }
    }

    [DataContract]
    public class SyncGroupListMessageData
    {
        [DataMember(Name = "gid")]
        public string Gid { get; set; }

        [DataMember(Name = "gname")]
        public string GroupName { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        /// <summary>
        /// The "op" value and every time are kept as raw strings; nothing here converts or checks
        /// them.
        /// </summary>
        [DataMember(Name = "op")]
        public string OperationType { get; set; }

        [DataMember(Name = "last_msg_time")]
        public string LastMessageTime { get; set; }
    }
}
