/*
 * Holds a sync reply of contact status entries, each with uid, vcf_id, status and time, and
 * converts it in both directions with DataContractJsonSerializer. ParseFromJson reads the UTF-8
 * bytes of a JSON string, and ParseToJson writes the current object back out under the same key
 * names.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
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
            var ser = new DataContractJsonSerializer(typeof(SyncContactMessageCollection));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (SyncContactMessageCollection)ser.ReadObject(ms);
        }

        /// <summary>
        /// WriteObject leaves the stream positioned at its end, so the stream is rewound to zero
        /// before ReadToEnd; without that step the reader would return nothing.
        /// </summary>
        public string ParseToJson()
        {
            var ser = new DataContractJsonSerializer(typeof(SyncContactMessageCollection));
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, this);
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
