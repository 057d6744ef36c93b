/*
 * Reads a group-list sync reply. The envelope carries ret, stoken and time, and data is an array
 * of group entries, each with an id, a name, a time, an operation type and the time of the last
 * message. ParseFromJson decodes the UTF-8 bytes of the text with DataContractJsonSerializer.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    #region Sync Group List Message

    [DataContract]
    public class SyncGroupListMessage
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "data")]
        public SyncGroupListMessageData[] Datas { get; set; }

        public static SyncGroupListMessage ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(SyncGroupListMessage));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (SyncGroupListMessage)ser.ReadObject(ms);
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
        /// Kept as the raw op string from the payload; nothing here converts it to a typed value.
        /// </summary>
        [DataMember(Name = "op")]
        public string OperationType { get; set; }

        /// <summary>
        /// Read from last_msg_time and, like every time field here, kept as a string.
        /// </summary>
        [DataMember(Name = "last_msg_time")]
        public string LastMessageTime { get; set; }
    }
    #endregion
}
