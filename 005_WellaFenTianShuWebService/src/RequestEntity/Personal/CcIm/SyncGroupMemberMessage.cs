/*
 * Decodes the member list of one group. The envelope carries "ret", stoken, time and the group id.
 * Its "data" array holds SyncGroupMember entries with each member's ids, name, position, company,
 * status and an "op" value. Parsing follows the same UTF-8 DataContractJsonSerializer path as the
 * other reply types in this namespace.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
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
        /// The group id appears once, on the envelope; SyncGroupMember entries carry no gid of
        /// their own.
        /// </summary>
        [DataMember(Name = "gid")]
        public string Gid { get; set; }

        [DataMember(Name = "data")]
        public SyncGroupMember[] SyncGroupMembers { get; set; }

        public static SyncGroupMemberMessage ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncGroupMemberMessage));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (SyncGroupMemberMessage)serializer.ReadObject(ms);
            }
        }
    }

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

        /// <summary>
        /// Kept as the raw string from "op"; nothing here maps it to an enum.
        /// </summary>
        [DataMember(Name = "op")]
        public string OperationType { get; set; }
    }
}
