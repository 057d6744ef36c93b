/*
 * Reads a member-list sync reply for one group. Besides the usual ret, stoken and time, the
 * envelope carries the gid the list belongs to. The data array holds one entry per member, with
 * identity, card and status fields plus an op string. ParseFromJson decodes the UTF-8 bytes of the
 * text with DataContractJsonSerializer.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    /// <summary>
    /// Member of group
    /// </summary>
    [DataContract]
    public class SyncGroupMemberMessage
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        /// <summary>
        /// The group id for the whole reply; the member entries carry no gid of their own.
        /// </summary>
        [DataMember(Name = "gid")]
        public string Gid { get; set; }

        [DataMember(Name = "data")]
        public SyncGroupMember[] SyncGroupMembers { get; set; }

        public static SyncGroupMemberMessage ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(SyncGroupMemberMessage));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (SyncGroupMemberMessage)ser.ReadObject(ms);
        }
    }

    /// <summary>
    /// Every field, including time, status and op, is kept as a raw string, and an entry missing a
    /// key leaves that property null.
    /// </summary>
    [DataContract]
    public class SyncGroupMember
    {
        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "uid")]
        public string Uid { get; set; }

        [DataMember(Name = "vcf_id")]
        public string VcfId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "position")]
        public string Position { get; set; }

        [DataMember(Name = "company")]
        public string Company { get; set; }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "op")]
        public string OperationType { get; set; }
    }
}
