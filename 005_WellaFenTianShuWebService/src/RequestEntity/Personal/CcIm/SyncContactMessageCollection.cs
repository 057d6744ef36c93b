/*
 * Carries a contact sync reply: a "ret" status, the stoken and time, and a "data" array whose
 * entries each pair a user id and card id with a status and time. ParseToJson writes the same
 * DataMember keys that ParseFromJson reads, so its output can be fed back into ParseFromJson.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class SyncContactMessageCollection
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "data")]
        public SyncContactMessage[] Datas { get; set; }

        public static SyncContactMessageCollection ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncContactMessageCollection));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (SyncContactMessageCollection)serializer.ReadObject(ms);
            }
        }

        public string ParseToJson()
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncContactMessageCollection));
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, this);
                // Rewinds the stream that WriteObject left at its end; the serializer writes
                // UTF-8, which StreamReader reads by default.
                ms.Position = 0;
                return new StreamReader(ms).ReadToEnd();
            }
        }
    }

    [DataContract]
    public class SyncContactMessage
    {
        [DataMember(Name = "uid")]
        public string Uid { get; set; }

        [DataMember(Name = "vcf_id")]
        public string VcfId { get; set; }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }
    }
}
